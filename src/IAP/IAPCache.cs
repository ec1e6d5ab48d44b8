/*
 * Keeps one IAPCache alive across scene loads and serves its inspector-filled SKU list through a
 * static call. Later copies destroy their own component, and callers get an empty list when no
 * instance exists.
 */
using System.Collections.Generic;

using UnityEngine;

namespace IAP
{
	public class IAPCache : MonoBehaviour
	{
		public List<SkuDetails> iapCache;

		private static IAPCache instance;

		#region MonoBehaviour

		void Awake()
		{
			if (!instance)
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
			return instance ? instance.iapCache : new List<SkuDetails>();
		}
	}
}
