using System.Collections.Generic;

namespace IAP
{
	/// <summary>
	/// A listener in IAPInitialize.IEvents, told of each billing outcome for visible products.
	/// </summary>
	public interface IIAPEvent
	{
		void OnQueryInventorySucceeded(List<IAPInfo> visible);
		void OnQueryInventoryFailed(string error);
		void OnPurchaseSucceeded(IAPInfo info);
		void OnPurchaseFailed(IAPInfo info, int errorCode, string errorMessage);
		void OnTransactionRestored(IAPInfo info);
		void OnRestoreSucceeded();
		void OnRestoreFailed(string error);
	}
}
