/*
 * Base class for states that are MonoBehaviour components driven by a MonoStateMachine. The
 * machine calls setMachineAndContext, which stores the machine and context and then calls
 * onInitialized. begin adds the state to the machine's activedState collection and sets isActived,
 * and end removes it and clears the flag. Subclasses must implement update, and overrides of begin
 * or end need to call the base versions to keep activedState and isActived in step. An optional
 * Animator state hash can be stored per state.
 */
using System;
using UnityEngine;

namespace Lanbenex
{
    //using game state machine in MonoObject
    public abstract class MonoState<T> : MonoBehaviour
    {
        protected int _mecanimStateHash;
        protected MonoStateMachine<T> _machine;
        protected T _context;

        [HideInInspector]
        public MonoState<T> previousState;

        protected MonoState()
        {
        }

        /// <summary>
        /// The name is turned into its Animator hash and handed to the int constructor.
        /// </summary>
        protected MonoState(string mecanimStateName)
            : this(Animator.StringToHash(mecanimStateName))
        {
        }

        protected MonoState(int mecanimStateHash)
        {
            _mecanimStateHash = mecanimStateHash;
        }

        public bool isActived
        {
            get;
            protected set;
        }

        internal void setMachineAndContext(MonoStateMachine<T> machine, T context)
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
            // A state with no machine still tracks isActived.
            if (_machine != null)
            {
                _machine.activedState.Add(this);
            }
            isActived = true;
        }

        public virtual void reason()
        {
        }

        public abstract void update(float deltaTime);

        public virtual void end()
        {
            if (_machine != null)
            {
                // The Contains check means end does nothing to the collection when the state is
                // not in it, for example if end runs twice.
                if (_machine.activedState.Contains(this))
                {
                    _machine.activedState.Remove(this);
                }
            }
            isActived = false;
        }
    }
}
