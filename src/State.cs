using System.Collections.Generic;

/// <summary>
/// A state of a StateMachine. Inputs lead to other states through the table that
/// SetStateChangeByInput fills; an input missing from the table is ignored.
/// </summary>
public class State
{
	public int ID;

	protected StateMachine _machine;
	protected Dictionary<int, State> _changeByInput = new Dictionary<int, State>();

	public State( StateMachine machine, int ID )
	{
		_machine = machine;
		this.ID = ID;
	}

	public void SetStateChangeByInput( int input, State next )
	{
		_changeByInput[input] = next;
	}

	public State GetStateByInput( int input )
	{
		State next = null;
		_changeByInput.TryGetValue( input, out next );
		return next;
	}

	public virtual void OnEnterState()
	{
	}

	public virtual void OnLeaveState()
	{
	}

	public virtual void Update()
	{
	}
}
