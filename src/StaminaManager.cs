/*
 * Keeps the player's stamina between 0 and 10 and restores one point every 1200 seconds. Stamina
 * and the start time of the current recovery interval are stored in xDataPrefs. Awake, which also
 * reruns on resume, loads them and credits whole intervals that passed while away, and Update adds
 * a point each time SecondsLeft reaches zero. Every change through the Stamina setter saves the
 * value, restarts the recovery clock when stamina drops from full, and raises the static
 * OnStaminaChangeEvent. Pausing or quitting schedules a local "full" notification, and
 * ShowPurchaseStamina offers a refill for diamonds or through an in-app purchase.
 */
using IAP;
using System;
using UnityEngine;

public class StaminaManager : MonoBehaviour
{
    public const int MAX_STAMINA = 10;
    public const int STAMINE_RECOVERY_TIME_IN_SECONDS = 1200;
    public const int STAMINE_DIAMOND_PRICE = 200;
    /// <summary>
    /// Set once a notification has been scheduled, so repeated pause or quit calls send only one
    /// until the next resume clears it.
    /// </summary>
    private bool isSendNotification;
    #region Singleton

    public static StaminaManager Instance
    {
        get { return Singleton<StaminaManager>.Instance; }
    }

    #endregion Singleton

    #region On Stamina Changed Event

    public delegate void OnStaminaChange(int before, int after);

    /// <summary>
    /// Static event raised with the old and new values; subscribers must remove themselves on
    /// destroy.
    /// </summary>
    public static event OnStaminaChange OnStaminaChangeEvent;

    #endregion On Stamina Changed Event

    #region Stamina

    //provide max stamine

    private int stamina = MAX_STAMINA;

    public int Stamina
    {
        get
        {
            return stamina;
        }
        private set
        {
            // Assigning the current value does nothing: there is no save and no event.
            if (stamina != value)
            {
                var before = stamina;
                stamina = value;
                xDataPrefs.Set(GlobalKeys.UserDocument, "Stamina", stamina);

                // Only a drop from exactly full starts a new interval, so going from 7 to 5 keeps
                // the interval already running.
                if (before == MAX_STAMINA && stamina < MAX_STAMINA)
                {
                    StartNewRecoverying();
                }

                if (OnStaminaChangeEvent != null)
                {
                    OnStaminaChangeEvent(before, stamina);
                }
            }
        }
    }

