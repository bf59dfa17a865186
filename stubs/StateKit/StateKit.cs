// Stand-in for Prime31 StateKit: a small state machine over a context object. States are
// registered by their type; the current one is updated each time the owner updates the machine.
using System;
using System.Collections.Generic;

namespace Prime31
{
    /// <summary>The root namespace the code imports; nothing of it is used.</summary>
    static class StateKitNamespace { }
}

namespace Prime31.StateKit
{
    public abstract class SKState<T>
    {
        protected SKStateMachine<T> _machine;
        protected T _context;

        internal void SetMachineAndContext(SKStateMachine<T> machine, T context)
        {
            _machine = machine;
            _context = context;
        }

        public virtual void begin() { }
        public virtual void reason() { }
        public abstract void update(float deltaTime);
        public virtual void end() { }
    }

    public sealed class SKStateMachine<T>
    {
        readonly T context;
        readonly Dictionary<Type, SKState<T>> states = new Dictionary<Type, SKState<T>>();

        public SKState<T> currentState { get; private set; }
        public SKState<T> previousState { get; private set; }
        public float elapsedTimeInState { get; private set; }
        public event Action onStateChanged;

        /// <summary>The initial state is registered, made current and begun.</summary>
        public SKStateMachine(T context, SKState<T> initialState)
        {
            this.context = context;
            addState(initialState);
            currentState = initialState;
            currentState.begin();
        }

        public void addState(SKState<T> state)
        {
            state.SetMachineAndContext(this, context);
            states[state.GetType()] = state;
        }

        public void update(float deltaTime)
        {
            elapsedTimeInState += deltaTime;
            currentState.reason();
            currentState.update(deltaTime);
        }

        /// <summary>
        /// The registered state of type R becomes current: the current one ends and R begins. Asking
        /// for the current state's own type returns it as it is.
        /// </summary>
        public R changeState<R>() where R : SKState<T>
        {
            if (currentState is R current && current.GetType() == typeof(R)) return current;
            if (!states.TryGetValue(typeof(R), out var next))
                throw new InvalidOperationException(typeof(R).Name + " was not added to the state machine of " + context);
            currentState.end();
            previousState = currentState;
            currentState = next;
            elapsedTimeInState = 0f;
            currentState.begin();
            onStateChanged?.Invoke();
            return (R)next;
        }
    }
}
