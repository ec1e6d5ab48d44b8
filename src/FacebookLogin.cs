/*
 * Runs the Facebook start-up flow: SDK init, login, then a check that every permission in
 * Permissions was granted, reporting the result to FacebookInitialize.Singleton.OnLoggedIn.
 * Initialize starts a timeout timer and resets the shared isInited to null. Each callback goes on
 * only while isInited is still null, so a result that arrives after the flow was ended elsewhere
 * is dropped. Finish sets outcome, which closes the timer and keeps a saved count of failures in a
 * row. Reaching disableAfterInitFailed turns Facebook off, and the next Initialize then reports
 * false at once.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook;

public class FacebookLogin : MonoBehaviour
{
    List<string> Permissions = new List<string>() { "publish_actions" };

    public float timeout = 15;
    public int disableAfterInitFailed = 3;

    /// <summary>
    /// FB.Init is called only on this component's first Initialize; later calls go straight to
    /// afterInitComplete.
    /// </summary>
    bool inited;
    ICT initTimer;
    int maxPermissionRetries = 1;
    int permissionRetries;

	// Use this for initialization
	void Start () {
	}

    /// <summary>
    /// Saved in xDataPrefs, so the count of failures in a row survives restarts; a success or the
    /// disabled path sets it back to 0.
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
    /// null starts the timer for a new flow, while true or false closes it and updates InitFailed.
    /// Initialize sets this after creating the timer, so Start acts on the new one.
    /// </summary>
    bool? outcome
    {
        set
        {
            if (value == null)
            {
                if (initTimer != null)
                    initTimer.Start();
            }
            else
            {
                if (initTimer != null)
                    initTimer.Close();

                if (value == true)
                {
                    InitFailed = 0;
                }
                else
                {
                    InitFailed++;
                    // With disableAfterInitFailed at 3, the third failure in a row, with no
                    // success between, disables Facebook.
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

            isInited = null;
            outcome = null;

            Debug.Log("Facebook enabled.");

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

            FinishDisabled();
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
        // If isInited was set while FB.Init ran, the flow is over and login is not started.
        if (isInited == null)
        {
            initTimer.Restart();
            Login();
        }
    }

    void Login()
    {
        // The retry count starts at zero for each flow; login() leaves it alone, so a retry made
        // from the permission check still counts.
        permissionRetries = 0;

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

                if (isInited != null)
                {
                    // When init timeout then user logged...
                    return;
                }

                // The timer is stopped while the answer is handled; the retry path calls Start on
                // it again before logging in once more.
                initTimer.Stop();

                bool OK = false;

                Dictionary<string, object> response;
                if (result.TryParse(out response))
                {
                    // Only the first element of data is read, and its keys are compared with the
                    // names in Permissions. With Permissions holding publish_actions, a missing
                    // key puts that name in NeedPermissions and OK stays false.
                    Dictionary<string, object> granted = response["data"].ToFBList()[0].ToFBDict();

                    List<string> NeedPermissions = new List<string>();
                    foreach (string p in Permissions)
                    {
                        if (!granted.ContainsKey(p))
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
                    // With maxPermissionRetries = 1 the user gets one retry: logout, restart the
                    // timer, log in again.
                    if (++permissionRetries <= maxPermissionRetries)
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

                        // The progress indicator is hidden only on this final failure; the retry
                        // path keeps it shown.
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
    /// outcome is set before notifying, so the timer is closed and InitFailed updated before the
    /// caller's routine continues.
    /// </summary>
    void Finish(bool IsOK)
    {
        outcome = IsOK;

        // Finish, then go on Main's routine...
        FacebookInitialize.Singleton.OnLoggedIn(IsOK);
    }

    /// <summary>
    /// Skips outcome, so no timer is touched and the failure count is cleared rather than raised.
    /// </summary>
    void FinishDisabled()
    {
        // Disabled...
        InitFailed = 0;

        // Finish, then go on Main's routine...
        FacebookInitialize.Singleton.OnLoggedIn(false);
    }
}
