/*
 * PlayMaker action that reads pixelSizeAdjustment from a UIRoot held in an FsmObject and stores it
 * in a float variable. It does this once on entry, or on every update while everyFrame is set.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Gets the pixel size adjustment from UIRoot component
	/// </summary>
	[ActionCategory("NGUI")]
	public class GetPixelSizeAdjustment : FsmStateAction
	{
		[ObjectType(typeof(UIRoot))]
		public FsmObject uiRoot;
		
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Store the result in a vector2 variable.")]
        public FsmFloat store;

        [Tooltip("Repeat every frame. Typically this would be set to True.")]
		public bool everyFrame;

		public override void Reset()
		{
			store = null;
			everyFrame = true;
		}

		public override void OnEnter()
		{
			DoGetValue();
			
			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			DoGetValue();
		}

		void DoGetValue()
		{
			{
				// With no UIRoot assigned, the stored value is left as it was instead of being
				// overwritten.
				if (uiRoot.IsNone)
					return;
				
				store.Value = (uiRoot.Value as UIRoot).pixelSizeAdjustment;
			}
		}
	}
}
