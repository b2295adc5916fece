/*
 * Abstract state driven by StateDispatcher: Enter runs when the state is activated, Run runs on
 * each tick, and Exit runs when it is replaced.
 */
using UnityEngine;

namespace DordeZo.FSM
{
    public abstract class StateBase
    {
        public object StateObject { get; protected set; }

        //! Public member functions
        public abstract void Enter();
        public abstract void Exit();
        public abstract void Run();
    }
}
