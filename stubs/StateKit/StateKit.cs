// Replacement for Prime31's StateKit (SKState, SKStateMachine): a plain state machine over a context object.
using System;
using System.Collections.Generic;

namespace Prime31.StateKit
{
	public abstract class SKState<T>
	{
		protected SKStateMachine<T> _machine;
		protected T _context;

		/// <summary>Called by addState: sets the machine and context, then runs onInitialized.</summary>
		internal void setMachineAndContext(SKStateMachine<T> machine, T context)
		{
			_machine = machine;
			_context = context;
			onInitialized();
		}

		public virtual void onInitialized()
		{
		}

		public virtual void begin()
		{
		}

		public virtual void reason()
		{
		}

		public virtual void update(float deltaTime)
		{
		}

		public virtual void end()
		{
		}
	}

	public sealed class SKStateMachine<T>
	{
		T _context;
		SKState<T> _currentState;
		readonly Dictionary<Type, SKState<T>> _states = new Dictionary<Type, SKState<T>>();

		public event Action onStateChanged;

		public SKState<T> currentState { get { return _currentState; } }

		/// <summary>Adds initialState and begins it.</summary>
		public SKStateMachine(T context, SKState<T> initialState)
		{
			_context = context;
			addState(initialState);
			_currentState = initialState;
			_currentState.begin();
		}

		public void addState(SKState<T> state)
		{
			state.setMachineAndContext(this, _context);
			_states[state.GetType()] = state;
		}

		/// <summary>Runs the current state's reason and update.</summary>
		public void update(float deltaTime)
		{
			_currentState.reason();
			_currentState.update(deltaTime);
		}

		/// <summary>
		/// Ends the current state and begins the added state of type R; nothing happens when R is already
		/// current. onStateChanged is raised after begin.
		/// </summary>
		public R changeState<R>() where R : SKState<T>
		{
			Type newType = typeof(R);
			if (_currentState != null && _currentState.GetType() == newType)
			{
				return _currentState as R;
			}
			SKState<T> next;
			if (!_states.TryGetValue(newType, out next))
			{
				throw new InvalidOperationException("SKStateMachine: state " + newType.Name + " was not added");
			}
			if (_currentState != null)
			{
				_currentState.end();
			}
			_currentState = next;
			_currentState.begin();
			if (onStateChanged != null)
			{
				onStateChanged();
			}
			return _currentState as R;
		}
	}
}