    public void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Pause
            sendStamimaRecoverNotification();
        }
        else
        {
            // Resume

            isSendNotification = false;
            // Rerunning Awake credits the time spent paused.
            this.Awake();
        }
    }

    public void OnApplicationQuit()
    {
        sendStamimaRecoverNotification();
    }

    private void sendStamimaRecoverNotification()
    {
        if (!isSendNotification)
        {
            if (Stamina >= MAX_STAMINA)
            {
                return;
            }
            // For example, stamina 7 with 300 seconds left gives 300 + 2 × 1200 = 2700 seconds
            // from now. The clamp keeps the multiplier from going negative.
            var fullTime = DateTime.Now.AddSeconds(SecondsLeft + Mathf.Clamp(MAX_STAMINA - Stamina - 1, 0, MAX_STAMINA) * STAMINE_RECOVERY_TIME_IN_SECONDS);
            NotificationManager.Instance.NotificationMessage(Localization.Get("msg-push-engery-full"), fullTime, false);
            isSendNotification = true;
        }
    }

    #endregion Stamina

    #region Use Stamina

    public bool UseStamina(int cost)
    {
        // A zero cost succeeds without any change, because the setter ignores an equal value.
        if (Stamina >= cost)
        {
            Stamina -= cost;
            return true;
        }
        else
        {
            return false;
        }
    }

    #endregion Use Stamina

    #region Stamina Starting Recovery Time

    private DateTime staminaStartingRecoveryTime;

    public DateTime StaminaStartingRecoveryTime
    {
        get { return staminaStartingRecoveryTime; }
        set
        {
            // Stored as ticks, and only when the time actually changes.
            if (staminaStartingRecoveryTime != value)
            {
                staminaStartingRecoveryTime = value;
                xDataPrefs.Set(GlobalKeys.UserDocument, "StaminaStartRecoveryTime", staminaStartingRecoveryTime.Ticks);
            }
        }
    }

    #endregion Stamina Starting Recovery Time

    #region Awake and Wait Until NetworkTime

    private void Awake()
    {
        // Writing the field directly skips the setter, so loading neither saves nor raises the
        // event.
        stamina = xDataPrefs.Get<int>(GlobalKeys.UserDocument, "Stamina", MAX_STAMINA);

        //when resume from Quit or Resume
        if (Stamina < MAX_STAMINA)
        {
            // With no saved time, ticks 0 gives a start far in the past, and the catch-up below
            // then clamps stamina to full.
            var startTicks = xDataPrefs.Get<long>(GlobalKeys.UserDocument, "StaminaStartRecoveryTime", 0L);
            StaminaStartingRecoveryTime = new DateTime(startTicks);
            WaitUntilNetworkTime();
        }
    }

    private void WaitUntilNetworkTime()
    {
        // Whole intervals are credited. For example, stamina 6 with 3000 seconds elapsed gives 6 +
        // 2 = 8.
        var seconds = (DateTime.UtcNow - StaminaStartingRecoveryTime).TotalSeconds;
        // This goes through the setter, so the new value is saved and listeners are notified.
        Stamina = Mathf.Clamp(Stamina + (int)(seconds / STAMINE_RECOVERY_TIME_IN_SECONDS), 0, MAX_STAMINA);

        if (Stamina < MAX_STAMINA)
        {
            // Keeping the remainder makes the next point arrive on schedule. In the example, 600
            // seconds are left over, so the clock starts 600 seconds ago and the next point comes
            // in 600 seconds.
            var overplus = (float)(seconds % STAMINE_RECOVERY_TIME_IN_SECONDS);
            StaminaStartingRecoveryTime = DateTime.UtcNow.AddSeconds(-overplus);
        }
    }

    #endregion Awake and Wait Until NetworkTime

    #region Recovery

    private void Update()
    {
        // Polled every frame. SecondsLeft goes negative once an interval is overdue.
        if (Stamina < MAX_STAMINA && SecondsLeft <= 0f)
        {
            Recovery1Stamina();
        }
    }

    private void Recovery1Stamina()
    {
        Stamina = Mathf.Clamp(Stamina + 1, 0, MAX_STAMINA);
        // The clock restarts at the current time, not at the moment the interval ended.
        StaminaStartingRecoveryTime = DateTime.UtcNow;
    }

    private void StartNewRecoverying()
    {
        // The setter calls this only after a drop from full, but the guard still skips restarting
        // the clock when stamina is full.
        if (Stamina < MAX_STAMINA)
        {
            StaminaStartingRecoveryTime = DateTime.UtcNow;
        }
    }

    #endregion Recovery

    #region Active Function

    public void Fill()
    {
        // When stamina is already full, the setter ignores this, and only the clock is reset.
        Stamina = MAX_STAMINA;
        StaminaStartingRecoveryTime = DateTime.UtcNow;
    }

    private vp_Timer.Handle handler = new vp_Timer.Handle();

    /// <summary>
    /// Get seconds left until the next stamina recovers; returns the full recovery time when stamina is max.
    /// </summary>
    public float SecondsLeft
    {
        get
        {
            // At full stamina a whole interval is reported, so Progress reads 0.
            if (Stamina >= MAX_STAMINA)
            {
                return STAMINE_RECOVERY_TIME_IN_SECONDS;
            }

            // For example, an interval that started 900 seconds ago leaves 300 seconds.
            return STAMINE_RECOVERY_TIME_IN_SECONDS -
                   (float)(DateTime.UtcNow - StaminaStartingRecoveryTime).TotalSeconds;
        }
    }

    /// <summary>
    /// Get Recovery Progress
    /// </summary>
    public float Progress
    {
        get
        {
            // With 300 of 1200 seconds left, progress is 1 − 0.25 = 0.75. Negative values are
            // clamped, so an overdue interval reads 1.
            return 1 - Mathf.Clamp01((SecondsLeft) / STAMINE_RECOVERY_TIME_IN_SECONDS);
        }
    }

    public void ShowPurchaseStamina(string prefixMsg = null)
    {
        if (Stamina == MAX_STAMINA)
        {
            UIMessage.ShowAlert("msg-stamina-full", null, false);
            return;
        }
        // For example, 754.6 seconds left truncates to 754, which shows as 12 minutes 34 seconds.
        int minutes = (int)SecondsLeft / 60;
        int seconds = (int)SecondsLeft % 60;
        string secondMessage = string.Format(Localization.Get("msg-stamina-time-left"), minutes, seconds);
        secondMessage += "\n";
        if (!string.IsNullOrEmpty(prefixMsg))
        {
            // A null or empty prefix adds nothing to the message, since concatenating null yields
            // an empty string.
            prefixMsg += "\n";
        }
        // A player with enough diamonds is offered a diamond refill; otherwise the offer is a paid
        // purchase.
        if (GameController.PlayerDiamond >= STAMINE_DIAMOND_PRICE)
        {
            UIMessage.ShowConform(secondMessage + prefixMsg + string.Format(Localization.Get("msg-purchase-stamine-diamond"), STAMINE_DIAMOND_PRICE), (UIMessage.ConformEnum a) =>
            {
                if (a == UIMessage.ConformEnum.OK)
                {
                    // Stamina is filled only if the diamond deduction succeeded.
                    if (GameController.PlusOrMinusPlayerDiamond(-STAMINE_DIAMOND_PRICE))
                    {
                        Fill();
                    }
                }
            }, true);
        }
        else
        {
            UIMessage.ShowConform(secondMessage + prefixMsg + Localization.Get("msg-purchase-stamine-money"), (UIMessage.ConformEnum a) =>
            {
                if (a == UIMessage.ConformEnum.OK)
                {
                    Flurry.logEvent("Click Button", new System.Collections.Generic.Dictionary<string, string>() { { "Button Name", "Buy Stamina" } });
                    // The progress indicator is shown only when Purchase returns true, and the
                    // callback hides it whatever the result.
                    if (IAPInitialize.Purchase(IAPSKU.RecoverStamina, (bool b, int code, string m) =>
                    {
                        UIMessage.HideProgressing();
                        if (b)
                        {
                            SaleAddition.flurrySuccess(IAPSKU.RecoverStamina);
                            Fill();
                        }
                        else
                        {
                            // The code treats -10000 as a cancellation: it is logged without
                            // showing an alert.
                            if (code == -10000)
                            {
                                SaleAddition.flurryCancel(IAPSKU.RecoverStamina);
                                return;
                            }
                            else
                            {
                                SaleAddition.flurryFailed(IAPSKU.RecoverStamina, code, m);
                                UIMessage.ShowAlert(m, null, true);
                            }
                        }
                    }))
                    {
                        UIMessage.ShowProgressing();
                    }
                }
            }, true);
        }
    }

    #endregion Active Function
}
