/*
 * Fires PlaySound once at a chosen lifecycle or visibility event, optionally after a delay
 * measured in scaled game time. Subclasses supply the actual sound action.
 */
using UnityEngine;

public class SoundPlayerBase : MonoBehaviour
{
	public enum ePlayTiming
	{
		ON_AWAKE = 0,	// 켜지는 순간.
		ON_START,		// 시작할때.
		ON_ENABLE,		// Enable 신호.
		ON_DISABLE,		// Disable 신호.
		ON_VISIBLE,		// Rendering Visible 했을때.
		ON_INVISIBLE,	// Rendering Visible 이 아닐때.
	}
	public enum ePlayType
	{
		PLAY,
		STOP,
	}
	
	public ePlayTiming				_When = ePlayTiming.ON_AWAKE;
	public ePlayType				_Play = ePlayType.PLAY;
	public float					_DelayTime = 0.0f;
	
	protected bool					_done = false;
	
	protected bool					started = false;
	protected float					startTime = float.MaxValue;
	
	protected void Start()
	{
		started = true;
		
		if( _When != ePlayTiming.ON_START )
			return;
		
		Do();
	}
	
	protected void Awake()
	{
		if( _When != ePlayTiming.ON_AWAKE )
			return;
		
		Do();
	}
	
	protected void OnEnable()
	{
		// OnEnable runs before Start on first activation, so this flag keeps ON_ENABLE from firing
		// on that initial enable; only later re-enables count.
		if( ! started )
			return;
		if( _When != ePlayTiming.ON_ENABLE )
			return;
		
		Do();
	}
	
	protected void OnDisable()
	{
		if( ! started )
			return;
		if( _When != ePlayTiming.ON_DISABLE )
			return;
		
		Do();
	}
	
	protected void Update()
	{
		if( _done == true )
			return;
						
		if( Time.time < startTime )
			return;
		
		Do();
	}
	
	protected void OnBecameVisible()
	{
		if( _When != ePlayTiming.ON_VISIBLE )
			return;
		
		Do();
	}
	
	protected void OnBecameInvisible()
	{
		if( _When != ePlayTiming.ON_INVISIBLE )
			return;
		
		Do();
	}
	
	protected virtual void PlaySound()
	{
	}
	
	protected void Do()
	{
		// 딜레이
		if( _DelayTime > 0.0f && startTime == float.MaxValue )
		{
			startTime = Time.time + _DelayTime;
			_done = false;
			return;
		}
		
		_done = true;
		startTime = float.MaxValue;
		
		// 처리.
		
		PlaySound();
	}
}
