using System.Collections.Generic;
using UnityEngine;

namespace IAP
{
	/// <summary>
	/// A product list on screen: registers with IAPInitialize, hands each IAPItemBase child the info
	/// of its product and turns the billing events into the hooks a subclass overrides.
	/// </summary>
	public abstract class IAPItemsBase : MonoBehaviour, IIAPEvent
	{
		protected IAPItemBase[] items = new IAPItemBase[0];

		protected virtual void Awake()
		{
			items = GetComponentsInChildren<IAPItemBase>(true);
			if (!IAPInitialize.IEvents.Contains(this))
			{
				IAPInitialize.IEvents.Add(this);
			}
		}

		protected virtual void OnEnable()
		{
			if (IAPInitialize.IsReady && IAPInitialize.visible != null)
			{
				SetInfos(IAPInitialize.visible);
				QueryInventoryFinished(true, null);
			}
		}

		void OnDestroy()
		{
			OnDestory();
		}

		protected virtual void OnDestory()
		{
			IAPInitialize.IEvents.Remove(this);
		}

		/// <summary>
		/// Each item gets its product's info; an item whose product the store did not return is
		/// hidden.
		/// </summary>
		protected void SetInfos(List<IAPInfo> infos)
		{
			foreach (var item in items)
			{
				if (item == null)
				{
					continue;
				}
				var info = infos.Find(i => i.SKU == item.SKU);
				if (info != null && item.SKU != IAPSKU.NONE)
				{
					item.Info = info;
				}
				else
				{
					item.gameObject.SetActive(false);
				}
			}
		}

		protected IAPItemBase FindItem(IAPInfo info)
		{
			if (info == null)
			{
				return null;
			}
			// An outcome may come before the inventory (an unconsumed purchase at start).
			var found = System.Array.Find(items, item => item != null && item.SKU == info.SKU);
			if (found != null)
			{
				found.Info = info;
			}
			return found;
		}

		#region Hooks

		protected virtual void QueryInventoryFinished(bool success, string error)
		{
		}

		protected virtual void PurchaseFinished(bool success, int code, string error, IAPItemBase item)
		{
		}

		protected virtual void RestoreFinished(bool success, string error)
		{
		}

		protected virtual void TransactionRestored(IAPItemBase item)
		{
		}

		#endregion

		#region IIAPEvent

		public void OnQueryInventorySucceeded(List<IAPInfo> visible)
		{
			SetInfos(visible);
			QueryInventoryFinished(true, null);
		}

		public void OnQueryInventoryFailed(string error)
		{
			QueryInventoryFinished(false, error);
		}

		public void OnPurchaseSucceeded(IAPInfo info)
		{
			var item = FindItem(info);
			if (item != null)
			{
				PurchaseFinished(true, 0, null, item);
			}
		}

		public void OnPurchaseFailed(IAPInfo info, int errorCode, string errorMessage)
		{
			var item = FindItem(info);
			if (item != null)
			{
				PurchaseFinished(false, errorCode, errorMessage, item);
			}
		}

		public void OnTransactionRestored(IAPInfo info)
		{
			var item = FindItem(info);
			if (item != null)
			{
				TransactionRestored(item);
			}
		}

		public void OnRestoreSucceeded()
		{
			RestoreFinished(true, null);
		}

		public void OnRestoreFailed(string error)
		{
			RestoreFinished(false, error);
		}

		#endregion
	}
}
