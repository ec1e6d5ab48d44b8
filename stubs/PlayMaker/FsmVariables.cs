// Replacement for PlayMaker's Fsm variables (FsmFloat, FsmString, FsmVector3, FsmObject, FsmOwnerDefault).
using UnityEngine;

namespace HutongGames.PlayMaker
{
	/// <summary>A variable slot; IsNone marks one set to "None" in an editor (none is here, so it stays false).</summary>
	public abstract class NamedVariable
	{
		public bool IsNone { get; }
	}

	public class FsmFloat : NamedVariable
	{
		public float Value { get; set; }
	}

	public class FsmString : NamedVariable
	{
		public string Value { get; set; }
	}

	public class FsmVector3 : NamedVariable
	{
		public Vector3 Value { get; set; }

		public static implicit operator FsmVector3(Vector3 value)
		{
			return new FsmVector3 { Value = value };
		}
	}

	public class FsmObject : NamedVariable
	{
		public UnityEngine.Object Value { get; set; }

		public static implicit operator FsmObject(UnityEngine.Object value)
		{
			return new FsmObject { Value = value };
		}
	}

	/// <summary>The action's owner (no other GameObject is ever specified here).</summary>
	public class FsmOwnerDefault
	{
	}
}
