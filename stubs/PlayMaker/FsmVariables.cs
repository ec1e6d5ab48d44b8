// Replacement for PlayMaker's Fsm variables (FsmFloat, FsmInt, FsmBool, FsmString, FsmVector3, FsmObject, FsmGameObject, FsmOwnerDefault).
using UnityEngine;

namespace HutongGames.PlayMaker
{
	/// <summary>A variable slot; IsNone marks one set to "None" in an editor (nothing to read or write).</summary>
	public abstract class NamedVariable
	{
		public bool IsNone { get; set; }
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

	public class FsmGameObject : NamedVariable
	{
		public GameObject Value { get; set; }
	}

	public enum OwnerDefaultOption
	{
		UseOwner,
		SpecifyGameObject
	}

	/// <summary>The action's owner, or (SpecifyGameObject) the given GameObject.</summary>
	public class FsmOwnerDefault
	{
		public OwnerDefaultOption OwnerOption;
		public FsmGameObject GameObject;
	}
}
