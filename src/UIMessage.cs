/*
 * Shows queued NGUI messages of four kinds (a timed drop-down banner, a one-button alert and two
 * two-button prompts) plus a progress overlay. The static Show methods build a MessageModel and
 * add it to a queue on the single scene instance, so Awake must run first. Each queue raises
 * OnChange on every Add and RemoveAt. Its handler displays the head only while that kind's panel
 * is inactive, so at most one message of each kind is on screen. Closing a message removes the
 * head, which raises OnChange again and brings up the next.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIMessage : MonoBehaviour {
    #region signal
    public static bool mIsDirty = true;
    #endregion //signal

    #region singleton
    /// <summary>
    /// Set by Awake. The static Show methods dereference it, so calling them before an instance has
    /// awoken throws a NullReferenceException.
    /// </summary>
    protected static UIMessage m_Instance;
    public static UIMessage Instance { get { return m_Instance; } }
    #endregion //singleton

    public UIPanel DropDownMessagePanel;
    public UITweener DropDownMessageTweener;
    public UILabel DropDownMessageLabel;

    public GameObject Alert;
    public UILabel AlertLabel;

    public GameObject Conform;
    public UILabel ConformLabel;
    public UILabel OKLabel;
    public UILabel CancelLabel;

    public AudioClip alertAudio;
    public AudioClip conformAudio;


    /// <summary>
    /// The head at index 0 is the message on screen, and it stays there until its panel closes.
    /// </summary>
    private EventList<MessageModel> DropDownMessageQueue = new EventList<MessageModel>();
    #region Fair functions

    /// <summary>
    /// A message added before these subscriptions raises no display and waits until the next change
    /// to its queue, which then shows it as the head.
    /// </summary>
    private void Init() {
        EventDelegate.Set(DropDownMessageTweener.onFinished, DropDownTweenerOnFinish);
        DropDownMessageQueue.OnChange += DoShowDropDownMessage;
        AlertQueue.OnChange += DoShowAlert;
        ConformQueue.OnChange += DoShowConform;
        WemonConformQueue.OnChange += DoShowWemonConform;
        // Lets other code open a two-button prompt by broadcasting a string and two actions;
        // OnDestroy removes the same listener.
        Messenger.AddListener<string, Action, Action>("2ButtonMessage", ShowTwoButtonMessage);
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.InversedLarge);
    }

    void OnDestroy() {
        Messenger.RemoveListener<string, Action, Action>("2ButtonMessage", ShowTwoButtonMessage);
    }

    private EventList<MessageModel> AlertQueue = new EventList<MessageModel>();
    private EventList<MessageModel> ConformQueue = new EventList<MessageModel>();

    #endregion //Fair functions
    #region Unity funcitons
    void Awake() {
        m_Instance = this;
        this.Init();
    }
    #endregion //Unity funcitons

    #region DropDownMessage
    /// <summary>
    /// When isLocalized is false, msg is treated as a localization key and replaced by its text;
    /// when true, msg is kept as given.
    /// </summary>
    public static void ShowDropDownMessage(string msg, Action callBack = null, bool isLocalized = true) {
        MessageModel message = new MessageModel();
        if (!isLocalized) {
            msg = Localization.Get(msg);
        }

        message.msg = msg;
        message.callBack = callBack;

        Instance.DropDownMessageQueue.Add(message);
    }

    private void DoShowDropDownMessage() {
        // A banner already on screen blocks this one. It is shown later, when the finish handler's
        // RemoveAt raises OnChange.
        if (DropDownMessagePanel.cachedGameObject.activeInHierarchy) { return; }
        if (DropDownMessageQueue.Count > 0) {
            DropDownMessagePanel.cachedGameObject.SetActive(true);
        
            MessageModel message = DropDownMessageQueue[0];
            string msg = message.msg;
            DropDownMessageLabel.text = msg;
            DropDownMessageTweener.ResetToBeginning();
            DropDownMessageTweener.Play(forward: true);
        }
    }
    
    /// <summary>
    /// Unlike alerts, the callback runs while its message is still the head and the panel is still
    /// active, so any banner the callback queues has to wait. The panel is deactivated before
    /// RemoveAt because RemoveAt calls DoShowDropDownMessage, which would return early on an active
    /// panel and stall the queue.
    /// </summary>
    private void DropDownTweenerOnFinish() {
        if (DropDownMessageQueue[0].callBack != null)
            DropDownMessageQueue[0].callBack();
        DropDownMessagePanel.cachedGameObject.SetActive(false);
        
        MessageModel message = DropDownMessageQueue[0];
        DropDownMessageQueue.RemoveAt(0);
        message = null;
    }
    #endregion //DropDownMessage

    #region alert
    public static void ShowAlert(string msg, Action callBack = null, bool isLocalized = true) {
        MessageModel message = new MessageModel();

        if (!isLocalized) {
            msg = Localization.Get(msg);
        }

        message.msg = msg;
        message.callBack = callBack;
        
        Instance.AlertQueue.Add(message);
    }

    private void DoShowAlert() {
        // Example: queue alert A, then alert B. Adding A shows it. Adding B returns here because
        // Alert is active. B appears only when A's hide finishes, its RemoveAt fires OnChange, and
        // Alert is no longer active.
        if (Alert.activeInHierarchy) { return; }
        if (AlertQueue.Count > 0) {
            MessageModel message = AlertQueue[0];
            string msg = message.msg;
            AlertLabel.text = msg;
        
            UIPanelSwitcher.AlphaShow(Alert, 0);
            
            NGUITools.PlaySound(alertAudio);
        }
    }

    /// <summary>
    /// Wired to the alert's OK button. Removing the alert and running its callback both wait until
    /// the hide finishes.
    /// </summary>
    public void OnAlertOKButtonClicked() {
        UIPanelSwitcher.AlphaHide(Alert, AlertTweenerOnFinish);
    }
    
    private void AlertTweenerOnFinish() {
        // The head goes before its callback runs, so an alert that the callback queues shows its own text.
        MessageModel message = AlertQueue[0];
        AlertQueue.RemoveAt(0);
        if (message.callBack != null)
            message.callBack();
        message = null;
    }
    #endregion //alert

    #region conform
    public static void ShowConform(string msg, Action<ConformEnum> callBack = null, bool isLocalized = true) {
        // Empty labels become the keys "Yes" and "No" in MessageModel, and DoShowConform looks
        // them up through Localization.
        ShowConform(msg, string.Empty, string.Empty, callBack, isLocalized);
    }

    public static void ShowConform(string msg, string okLabel, string cancelLabel, Action<ConformEnum> callBack = null, bool isLocalized = true) {
        if (!isLocalized) {
            msg = Localization.Get(msg);
        }

        MessageModel message = new MessageModel();

        message.msg = msg;
        message.OKLabel = okLabel;
        message.CancelLabel = cancelLabel;
        message.argCallBack = callBack;

        Instance.ConformQueue.Add(message);
    }

    public static void ShowNotEnoughCoins(Action<ConformEnum> callBack) {
        // The text is localized here and isLocalized keeps its default of true, so the text is not
        // looked up a second time.
        ShowConform(Localization.Get("NotEnoughCoins"), callBack);
    }

    public static void ShowNotEnoughDiamons(Action<ConformEnum> callBack) {
        ShowConform(Localization.Get("NotEnoughDiamons"), callBack);
    }

    public static void ShowNotEnoughCoinsAndDiamons(Action<ConformEnum> callBack) {
        ShowConform(Localization.Get("NotEnoughCoinsAndDiamons"), callBack);
    }

    private void DoShowConform() {
        // Only one prompt shows at a time. A later prompt waits until ConformTweenerOnFinish
        // removes the head.
        if (Conform.activeInHierarchy) { return; }
        if (ConformQueue.Count > 0) {
            MessageModel message = ConformQueue[0];
            string msg = message.msg;
            // Labels are always treated as localization keys, whereas msg was already resolved
            // when it was queued.
            OKLabel.text = Localization.Get(message.OKLabel);
            CancelLabel.text = Localization.Get(message.CancelLabel);
            ConformLabel.text = msg;
        
            UIPanelSwitcher.AlphaShow(Conform, 0);
            
            NGUITools.PlaySound(conformAudio);
        }
    }
    
    private void ConformTweenerOnFinish() {
        MessageModel message = ConformQueue[0];
        ConformQueue.RemoveAt(0);
        message = null;
    }

    /// <summary>
    /// The answer is delivered immediately, but the head stays queued until the hide ends. Clearing
    /// argCallBack stops a second press during the hide from delivering the answer twice.
    /// </summary>
    public void OnConform() {
        UIPanelSwitcher.AlphaHide(Conform, ConformTweenerOnFinish);
        if (ConformQueue[0].argCallBack != null) {
            ConformQueue[0].argCallBack(ConformEnum.OK);
            ConformQueue[0].argCallBack = null;
        }
    }

    public void OnCancel() {
        UIPanelSwitcher.AlphaHide(Conform, ConformTweenerOnFinish);
        if (ConformQueue[0].argCallBack != null) {
            ConformQueue[0].argCallBack(ConformEnum.Cancel);
            ConformQueue[0].argCallBack = null;
        }
    }

    /// <summary>
    /// Mirrors OnConform for the second two-button panel, which has its own queue and labels but
    /// shares conformAudio.
    /// </summary>
    public void OnWemonConform() {
        UIPanelSwitcher.AlphaHide(WemonConform, WemonConformTweenerOnFinish);
        if (WemonConformQueue[0].argCallBack != null) {
            WemonConformQueue[0].argCallBack(ConformEnum.OK);
            WemonConformQueue[0].argCallBack = null;
        }
    }

    public void OnWemonCancel() {
        UIPanelSwitcher.AlphaHide(WemonConform, WemonConformTweenerOnFinish);
        if (WemonConformQueue[0].argCallBack != null) {
            WemonConformQueue[0].argCallBack(ConformEnum.Cancel);
            WemonConformQueue[0].argCallBack = null;
        }
    }
    #endregion //conform

    #region progressing
    public GameObject Progressing;

    /// <summary>
    /// Not queued. It shows the overlay and starts the native activity indicator whose style Init
    /// set; HideProgressing undoes both.
    /// </summary>
    public static void ShowProgressing() {
        UIPanelSwitcher.AlphaShow(Instance.Progressing, 0);
        Handheld.StartActivityIndicator();
    }

    public static void HideProgressing() {
        UIPanelSwitcher.AlphaHide(Instance.Progressing);
        Handheld.StopActivityIndicator();
    }
    #endregion //progressing

    #region wemon conform
    public GameObject WemonConform;
    public UILabel WemonConformLabel;
    public UILabel WemonOKLabel;
    public UILabel WemonCancelLabel;
    
    private EventList<MessageModel> WemonConformQueue = new EventList<MessageModel>();

    /// <summary>
    /// Same contract as ShowConform, with empty labels turned into "Yes" and "No", but it feeds the
    /// WemonConform panel.
    /// </summary>
    public static void ShowWemonConform(string msg, string okLabel, string cancelLabel, Action<ConformEnum> callBack = null, bool isLocalized = true) {
        if (!isLocalized) {
            msg = Localization.Get(msg);
        }

        MessageModel message = new MessageModel();

        message.msg = msg;
        message.OKLabel = okLabel;
        message.CancelLabel = cancelLabel;
        message.argCallBack = callBack;

        Instance.WemonConformQueue.Add(message);
    }

    private void DoShowWemonConform() {
        if (WemonConform.activeInHierarchy) { return; }
        if (WemonConformQueue.Count > 0) {
            MessageModel message = WemonConformQueue[0];
            string msg = message.msg;
            WemonOKLabel.text = Localization.Get(message.OKLabel);
            WemonCancelLabel.text = Localization.Get(message.CancelLabel);
            WemonConformLabel.text = msg;
        
            UIPanelSwitcher.AlphaShow(WemonConform, 0);
            
            NGUITools.PlaySound(conformAudio);
        }
    }
    
    private void WemonConformTweenerOnFinish() {
        MessageModel message = WemonConformQueue[0];
        WemonConformQueue.RemoveAt(0);
        message = null;
    }

    /// <summary>
    /// Answers the "2ButtonMessage" broadcast with a two-button prompt: OK runs the first action,
    /// Cancel the second.
    /// </summary>
    private void ShowTwoButtonMessage(string msg, Action onOK, Action onCancel) {
        ShowWemonConform(msg, string.Empty, string.Empty, (a) => {
            // Any answer other than OK selects onCancel, and a null action is skipped.
            Action action = a == ConformEnum.OK ? onOK : onCancel;
            if (action != null) action();
        });
    }
    #endregion //wemon conform

    public enum ConformEnum {
        OK,
        Cancel,
    }

    /// <summary>
    /// Holds one queued message. The drop-down and alert use callBack; the two-button panels use
    /// argCallBack.
    /// </summary>
    private class MessageModel {
        public string msg;

        private string okLabel;
        public string OKLabel {
            get { return okLabel; }
            set {
                // Null or empty becomes the key "Yes" ("No" for cancel below), so the labels later
                // passed to Localization.Get are never empty.
                if (string.IsNullOrEmpty(value)) {
                    okLabel = "Yes";
                } else {
                    okLabel = value;
                }
            }
        }

        private string cancelLabel;
        public string CancelLabel {
            get { return cancelLabel; }
            set {
                if (string.IsNullOrEmpty(value)) {
                    cancelLabel = "No";
                } else {
                    cancelLabel = value;
                }
            }
        }

        public Action callBack;                        // do callBack after message tweener finished
        public Action<ConformEnum> argCallBack;
    }

    #region MessageQueue
    /// <summary>
    /// Add and RemoveAt hide the List&lt;T&gt; versions with new. Only calls made through the
    /// EventList type notify; other List methods such as Insert or Clear change the list without
    /// raising OnChange.
    /// </summary>
    private class EventList<T> : List<T> {
        public event Action OnChange;

        public new void Add(T item) {
            base.Add(item);
            Notify();
        }

        public new void RemoveAt(int index) {
            base.RemoveAt(index);
            Notify();
        }

        /// <summary>
        /// OnChange runs synchronously inside Add or RemoveAt, so handlers already see the changed
        /// list.
        /// </summary>
        private void Notify() {
            if (OnChange != null && OnChange.GetInvocationList().Length > 0)
                OnChange();
        }
    }
    #endregion //MessageQueue
}
