using System.Collections.Generic;

/// <summary>
/// Holds states by ID and runs the current one. CurState is set before the new state's
/// OnEnterState runs, so a state may change state again while it is entered.
/// </summary>
public class StateMachine
{
	public State CurState;

	protected Dictionary<int, State> _states = new Dictionary<int, State>();

	public State AddState( State state )
	{
		_states[state.ID] = state;
		return state;
	}

	public State GetState( int ID )
	{
		State state = null;
		_states.TryGetValue( ID, out state );
		return state;
	}

	public void ChangeState( State state )
	{
		if( null == state )
			return;

		if( null != CurState )
			CurState.OnLeaveState();

		CurState = state;
		state.OnEnterState();
	}

	/// <summary>
	/// Follows the current state's transition for this input; without one nothing changes.
	/// </summary>
	public void Input( int input )
	{
		if( null == CurState )
			return;

		ChangeState( CurState.GetStateByInput( input ) );
	}

	public void Update()
	{
		if( null != CurState )
			CurState.Update();
	}
}
