using UnityEngine;
using System.Collections.Generic;
using Facebook;

/// <summary>
/// Runs init, login and the permission check behind one timeout and counts failed attempts across
/// sessions.
/// </summary>
public class FacebookLogin : MonoBehaviour
{
    List<string> Permissions = new List<string>() { "publish_actions" };

    public float timeout = 15;
    public int disableAfterInitFailed = 3;

    bool inited;
    ICT initTimer;
    /// <summary>
    /// Number of times the user is asked again for missing permissions before giving up.
    /// </summary>
    int CheckPermissions = 1;
    int checkPermissions;

	// Use this for initialization
	void Start () {
	}

    /// <summary>
    /// Stored in prefs, so the count of failures survives restarts.
    /// </summary>
    int InitFailed
    {
        get
        {
            return xDataPrefs.Get<int>("Facebook", "InitFailed");
        }
        set
        {
            xDataPrefs.Set("Facebook", "InitFailed", value);
        }
    }

    bool? isInited
    {
        get
        {
            return FacebookInitialize.isInited;
        }
        set
        {
            FacebookInitialize.isInited = value;
        }
    }

    /// <summary>
    /// Write-only. null starts the timeout; true or false closes it and, with false, counts a
    /// failure.
    /// </summary>
    bool? isInited2
    {
        set
        {
            bool b = true;

            if (value == null)
            {
                if (initTimer != null)
                    initTimer.Start();
            }
            else
            {
                if (initTimer != null)
                    initTimer.Close();

                if (value == b)
                {
                    InitFailed = 0;
                }
                else
                {
                    InitFailed++;
                    // With the default of 3, the third failure in a row turns Facebook off until
                    // something enables it again.
                    if (InitFailed >= disableAfterInitFailed)
                    {
                        Debug.Log("Facebook init to much fail.");
                        FacebookInitialize.IsEnabled = false;
                    }
                }
            }
        }
    }

    public void Initialize()
    {
        if (FacebookInitialize.IsEnabled)
        {
            UIMessage.ShowProgressing();

            // If the flow does not finish within timeout seconds, the alert ends it as a failure.
            // The timer of a flow still running is closed first, so only the new one can fire.
            if (initTimer != null)
                initTimer.Close();
            initTimer = InitCoroutine.Timer(timeout, delegate()
                {
                    UIMessage.HideProgressing();
                    UIMessage.ShowAlert("FacebookLoginTimeout", delegate()
                        {
                            Finish(false);
                        }
                    );
                }, ICTType.Idle
            );

            // null marks a login as in progress; callbacks that find it set have come too late and
            // stop.
            isInited = null;
            isInited2 = null;

            Debug.Log("Facebook enabled.");

            // FB.Init runs once per component; later calls go straight to login.
            if (!inited)
            {
                Debug.Log("FB.Init");
                FB.Init(onInitComplete, onHideUnity);
            }
            else
            {
                afterInitComplete();
            }
        }
        else
        {
            Debug.Log("Facebook disabled.");

            Finish2();
        }
    }

    void onInitComplete()
    {
        Debug.Log("FB.Init completed");
        inited = true;

        afterInitComplete();
    }

    void onHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }

    void afterInitComplete()
    {
        if (isInited == null)
        {
            // Each step that succeeds restarts the timeout, so the limit applies to each step, not
            // the whole flow.
            initTimer.Restart();
            Login();
        }
    }

    void Login()
    {
        checkPermissions = 0;

        if (FB.IsLoggedIn)
        {
            onLoggedIn();
        }
        else
        {
            login();
        }
    }

    void login()
    {
        Debug.Log("FB.Login");
        FB.Login(string.Join(",", Permissions.ToArray()), onLogin);
    }

    void onLogin(FBResult result)
    {
        Debug.Log("FB.Login completed");

        if (result.TryParse())
        {
            if (FB.IsLoggedIn)
            {
                Debug.Log(FB.UserId);

                if (isInited == null)
                {
                    initTimer.Restart();
                    onLoggedIn();
                }
            }
            else
            {
                Debug.Log("User cancelled login");

                Finish(false);
            }
        }
        else
        {
            Finish(false);
        }
    }

    void onLoggedIn()
    {
        Debug.Log("CheckPermissions...");

        FBExt.API("/me/permissions", HttpMethod.GET, result =>
            {
                Debug.Log("CheckPermissions:");

                // A timeout has already ended the flow, so a late permission answer changes
                // nothing.
                if (isInited != null)
                {
                    // When init timeout then user logged...
                    return;
                }

                initTimer.Stop();

                bool OK = false;

                Dictionary<string, object> response;
                if (result.TryParse(out response))
                {
                    // Expects at least one entry in data and reads granted permissions as keys of
                    // the first entry.
                    Dictionary<string, object> response2 = response["data"].ToFBList()[0].ToFBDict();

                    List<string> NeedPermissions = new List<string>();
                    foreach (string p in Permissions)
                    {
                        if (!response2.ContainsKey(p))
                        {
                            NeedPermissions.Add(p);
                        }
                    }

                    if (NeedPermissions.Count == 0) OK = true;
                }

                if (OK)
                {
                    FacebookInitialize.permissible = true;

                    Finish(true);
                }
                else
                {
                    // With CheckPermissions = 1 the user gets one retry: logout, restart the
                    // timer, log in again.
                    if (++checkPermissions <= CheckPermissions)
                    {
                        UIMessage.ShowAlert("FB-Permissions", delegate()
                            {
                                FB.Logout();
                                initTimer.Start();
                                login();
                            }
                        );
                    }
                    else
                    {
                        Debug.Log("Permissions check failed.");

                        UIMessage.HideProgressing();
                        UIMessage.ShowAlert("FB-PermissionsFail", delegate()
                            {
                                FacebookInitialize.permissible = false;

                                Finish(false);
                            }
                        );
                    }
                }
            }
        );
    }

    /// <summary>
    /// Sets the outcome before notifying, so the timer is closed and the failure count is updated
    /// first.
    /// </summary>
    void Finish(bool IsOK)
    {
        isInited2 = IsOK;

        // Finish, then go on Main's routine...
        FacebookInitialize.Singleton.OnLoggedIn(IsOK);
    }

    void Finish2()
    {
        // Disabled...
        InitFailed = 0;

        // Finish, then go on Main's routine...
        FacebookInitialize.Singleton.OnLoggedIn(false);
    }
}
