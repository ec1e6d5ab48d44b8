/*
 * Configured store entry holding a default store SKU plus per-store overrides; only the Google
 * override is used to resolve the real SKU and availability.
 */
using System.Collections.Generic;
using IAP;

namespace IAP
{
	[System.Serializable]
	public class IAPObject : IAPBase
	{
		public string					StoreSku;
		public List<IAPExtra>			Extras;
		/// <summary>
		/// Caches the Google entry's index, or -1 if there is none, after the first lookup, so
		/// later changes to Extras are not seen.
		/// </summary>
		private int?					eIdx;
		private IAPExtra Extra
		{
			get
			{
				if (!eIdx.HasValue) eIdx = Extras.FindIndex(extra => extra.Store == IAPStore.Google);
				if (eIdx.Value > -1) return Extras[eIdx.Value];
				// A fresh empty extra means no override and not unavailable.
				return new IAPExtra();
			}
		}
		public string RealStoreSku
		{
			get { return string.IsNullOrEmpty(Extra.StoreSku) ? StoreSku : Extra.StoreSku; }
		}

		public bool Available
		{
			// Needs a defined SKU, a non-empty resolved store SKU and no unavailable flag on the
			// Google entry.
			get { return SKU != IAPSKU.NONE && !string.IsNullOrEmpty(RealStoreSku) && !Extra.Unavailable; }
		}

		[System.Serializable]
		public class IAPExtra
		{
			public IAPStore Store;
			public bool		Unavailable;
			public string	StoreSku;
		}
	}
}
