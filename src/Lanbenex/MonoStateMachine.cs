using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lanbenex
{
	/// <summary>
	/// Runs MonoStates over one context. Several states can be active at once: changeState with
	/// true ends every active state and begins the new one; with false it opens the new state over
	/// the current one, which stays active beneath it, and changeToPreviousState closes the top
	/// state and returns to the one it was opened over.
	/// </summary>
	public class MonoStateMachine<T>
	{
		readonly T _context;
		readonly Dictionary<Type, MonoState<T>> _states = new Dictionary<Type, MonoState<T>>();

		/// <summary>
		/// Active states, oldest first; MonoState.begin and end keep it.
		/// </summary>
		public List<MonoState<T>> activedState = new List<MonoState<T>>();

		public MonoStateMachine(T context)
		{
			_context = context;
		}

		/// <summary>
		/// The state on top: the one begun last that is still active.
		/// </summary>
		public MonoState<T> currentState
		{
			get { return activedState.Count > 0 ? activedState[activedState.Count - 1] : null; }
		}

		public void addState(MonoState<T> state)
		{
			_states[state.GetType()] = state;
			state.setMachineAndContext(this, _context);
		}

		public R getState<R>() where R : MonoState<T>
		{
			MonoState<T> state;
			_states.TryGetValue(typeof(R), out state);
			return state as R;
		}

		public void update(float deltaTime)
		{
			// A copy, since a state may change states while it updates.
			foreach (MonoState<T> state in activedState.ToArray())
			{
				if (state.isActived)
				{
					state.reason();
					state.update(deltaTime);
				}
			}
		}

		public R changeState<R>(bool closeOthers) where R : MonoState<T>
		{
			R next = getState<R>();
			if (next == null)
			{
				Debug.LogError(string.Format("MonoStateMachine: no state {0} was added.", typeof(R).Name));
				return null;
			}
			if (closeOthers)
			{
				endAll();
				next.previousState = null;
			}
			else
			{
				if (next.isActived)
				{
					next.end();
				}
				next.previousState = currentState;
			}
			next.begin();
			return next;
		}

		/// <summary>
		/// Ends the top state and returns the state it was opened over, begun again if it is no
		/// longer active; null when there is none.
		/// </summary>
		public MonoState<T> changeToPreviousState()
		{
			MonoState<T> top = currentState;
			if (top == null)
			{
				return null;
			}
			MonoState<T> previous = top.previousState;
			top.previousState = null;
			top.end();
			if (previous != null && !previous.isActived)
			{
				previous.begin();
			}
			return previous;
		}

		void endAll()
		{
			for (int i = activedState.Count - 1; i >= 0; i--)
			{
				if (i < activedState.Count)
				{
					activedState[i].end();
				}
			}
			// States whose end does not unregister (an override without base.end) still leave.
			activedState.Clear();
		}
	}
}
