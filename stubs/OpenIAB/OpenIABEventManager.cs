// Stand-in for OpenIAB's event manager: the billing stand-in's answers are raised here on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
	public class OpenIABEventManager : MonoBehaviour
	{
		// Public delegate fields (not C# events), so a test may raise or clear them.
		public static Action billingSupportedEvent;
		public static Action<string> billingNotSupportedEvent;
		public static Action<Inventory> queryInventorySucceededEvent;
		public static Action<string> queryInventoryFailedEvent;
		public static Action<Purchase> purchaseSucceededEvent;
		public static Action<int, string> purchaseFailedEvent;
		public static Action<Purchase> consumePurchaseSucceededEvent;
		public static Action<string> consumePurchaseFailedEvent;
		public static Action<string> transactionRestoredEvent;
		public static Action<string> restoreFailedEvent;
		public static Action restoreSucceededEvent;

		static OpenIABEventManager instance;
		static List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

		void Awake()
		{
			if (instance == null)
			{
				instance = this;
			}
		}

		internal static OpenIABEventManager Ensure()
		{
			if (instance == null)
			{
				GameObject go = new GameObject("OpenIABEventManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<OpenIABEventManager>();
			}
			return instance;
		}

		internal static void Post(Action action)
		{
			Ensure();
			queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
		}

		internal static void Clear()
		{
			queue.Clear();
			billingSupportedEvent = null;
			billingNotSupportedEvent = null;
			queryInventorySucceededEvent = null;
			queryInventoryFailedEvent = null;
			purchaseSucceededEvent = null;
			purchaseFailedEvent = null;
			consumePurchaseSucceededEvent = null;
			consumePurchaseFailedEvent = null;
			transactionRestoredEvent = null;
			restoreFailedEvent = null;
			restoreSucceededEvent = null;
		}

		void Update()
		{
			if (instance != this)
			{
				return;
			}
			int frame = Time.frameCount;
			List<Action> due = new List<Action>();
			// Only actions posted in an earlier frame run: one posted in frame 5 fires in Update
			// of frame 6 or later, whereas OpenIAB raises its events when the store's answer
			// arrives.
			queue.RemoveAll(item =>
			{
				if (item.Key < frame)
				{
					due.Add(item.Value);
					return true;
				}
				return false;
			});
			foreach (Action action in due)
			{
				action();
			}
		}
	}
}
