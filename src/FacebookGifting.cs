/*
 * Stores incoming Facebook app requests in a bin keyed by sender id, with gifts and gift requests
 * kept apart, and sends gifts or gift requests to one friend through the SDK's request dialog.
 * QueryGifts loads or creates the bin from xDataPrefs, reads /me/apprequests, keeps the newest
 * request per sender and passes each read request to DeleteRequest. ReceiveGiftFromMyFriend then
 * takes one stored gift out. In this class Bin is assigned only in QueryGifts, so that call comes
 * before the others read it. Each busy flag makes its method ignore calls until the SDK callback
 * clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook;

public class FacebookGifting
{
    public FBGiftsBin Bin;
    bool isQuerying;
    bool isSending;
    bool isRequesting;

    public FacebookGifting()
    {
    }

    public void QueryGifts(bool force = false)
    {
        // A query still waiting on its callback makes this call do nothing; the flag is cleared
        // only inside that callback.
        if (isQuerying) return;

        if (Bin == null)
        {
            Bin = xDataPrefs.GetClassInstance<FBGiftsBin>("FBGiftsBin");
            if (Bin == null)
            {
                Bin = new FBGiftsBin();
                // A freshly made bin gets one marker entry in each dictionary, under keys that sit
                // beside the sender ids, and is saved right away.
                Bin.Gifts.Add("FBGiftsInited", true);
                Bin.Reqs.Add("FBReqsInited", true);

                xDataPrefs.SetClassInstance<FBGiftsBin>("FBGiftsBin", Bin);
            }
        }

        // force lets the query run while IsLoggedIn is still false; without either, nothing is
        // fetched and only the bin is prepared.
        if (FacebookInitialize.IsLoggedIn || force)
        {
            isQuerying = true;

            Debug.Log("QueryGifts...");

            FBExt.API("/me/apprequests", HttpMethod.GET, result =>
            {
                // Cleared before parsing, so a result that fails to parse still allows the next
                // query.
                isQuerying = false;

                Debug.Log("QueryGifts:");

                Dictionary<string, object> response;
                if (result.TryParse(out response))
                {
                    List<object> gifts = response["data"].ToFBList();
                    if (gifts.Count > 0)
                    {
                        foreach (object request in gifts)
                        {
                            FBGift gift = request.ToFBGift();

                            // A request whose data carries the FBGifts.request key, as
                            // RequestGiftFromMyFriend sends it, goes to Reqs; any other goes to
                            // Gifts.
                            var dest = gift.data.ContainsKey(FBGifts.request) ? Bin.Reqs : Bin.Gifts;
                            // One entry per sender is kept: if sender A has an entry created at
                            // 100 and a new one arrives at 120, the new one replaces it, while one
                            // created at 90 is dropped but still deleted below.
                            if (dest.ContainsKey(gift.from_id))
                            {
                                if (dest[gift.from_id].ToFBGift().created_time < gift.created_time)
                                    dest[gift.from_id] = request;
                            }
                            else
                            {
                                dest.Add(gift.from_id, request);
                            }

                            // Each request is deleted from the server once read, so the next query
                            // does not bring it back; the login's forced query deletes too.
                            FacebookInitialize.Utils.DeleteRequest(gift.req_id, force);
                        }
                    }
                }
            });
        }
    }

    public void SendGiftToMyFriend(string user_id, Dictionary<FBGifts, int> gifts, System.Action action = null)
    {
        // isSending stays set until the dialog's callback returns, so further sends are ignored
        // meanwhile.
        if (isSending) return;

        if (FacebookInitialize.IsLoggedIn)
        {
            if (string.IsNullOrEmpty(user_id))
            {
                Debug.LogWarning("[SendGiftToMyFriend] user_id is null or empty.");
                return;
            }

            if (gifts == null)
            {
                Debug.LogWarning("[SendGiftToMyFriend] gifts is null.");
                return;
            }

            // Set only after both checks pass, so a rejected call does not block later ones.
            isSending = true;

            Debug.Log("SendGiftToMyFriend...");

            string title = Localization.Get("FB-SendGift-Title");

            string[] giftTexts = new string[gifts.Count];
            int i = 0;
            foreach (var g in gifts)
            {
                // The localization key is the gift's enum value plus an s for plural counts, and
                // the count is formatted into the text: a gift with value 2 and count 3 looks up
                // FB-Gifts-2s, and with count 1 it looks up FB-Gifts-2.
                giftTexts[i] = string.Format(Localization.Get(string.Format("FB-Gifts-{0}{1}", (int)g.Key, g.Value == 1 ? string.Empty : "s")), g.Value);
                i++;
            }

            // The gift texts are joined with " and " in the dictionary's enumeration order and
            // placed into the message template.
            string message = string.Format(Localization.Get("FB-SendGift-Message"), string.Join(" and ", giftTexts));
            string data = gifts.ToFBGiftData();

            FB.AppRequest(
                message: message,
                to: new[] { user_id },
                data: data,
                title: title,
                callback: result =>
                {
                    // Cleared first, so a cancelled or unparsable result still frees the method
                    // for the next send.
                    isSending = false;

                    Debug.Log("SendGiftToMyFriend:");

                    Dictionary<string, object> response;
                    if (result.TryParse(out response))
                    {
                        if (response.ContainsKey("cancelled"))
                        {
                            Debug.Log("Send gift cancelled.");
                        }
                        else
                        {
                            // action runs, and the friend's pending request is removed, only when the
                            // response holds both request and to.
                            if (response.ContainsKey("request") && response.ContainsKey("to"))
                            {
                                Bin.Reqs.Remove(user_id);
                                if (action != null) action();
                            }
                        }
                    }
                }
            );
        }
    }

    public void RequestGiftFromMyFriend(string user_id, System.Action action = null)
    {
        if (isRequesting) return;

        if (FacebookInitialize.IsLoggedIn)
        {
            if (string.IsNullOrEmpty(user_id))
            {
                Debug.LogWarning("[RequestGiftFromMyFriend] user_id is null or empty.");
                return;
            }

            isRequesting = true;

            Debug.Log("RequestGiftFromMyFriend...");

            string title = Localization.Get("FB-RequestGift-Title");
            string message = Localization.Get("FB-RequestGift-Message");
            // The data holds a single FBGifts.request entry with count 1; that key is what makes
            // QueryGifts file the request under Reqs rather than Gifts.
            string data = new Dictionary<FBGifts, int>() { { FBGifts.request, 1 } }.ToFBGiftData();

            FB.AppRequest(
                message: message,
                to: new[] { user_id },
                data: data,
                title: title,
                callback: result =>
                {
                    isRequesting = false;

                    Debug.Log("RequestGiftFromMyFriend:");

                    Dictionary<string, object> response;
                    if (result.TryParse(out response))
                    {
                        if (response.ContainsKey("cancelled"))
                        {
                            Debug.Log("Request gift cancelled.");
                        }
                        else
                        {
                            // Unlike sending, a completed request leaves the bin untouched; only
                            // action runs.
                            if (response.ContainsKey("request") && response.ContainsKey("to"))
                            {
                                if (action != null) action();
                            }
                        }
                    }
                }
            );
        }
    }

    /// <summary>
    /// Takes the gift stored for user_id out of Gifts and returns true; with none stored, gift is
    /// null and the result false. A second call for the same sender returns false until a later
    /// QueryGifts stores a new gift.
    /// </summary>
    public bool ReceiveGiftFromMyFriend(string user_id, out FBGift gift)
    {
        if (Bin.Gifts.ContainsKey(user_id))
        {
            gift = Bin.Gifts[user_id].ToFBGift();

            Bin.Gifts.Remove(user_id);
            return true;
        }

        gift = null;
        return false;
    }
}

/// <summary>
/// Serializable holder for the two request dictionaries, each mapping a sender id to the raw
/// request object.
/// </summary>
[System.Serializable]
public class FBGiftsBin
{
    public SerializableDictionary<string, object> Gifts = new SerializableDictionary<string, object>();
    public SerializableDictionary<string, object> Reqs = new SerializableDictionary<string, object>();
}
