/*
 * Wraps OpenIAB billing for the Google store in one persistent MonoBehaviour that the static API
 * below reaches through `instance`. Start maps each usable product to its store SKU and
 * initialises OpenIAB. When billing is reported as supported, the handler queries inventory and
 * splits the results into `visible` and `invisible` IAPInfo lists. Consumable purchases still
 * pending are consumed one by one, and inventory is queried again; only then do IsReady and
 * IEvents report success. `Purchasing` allows one purchase in flight, and results go to a callback
 * for invisible products or to IEvents for visible ones. Owned products and restores are replayed
 * through FakeIAP's delayed actions.
 */
using OnePF;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IAP
{
    /*
     * IAP
     */
    public class IAPInitialize : MonoBehaviour
    {
        /// <summary>
        /// When true, the inventory handler takes SKU details from IAPCacheExtra, then IAPCache if
        /// that is empty, instead of the store's list; purchase state is still read from the store
        /// inventory.
        /// </summary>
        public bool useCache;
        /// <summary>
        /// A non-empty key switches Initialize from VERIFY_SKIP to VERIFY_ONLY_KNOWN and registers
        /// the key under the Google store.
        /// </summary>
        public string googleRSAKey;

        /// <summary>
        /// Initialize skips entries whose SKU is Undefined or whose RealStoreSku is empty when
        /// mapping SKUs, but queryInventory sends the Sku of every Available entry.
        /// </summary>
        public List<IAPObject> iapList;

        public string StoreName { get { return OpenIAB_Android.STORE_GOOGLE; } }

        /// <summary>
        /// Set by the first Awake; the static Purchase and Restore wrappers dereference it, so they
        /// need an awakened instance.
        /// </summary>
        private static IAPInitialize instance;

        /*
         * Events
         */
        public static List<IIAPEvent> IEvents = new List<IIAPEvent>();

        /// <summary>
        /// Raised only when a restored transaction matches an invisible product.
        /// </summary>
        public static event Action<IAPSKU> OnTransactionRestored;

        private static bool isReady = false;
        public static event Action OnReady;
        /// <summary>
        /// OnReady fires only on a change to true, but on every such change; each completed requery
        /// without a backlog sets it true again and fires it again.
        /// </summary>
        public static bool IsReady { get { return isReady; } private set { isReady = value; if (OnReady != null && OnReady.GetInvocationList().Length > 0 && value) { OnReady(); } } }

        /*
         * API
         */
        public static bool Purchase(IAPSKU SKU, Action<bool, int, string> callback)
        {
            // The callback gets (success, errorCode, text): on success the code is 0 and text is
            // the product's Sku; on failure text is the error message, and the code is -1 when
            // consumption failed.
            return instance.purchase(SKU, callback);
        }

        public static IAPStore Store { get { return IAPStore.Google; } }
        /// <summary>
        /// Both lists are null until Initialize runs with a non-empty iapList, and are rebuilt on
        /// every successful inventory query.
        /// </summary>
        public static List<IAPInfo> invisible { get; private set; }
        public static List<IAPInfo> visible { get; private set; }

        public static bool Purchase(IAPSKU SKU)
        {
            return instance.purchase(SKU);
        }

        public static bool Restore()
        {
            // Returns false when billing isn't ready or a restore is running; results arrive
            // through IEvents and OnTransactionRestored.
            return instance.doRestore();
        }

        /*
         * Defines
         */
        private void queryInventory(string flag)
        {
            Debug.Log(String.Format("[{0}] Query Inventory.", flag));

            // The flag blocks overlapping queries and is cleared only by the success and failure
            // handlers.
            if (!isQuering)
            {
                isQuering = true;

                List<string> skus = new List<string>();
                iapList.ForEach(obj =>
                {
                    if (obj.Available)
                        skus.Add(obj.Sku);
                });
                // Results arrive asynchronously through queryInventorySucceededEvent or
                // queryInventoryFailedEvent.
                OpenIAB.queryInventory(skus.ToArray());
            }
            else
            {
                Debug.LogWarning(String.Format("[{0}] The query is already in progress.", flag));
            }
        }

        /// <summary>
        /// Builds an inventory with no purchases, whose SKU details give each available product a
        /// title and description equal to RealStoreSku and a price of "$0.00", then runs the normal
        /// success handler on it.
        /// </summary>
        private void fakeQueryInventory()
        {
            Inventory inventory = new Inventory("{\"purchaseMap\":[],\"skuMap\":[]}");
            iapList.ForEach(obj =>
            {
                if (obj.Available)
                    inventory.AddSkuDetails(new OnePF.SkuDetails(String.Format("{{\"sku\":\"{0}\",\"title\":\"{1}\",\"description\":\"{2}\",\"price\":\"{3}\"}}", obj.SKU, obj.RealStoreSku, obj.RealStoreSku, "$0.00")));
            });
            queryInventorySucceededEvent(inventory);
        }

        /// <summary>
        /// Drains the startup backlog one purchase per call; each consume success or failure event
        /// calls back here. Example: two consumables pending means A is consumed, its event
        /// consumes B, and B's event finds the queue empty and requeries, so the second query sees
        /// no pending purchases and sets IsReady.
        /// </summary>
        private void checkUnconsumed()
        {
            if (hasUnconsumed)
            {
                if (unconsumed.Count > 0)
                {
                    OpenIAB.consumeProduct(unconsumed.Dequeue());
                }
                else
                {
                    hasUnconsumed = false;
                    queryInventory("requery");
                }
            }
        }

        /// <summary>
        /// Undefined means no purchase is in flight; doPurchase sets it, and the purchase-failed,
        /// consume-succeeded and consume-failed handlers reset it.
        /// </summary>
        IAPSKU Purchasing { get; set; }
        private bool CanPurchase(IAPSKU SKU)
        {
            Debug.Log(String.Format("Purchase IAPSKU:{0}", SKU));
            if (!IsReady)
            {
                Debug.LogError("Billing is not ready.");
                return false;
            }

            // Only one purchase may run at a time.
            if (Purchasing != IAPSKU.Undefined)
            {
                Debug.LogError("Last purchase is not finished yet!");
                return false;
            }
            return true;
        }

        private bool purchase(IAPSKU SKU, Action<bool, int, string> callback)
        {
            // A callback is required because outcomes for invisible products are reported only
            // through it.
            if (callback == null)
            {
                Debug.LogError("Can't purchase invisible SKU without callback!");
                return false;
            }

            if (!CanPurchase(SKU))
                return false;

            int idx = invisible.FindIndex(info => info.SKU == SKU);
            if (idx != -1)
            {
                // While purchaseCallback is set, the result handlers report to it instead of
                // IEvents, and then null it after the first report.
                this.purchaseCallback = callback;
                return doPurchase(invisible[idx]);
            }
            else
            {
                Debug.LogError(String.Format("Unavailable invisible IAPSKU:{0} for purchase!", SKU));
                return false;
            }
        }

        private bool purchase(IAPSKU SKU)
        {
            if (!CanPurchase(SKU))
                return false;

            int idx = visible.FindIndex(info => info.SKU == SKU);
            if (idx != -1)
            {
                return doPurchase(visible[idx]);
            }
            else
            {
                Debug.LogError(String.Format("Unavailable visible IAPSKU:{0} for purchase!", SKU));
                return false;
            }
        }

        Action<bool, int, string> purchaseCallback;
        /// <summary>
        /// Marks the SKU as in flight and either starts a store purchase, using subscription or
        /// product depending on the product, or replays ownership.
        /// </summary>
        bool doPurchase(IAPInfo info)
        {
            Purchasing = info.SKU;

            Action action = () =>
            {
                if (info.Subscription)
                {
                    OpenIAB.purchaseSubscription(info.Sku, String.Empty);
                }
                else
                {
                    OpenIAB.purchaseProduct(info.Sku, String.Empty);
                }
            };

            // Owned items don't reach the store: after one real-time second FakeIAP feeds a
            // synthetic Purchase into consumePurchaseSucceededEvent, so callers see the normal
            // success path and Purchasing is reset.
            if (info.IsOwned || info.IsPurchased)
            {
                Debug.Log(String.Format("Already owned IAPSKU:{0}", info.SKU));
                fakeIAP.Execute(() => fakePurchase(info.Sku), 1);
                return true;
            }

            action();
            return true;
        }

        void fakePurchase(string sku) { consumePurchaseSucceededEvent(OnePF.Purchase.CreateFromSku(sku)); }

        bool isRestoring;
        /// <summary>
        /// Doesn't call the store's restore. Each owned or purchased product gets a fake
        /// transactionRestoredEvent after 0.25 s, and completion comes after 1 s. Example: two
        /// owned items are both reported at about 0.25 s, and restoreSucceededEvent at about 1 s
        /// clears isRestoring.
        /// </summary>
        private bool doRestore()
        {
            Debug.Log("Restore...");
            if (!IsReady)
            {
                Debug.LogError("Billing is not ready.");
                return false;
            }

            if (isRestoring)
            {
                Debug.LogError("Last restore is not finished yet!");
                return false;
            }

            // Cleared only by restoreSucceededEvent or restoreFailedEvent.
            isRestoring = true;
            Action action = () =>
            {
                Action<IAPInfo> restoreAction = info =>
                {
                    if (info.IsOwned || info.IsPurchased)
                    {
                        Debug.Log(String.Format("Already owned IAPSKU:{0}", info.SKU));
                        fakeIAP.Execute(() => fakeTransactionRestore(info.RealStoreSku), 0.25f);
                    }
                };

                invisible.ForEach(restoreAction);
                visible.ForEach(restoreAction);
                fakeIAP.Execute(fakeRestore, 1f);
            };

            action();
            return true;
        }

        void fakeTransactionRestore(string storeSku) { transactionRestoredEvent(storeSku); }
        void fakeRestore() { restoreSucceededEvent(); }

        /// <summary>
        /// Added in Awake and left disabled until Execute queues work.
        /// </summary>
        FakeIAP fakeIAP;

        private void Initialize()
        {
            Debug.Log(String.Format("[{0}] OpenIAB Initialize", StoreName));
            // With no products, listeners get OnQueryInventoryFailed, and the lists and queue stay
            // null.
            if (iapList.Count == 0)
            {
                queryInventoryFailedEvent("Undefined IAP!");
                return;
            }

            Debug.Log(String.Format("EventManager: {0}", OpenIAB.EventManager.name));
            // These collections are null before this point, so the handlers that use them depend
            // on Start having run.
            invisible = new List<IAPInfo>();
            visible = new List<IAPInfo>();
            unconsumed = new Queue<Purchase>();
            iapList.ForEach(obj =>
            {
                if (obj.SKU == IAPSKU.Undefined)
                {
                    Debug.LogError(String.Format("[Ignore] IAPSKU:{0}", obj.SKU));
                    return;
                }

                if (String.IsNullOrEmpty(obj.RealStoreSku))
                {
                    Debug.LogError(String.Format("[Ignore] IAPSKU:{0} | RealStoreSku is null or empty!", obj.SKU));
                    return;
                }

                if (obj.Available)
                {
                    Debug.Log(String.Format("IAPSKU:{0}|{1}|{2}|{3}",
                        obj.SKU,
                        obj.RealStoreSku,
                        obj.NonConsumable ? "non-consumable" : "consumable",
                        obj.Invisible ? "invisible" : "visible"));

                    // Lets later OpenIAB calls use obj.Sku while the Google store sees
                    // RealStoreSku.
                    OpenIAB.mapSku(obj.Sku, StoreName, obj.RealStoreSku);
                }
                else
                {
                    Debug.LogError(String.Format("[Ignore] IAPSKU:{0} | Not available on this platform [{1}].", obj.SKU, StoreName));
                }
            });

            Options options = new Options();
            options.prefferedStoreNames = new string[] { StoreName };
            options.verifyMode = OptionsVerifyMode.VERIFY_SKIP;
            options.storeKeys = new Dictionary<string, string>();
            if (!String.IsNullOrEmpty(googleRSAKey))
            {
                options.verifyMode = OptionsVerifyMode.VERIFY_ONLY_KNOWN;
                options.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, googleRSAKey);
            }

            // Initialisation is asynchronous; billingSupportedEvent starts the first inventory
            // query.
            OpenIAB.init(options);
        }

        void Awake()
        {
            // The first instance survives scene loads and owns the OpenIABEventManager child. A
            // later duplicate destroys only this component and returns before subscribing to any
            // event.
            if (instance == null)
            {
                DontDestroyOnLoad(this);
                instance = this;

                // Parenting the event manager here gives it the same persistent lifetime as this
                // object.
                GameObject go = new GameObject("OpenIABEventManager");
                go.AddComponent<OpenIABEventManager>();
                go.transform.parent = this.transform;
            }
            else
            {
                Destroy(this);
                return;
            }

            fakeIAP = gameObject.AddComponent<FakeIAP>();
            fakeIAP.enabled = false;

            OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
            OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
            OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
            OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
            OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
            OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
            OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
            OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
            OpenIABEventManager.transactionRestoredEvent += transactionRestoredEvent;
            OpenIABEventManager.restoreFailedEvent += restoreFailedEvent;
            OpenIABEventManager.restoreSucceededEvent += restoreSucceededEvent;
        }

        /// <summary>
        /// Detaches every handler added in Awake and unbinds the billing service.
        /// </summary>
        void OnDestory()
        {
            OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
            OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
            OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
            OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
            OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
            OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
            OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
            OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
            OpenIABEventManager.transactionRestoredEvent -= transactionRestoredEvent;
            OpenIABEventManager.restoreFailedEvent -= restoreFailedEvent;
            OpenIABEventManager.restoreSucceededEvent -= restoreSucceededEvent;

            OpenIAB.unbindService();
        }

        void Start()
        {
            // Runs after Awake has subscribed the handlers, so no billing event raised by init is
            // missed.
            Initialize();
        }

        // Google BillingEvent
        private void billingSupportedEvent()
        {
            Debug.Log("billingSupportedEvent");
            // The flag is used only in log messages.
            queryInventory("Initialize");
        }

        /// <summary>
        /// Only logs, so IsReady stays false and listeners aren't notified.
        /// </summary>
        private void billingNotSupportedEvent(string error)
        {
            Debug.Log("billingNotSupportedEvent: " + error);
        }

        private void queryInventorySucceededEvent(Inventory inventory)
        {
            Debug.Log("queryInventorySucceededEvent: " + inventory);
            List<SkuDetails> skusAvailable;

            Func<List<SkuDetails>> useInventory = () =>
            {
                List<SkuDetails> output = IAPCacheExtra.GetAllAvailableSkus();
                if (output.Count == 0)
                {
                    output = IAPCache.GetAllAvailableSkus();
                }
                return output;
            };
            // The cast turns each store SkuDetails into this file's SkuDetails type.
            skusAvailable = useCache ? useInventory() : inventory.GetAllAvailableSkus().ConvertAll<SkuDetails>(skuDetails => (SkuDetails)skuDetails);
            // With nothing available, readiness is withdrawn without notifying IEvents.
            if (skusAvailable.Count == 0)
            {
                Debug.LogError("NO Available Skus!");
                IsReady = false;
                isQuering = false;
                return;
            }

            // Replacing the IAPInfo objects discards IsOwned flags set since the last query.
            invisible.Clear();
            visible.Clear();
            skusAvailable.ForEach(skuDetails =>
            {
                // Store SKUs with no Available configuration entry of the same Sku are ignored.
                int idx = iapList.FindIndex(obj => obj.Available && obj.Sku == skuDetails.Sku);
                if (idx != -1)
                {
                    IAPObject obj = iapList[idx];
                    IAPInfo info = new IAPInfo(obj)
                    {
                        RealStoreSku = obj.RealStoreSku,
                        IsPurchased = inventory.HasPurchase(obj.Sku),
                        Details = (IAPInfo.IapDetails)skuDetails,
                    };

                    if (info.Invisible)
                    {
                        invisible.Add(info);
                    }
                    else
                    {
                        visible.Add(info);
                    }

                    // Purchased non-consumables stay owned; purchased consumables are queued so
                    // checkUnconsumed can consume them.
                    if (info.IsPurchased)
                    {
                        if (info.NonConsumable)
                        {
                            Debug.Log(string.Format("IAPSKU:{0} is non-consumable and purchased!", info.SKU));
                        }
                        else
                        {
                            Debug.Log(string.Format("IAPSKU:{0} is consumable and purchased!", info.SKU));
                            unconsumed.Enqueue(inventory.GetPurchase(info.Sku));
                        }
                    }
                }
            });

            // Readiness waits for the backlog; isQuering is cleared first so the requery in
            // checkUnconsumed isn't rejected as a duplicate.
            if (unconsumed.Count > 0)
            {
                hasUnconsumed = true;
                isQuering = false;
                checkUnconsumed();
            }
            else
            {
                // IsReady is set before IEvents run, so OnReady subscribers see the new state
                // first.
                IsReady = true;
                IEvents.ForEach(ievent => ievent.OnQueryInventorySucceeded(visible));
                isQuering = false;
            }
        }

        private void queryInventoryFailedEvent(string error)
        {
            Debug.Log("queryInventoryFailedEvent: " + error);
            IsReady = false;
            IEvents.ForEach(ievent => ievent.OnQueryInventoryFailed(error));
            isQuering = false;
        }

        /// <summary>
        /// A non-consumable skips the store consume and goes straight to the consume-success path;
        /// a consumable is consumed by the store, and its result comes back through the consume
        /// events.
        /// </summary>
        private void purchaseSucceededEvent(Purchase purchase)
        {
            Debug.Log("purchaseSucceededEvent: " + purchase);

            if (iapList.Find(obj => obj.Available && obj.Sku == purchase.Sku).NonConsumable)
            {
                Debug.Log(String.Format("Consume IAPSKU:{0}", purchase.Sku));
                consumePurchaseSucceededEvent(purchase);
            }
            else
            {
                OpenIAB.consumeProduct(purchase);
            }
        }

        private void purchaseFailedEvent(int errorCode, string errorMessage)
        {
            Debug.Log("purchaseFailedEvent: " + errorCode + " | " + errorMessage);
            if (purchaseCallback != null) //invisible
            {
                purchaseCallback(false, errorCode, errorMessage);
                purchaseCallback = null;
            }
            else //visible
            {
                // Matches only when a visible product's Sku string equals the enum name of
                // Purchasing.
                int idx = visible.FindIndex(info => info.Sku == Purchasing.ToString());
                if (idx != -1)
                {
                    IEvents.ForEach(ievent => ievent.OnPurchaseFailed(visible[idx], errorCode, errorMessage));
                }
            }
            Purchasing = IAPSKU.Undefined;
        }

        private void consumePurchaseSucceededEvent(Purchase purchase)
        {
            Debug.Log("consumePurchaseSucceededEvent: " + purchase);
            // Finding a match also marks that IAPInfo as owned; FindIndex stops at the first
            // match.
            Predicate<IAPInfo> predicate = info =>
            {
                if (info.Sku == purchase.Sku)
                {
                    info.IsOwned = true;
                    return true;
                }
                return false;
            };

            // Backlog purchases consumed at startup have no callback, so a visible one also raises
            // OnPurchaseSucceeded here.
            if (purchaseCallback != null) //invisible
            {
                int idx = invisible.FindIndex(predicate);
                if (idx != -1)
                {
                    purchaseCallback(true, 0, invisible[idx].Sku);
                    purchaseCallback = null;
                }
            }
            else //visible
            {
                int idx = visible.FindIndex(predicate);
                if (idx != -1)
                {
                    IEvents.ForEach(ievent => ievent.OnPurchaseSucceeded(visible[idx]));
                }
            }
            Purchasing = IAPSKU.Undefined;

            // Continues draining the startup backlog; does nothing when hasUnconsumed is false.
            checkUnconsumed();
        }

        private void consumePurchaseFailedEvent(string error)
        {
            Debug.Log("consumePurchaseFailedEvent: " + error);
            if (purchaseCallback != null) //invisible
            {
                purchaseCallback(false, -1, error);
                purchaseCallback = null;
            }
            else //visible
            {
                int idx = visible.FindIndex(info => info.Sku == Purchasing.ToString());
                if (idx != -1)
                {
                    IEvents.ForEach(ievent => ievent.OnPurchaseFailed(visible[idx], -1, error));
                }
            }
            Purchasing = IAPSKU.Undefined;

            checkUnconsumed();
        }

        private bool isQuering = false;
        /// <summary>
        /// True only while backlog purchases from an inventory query are being consumed.
        /// </summary>
        private bool hasUnconsumed = false;
        private Queue<Purchase> unconsumed;

        /// <summary>
        /// Matches by RealStoreSku rather than Sku, and marks the match as owned in whichever list
        /// holds it.
        /// </summary>
        private void transactionRestoredEvent(string storeSku)
        {
            Debug.Log("transactionRestoredEvent: " + storeSku);
            Predicate<IAPInfo> predicate = info =>
            {
                if (info.RealStoreSku == storeSku)
                {
                    info.IsOwned = true;
                    return true;
                }
                return false;
            };

            int idx = invisible.FindIndex(predicate);
            if (idx != -1 && OnTransactionRestored != null)
            {
                OnTransactionRestored(invisible[idx].SKU);
            }

            int visibleIdx = visible.FindIndex(predicate);
            if (visibleIdx != -1)
            {
                IEvents.ForEach(ievent => ievent.OnTransactionRestored(visible[visibleIdx]));
            }
        }

        private void restoreFailedEvent(string error)
        {
            Debug.Log("restoreFailedEvent: " + error);
            IEvents.ForEach(ievent => ievent.OnRestoreFailed(error));
            // Clearing the flag lets the next Restore call proceed.
            isRestoring = false;
        }

        private void restoreSucceededEvent()
        {
            Debug.Log("restoreSucceededEvent");
            IEvents.ForEach(ievent => ievent.OnRestoreSucceeded());
            // Clearing the flag lets the next Restore call proceed.
            isRestoring = false;
        }

        /// <summary>
        /// Runs queued actions after delays measured in real time since startup, and disables
        /// itself when nothing is pending so Update stops being called.
        /// </summary>
        private class FakeIAP : MonoBehaviour
        {
            private class Fake
            {
                public bool finished;
                public Action action;
                public float delay;
                public float start;

                public void execute()
                {
                    // Example: queued at 10.0 s with delay 0.25, it runs on the first frame at or
                    // after 10.25 s.
                    if (Time.realtimeSinceStartup >= start + delay)
                    {
                        if (action != null)
                            action();
                        finished = true;
                    }
                }
            };
            List<Fake> fakes = new List<Fake>();

            private void Update()
            {
                fakes.ForEach(fake => fake.execute());
                // Every due action runs before finished entries are removed.
                fakes.RemoveAll(fake => fake.finished);

                if (fakes.Count == 0)
                {
                    this.enabled = false;
                }
            }

            public void Execute(Action fakeAction, float actionDelay = 1)
            {
                fakes.Add(new Fake()
                {
                    action = fakeAction,
                    delay = actionDelay,
                    start = Time.realtimeSinceStartup,
                });
                // Enabling the component resumes Update so the new entry is polled.
                this.enabled = true;
            }
        }
    }
}
