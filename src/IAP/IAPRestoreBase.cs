/*
 * Base for restore buttons. The object stays hidden until IAPInitialize reports it is ready, then
 * shows itself. Restore forwards to IAPInitialize.
 */
using UnityEngine;

namespace IAP
{
	public abstract class IAPRestoreBase : MonoBehaviour
	{
		#region MonoBehaviour

		protected virtual void Awake()
		{
			Debug.Log("Restore supported on this platform.");
			gameObject.SetActive(IAPInitialize.IsReady);
			IAPInitialize.OnReady += OnReady;
		}

		/// <summary>
		/// Unsubscribing stops the static event from calling back into a destroyed object.
		/// </summary>
		protected virtual void OnDestroy()
		{
			IAPInitialize.OnReady -= OnReady;
		}

		#endregion

		protected virtual void OnReady()
		{
			gameObject.SetActive(true);
		}

		public bool Restore()
		{
			return IAPInitialize.Restore();
		}
	}
}
