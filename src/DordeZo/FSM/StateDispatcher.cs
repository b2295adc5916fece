/*
 * Holds a single current state and switches it, calling Exit on the old state before Enter on the
 * new one.
 */
namespace DordeZo.FSM
{
    public class StateDispatcher
    {
        //! Properties
        public StateBase CurrentState { get; protected set; }

        //! public member functions
        public void ChangeState(StateBase state)
        {
            if (CurrentState != null)
            {
                CurrentState.Exit();
            }

            // Null is allowed and leaves no active state, in which case Run does nothing.
            CurrentState = state;

            if (CurrentState != null)
            {
                CurrentState.Enter();
            }
        }

        public void Run()
        {
            if (CurrentState != null)
            {
                CurrentState.Run();
            }
        }
    }
}
