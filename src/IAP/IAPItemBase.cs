/*
 * Base for Unity components that each stand for one store item. The object stays active only while
 * it has item info that is not owned, and Purchase passes its SKU to IAPInitialize.
 */
using IAP;
using UnityEngine;

namespace IAP
{
	public abstract class IAPItemBase : MonoBehaviour
	{
		public IAPSKU	SKU;
		private IAPInfo	_Info;

		public string Sku
		{
			get { return SKU.ToString(); }
		}

		public virtual IAPInfo Info
		{
			get
			{
				return _Info;
			}
			set
			{
				_Info = value;
				// Assigning null or owned info hides the object; unowned info shows it.
				gameObject.SetActive(Info != null && !Info.IsOwned);
			}
		}

		protected virtual void Awake()
		{
			// An unset SKU logs an error and disables the object.
			if (SKU == IAPSKU.NONE)
			{
				Debug.LogError(string.Format("IAPItem [{0}] undefined IAPSKU!", gameObject.name));
				gameObject.SetActive(false);
			}
			else
			{
				gameObject.SetActive(Info != null && !Info.IsOwned);
			}
		}

		public bool Purchase()
		{
			return IAPInitialize.Purchase(SKU);
		}
	}
}
