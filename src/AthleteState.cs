using UnityEngine;

/// <summary>
/// Athlete state.
/// </summary>
public class AthleteState : State
{	
	/// <summary>
	/// Base state for an athlete. By default it never finishes, refuses every cancel, accepts every
	/// reservation, and has no event time (float.MaxValue).
	/// </summary>
	protected Athlete _athlete;
	
	public AthleteState( Athlete athlete, int ID) : base( athlete.stateMachine, ID)
	{
		_athlete = athlete;
	}	
	
	public virtual bool IsFinished()
	{
		return false;
	}
	
	public virtual bool CanCancel( int cancelActionID )
	{
		return false;
	}
	
	public virtual bool CanReserve( int actionID )
	{
		return true;
	}
	
	// 동작 종료까지 남은 시간. 특정 동작 내부의 특정 시간을 위한 것은 아님. 예를 들어 공격이라면 전체 애니메이션 재생이 끝나는 시간까지의 남은 시간.
	public virtual float GetLeftTime()
	{
		return 0f;
	}
	
	// EventTime 중요한 시간 
	// 공격이라면 타격 시간, 방어라면 방어하는 시점 
	// 다음 액션을 수행해도 되는 시간?
	// 어느 시점에 상대가 액션을 수행해도 되는지, 언제 까지 자신의 액션을 수행안된다는 체크를 하는 메소드임.
	// 맞아도 되는 시간.
	public virtual float GetEventTime()
	{
		return float.MaxValue;
	}
	
	// 퍼져있는 시작 시간을 보정함.
	public virtual void AdjustStateTime( float elapsed )	
	{
	}
	
	public virtual void OnPaused( float duration )
	{
	}
}
