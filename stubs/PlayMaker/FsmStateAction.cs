// Stand-in for PlayMaker's FsmStateAction: an action of a state; OnEnter runs when the state is entered, Finish marks it done
// (when every action of the state is done the FSM gets the event "FINISHED").
namespace HutongGames.PlayMaker
{
	public abstract class FsmStateAction
	{
		// The FSM running the action, set when its state is entered.
		public Fsm Fsm;
		public bool Finished;

		// Sets the action's fields to their defaults (the editor calls it when the action is added).
		public virtual void Reset()
		{
		}

		public virtual void OnEnter()
		{
		}

		public void Finish()
		{
			Finished = true;
		}
	}
}
