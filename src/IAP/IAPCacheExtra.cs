/*
 * Works like IAPCache but is tied to one store. Only the first component whose Store equals
 * IAPInitialize.Store persists and serves its list. Components for other stores, and duplicates,
 * remove themselves.
 */
using System.Collections.Generic;

using UnityEngine;

namespace IAP
{
	public class IAPCacheExtra : MonoBehaviour
	{
		#region Variables

		public IAPStore Store;

		public List<SkuDetails> iapCacheExtra;

		private static IAPCacheExtra instance;

		#endregion

		#region MonoBehaviour

		void Awake()
		{
			// An unset Store is logged as an error, and the component removes itself before the
			// singleton check runs.
			if (Store == IAPStore.Null)
			{
				Debug.LogError("[IAPCacheExtra] Undefined Store!");

				Destroy(this);

				return;
			}

			if (!instance && Store == IAPInitialize.Store)
			{
				DontDestroyOnLoad(this);

				instance = this;
			}
			else
			{
				Destroy(this);
			}
		}

		#endregion

		public static List<SkuDetails> GetAllAvailableSkus()
		{
			return instance ? instance.iapCacheExtra : new List<SkuDetails>();
		}
	}
}
