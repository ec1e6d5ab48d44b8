/*
 * PlayMaker action that copies GameController.AimSensitivity into a float variable when the state
 * is entered. If everyFrame is false, the action finishes after this first read; otherwise it
 * copies the value again on every update.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("FPS")]
	public class GetAimSensitivity : FsmStateAction
	{
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Store the result in a vector2 variable.")]
        public FsmFloat store;

        [Tooltip("Repeat every frame. Typically this would be set to True.")]
		public bool everyFrame;

		public override void Reset()
		{
			store = null;
			// Polling every frame is the default, so changes are tracked unless this is turned
			// off.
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
			store.Value = GameController.AimSensitivity;
		}
    }
}
