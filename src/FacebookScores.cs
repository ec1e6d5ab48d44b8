/*
 * Shows the logged-in player's picture and name and builds a leaderboard of friend rows by cloning
 * the hidden Other template. When enabled while logged in, it rebuilds the rows from cached data,
 * then again when the friends-and-scores request finishes. A repeating timer re-runs that logic
 * once login happens, and the button restarts the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FacebookScores : MonoBehaviour
{
    public GameObject btnFacebook;
    public UITexture fbImage;
    public UILabel fbName;
    public GameObject inputName;
    public GameObject Other;
    Dictionary<string, FacebookScore> items;
    ICT waitLogin;

    void Awake()
    {
        items = new Dictionary<string, FacebookScore>();
        // Every second the callback calls OnEnable if logged in, and returns true once either
        // login or initialization has happened.
        waitLogin = InitCoroutine.Timer2(1f, () =>
        {
            if (FacebookInitialize.IsLoggedIn)
                OnEnable();
            return FacebookInitialize.IsLoggedIn || FacebookInitialize.IsInited;
        }, ICTType.Idle, true);

        UIEventListener.Get(btnFacebook).onClick = (go) =>
        {
            // Only a positive answer restarts the login poll.
            FacebookInitialize.AskEnjoy(result => { if (result) { waitLogin.Restart(); } }, null);
        };
    }

    void OnDestroy()
    {
        waitLogin.Close();
    }

    void OnDisable()
    {
        waitLogin.Stop();
    }

    void OnEnable()
    {
        btnFacebook.SetActive(!FacebookInitialize.IsLoggedIn);
        if (FacebookInitialize.IsLoggedIn)
        {
            StartCoroutine("show");
            FacebookInitialize.Gifting.QueryGifts(false);
            FacebookInitialize.Utils.GetFriendsAndScores(() =>
            {
                try
                {
                    // Stopping first keeps a still-running rebuild from overlapping the new one.
                    StopCoroutine("show");
                    StartCoroutine("show");
                }
                catch { }
            });
        }
    }

    IEnumerator show()
    {
        yield return new WaitForSeconds(0f);

        foreach (var pair in items)
        {
            // Old rows are destroyed immediately so each rebuild starts empty; items is keyed by
            // user_id, so a duplicate id makes Add throw.
            DestroyImmediate(pair.Value.gameObject);
        }
        items.Clear();

        for (int i = 0; i < FacebookInitialize.Utils.FriendsAndScores.Count; i++)
        {
            var fbScore = FacebookInitialize.Utils.FriendsAndScores[i];
            Debug.Log(fbScore);
            string user_id = fbScore["user_id"].ToString();
            GameObject go = Instantiate(Other) as GameObject;
            go.name = "Friend - " + i;
            go.SetActive(true);
            go.transform.parent = Other.transform.parent;
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            // Rows stack downward 120 units apart: row 2 sits at y -240.
            go.transform.localPosition = new Vector3(0f, -120f * i, 0f);

            FacebookScore row = go.GetComponent<FacebookScore>();
            row.Initialize(i, fbScore);

            items.Add(user_id, row);
        }
    }

    void Update()
    {
        // The picture and name are each filled once, when their data first appears; showing the
        // name hides the name input.
        if (!fbImage.enabled)
        {
            if (FacebookInitialize.UserImage)
            {
                fbImage.mainTexture = FacebookInitialize.UserImage;
            }
            fbImage.enabled = (fbImage.mainTexture);
        }
        if (!fbName.enabled && !string.IsNullOrEmpty(FacebookInitialize.UserName))
        {
            fbName.text = FacebookInitialize.UserName;
            fbName.enabled = true;
            inputName.SetActive(false);
        }
    }
}
