// Replacement for PlayMaker's Fsm and FsmStateAction: runs an action for an owner and records the events it sends.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	/// <summary>
	/// One state machine's context: its owner and the events its actions sent. There are no
	/// states or transitions: a host or test enters actions with Enter (or Fsm.Run) and reads
	/// SentEvents / LastEvent.
	/// </summary>
	public class Fsm
	{
		public readonly List<FsmEvent> SentEvents = new List<FsmEvent>();

		public Fsm(GameObject owner)
		{
			GameObject = owner;
		}

		public GameObject GameObject { get; private set; }

		public FsmEvent LastEvent
		{
			get { return SentEvents.Count == 0 ? null : SentEvents[SentEvents.Count - 1]; }
		}

		/// <summary>Makes an Fsm for the owner and enters the action in it.</summary>
		public static Fsm Run(FsmStateAction action, GameObject owner)
		{
			Fsm fsm = new Fsm(owner);
			fsm.Enter(action);
			return fsm;
		}

		/// <summary>
		/// Calls OnEnter now; unless the action finished, a driver on the owner calls OnUpdate
		/// each frame (while the owner is active) until Finish, and then OnExit.
		/// </summary>
		public void Enter(FsmStateAction action)
		{
			action.Fsm = this;
			action.Finished = false;
			action.OnEnter();
			if (action.Finished)
			{
				action.OnExit();
				return;
			}
			FsmDriver driver = GameObject.GetComponent<FsmDriver>();
			if (driver == null)
				driver = GameObject.AddComponent<FsmDriver>();
			driver.Running.Add(action);
		}

		/// <summary>Records the event (a null event is ignored, as PlayMaker does).</summary>
		public void Event(FsmEvent fsmEvent)
		{
			if (fsmEvent != null)
				SentEvents.Add(fsmEvent);
		}

		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
		{
			return GameObject;
		}
	}

	public class FsmStateAction
	{
		public Fsm Fsm { get; internal set; }

		public bool Finished { get; internal set; }

		public virtual void Reset()
		{
		}

		public virtual void OnEnter()
		{
		}

		public virtual void OnUpdate()
		{
		}

		public virtual void OnExit()
		{
		}

		public void Finish()
		{
			Finished = true;
		}
	}

	/// <summary>Hidden component on an owner that updates its running actions each frame.</summary>
	public class FsmDriver : MonoBehaviour
	{
		internal readonly List<FsmStateAction> Running = new List<FsmStateAction>();

		private void Update()
		{
			foreach (FsmStateAction a in Running.ToArray())
			{
				if (!a.Finished)
					a.OnUpdate();
				if (a.Finished)
				{
					Running.Remove(a);
					a.OnExit();
				}
			}
		}
	}

	public class FsmEvent
	{
		public FsmEvent(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }

		public override string ToString()
		{
			return Name;
		}
	}
}
