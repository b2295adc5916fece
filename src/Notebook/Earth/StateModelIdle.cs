/*
 * Empty state that holds the FSM in the model view once StateModelShow is done.
 */
namespace Notebook.Earth
{
	public class StateModelIdle : DordeZo.FSM.StateBase
	{
		public StateModelIdle()
		{
		}

		public override void Enter()
		{
		}

		public override void Exit()
		{

		}

		public override void Run()
		{

		}
	}
}
