/*
 * Animates the attached UIProgressBar between two ratios. Refresh sets the endpoints, the timing
 * and a looping scoring sound, and Update then moves the bar each frame. OnEnable replays the fill
 * from 0 to GameManager's current ratio, but only after Start has set m_started, so an enable that
 * comes before Start does nothing. LevelUp fills from the bar's current value to 1 and returns how
 * long that takes.
 */
using UnityEngine;

[AddComponentMenu("Updater/Exp Bar")]
public class UIExpBarUpdater : MonoBehaviour {
	
	protected UIProgressBar _bar;
	
	public float _Speed = 10f;
	public float _MaxDuration = 2f;
	
	protected float _from;
	protected float _to;
	
	protected float _beginTime;
	protected float _duration;

	protected bool m_started;
	protected float _endTime;
	protected bool _animating;
	
	public float duration { get { return _duration; } }
	
	void Start()
	{
        if (m_started) return;
        m_started = true;
	}
	
	void Awake()
	{
		// The bar is cached here, but Refresh and Reset still null-check it because they can run
		// from OnEnable or from other code.
		_bar = GetComponent<UIProgressBar>();
	}
	
	void Update()
	{
		if( !_animating )	return;
		
		float curTime = Mathf.Clamp01((Time.time - _beginTime) / _duration);
		
		_bar.Value = Mathf.Lerp(_from, _to, curTime);
		
		if( Time.time >= _endTime )
		{
			SoundManager.instance.StopSound( SoundManager.SCORING_SOUND_NAME );
			_animating = false;
		}
	}
	
	void OnEnable()
	{
        if (!m_started) return;
		Refresh();
	}
	
	void Refresh()
	{
		Refresh(0, GameManager.instance.curExpRatio);
	}
	
	public void RefreshImmediately()
	{
		float ratio = GameManager.instance.curExpRatio;
		Refresh(ratio, ratio);
	}
	
	void Refresh(float from, float to)
	{
		_from = from;
		_to = to;
		// The duration is the distance divided by the speed, capped at _MaxDuration. Going from 0
		// to 0.8 at speed 10 gives 0.08 s. A zero distance gives 0, which snaps the bar and stops
		// the sound instead of animating.
		_duration = Mathf.Min(_MaxDuration, Mathf.Abs(_to - _from) / _Speed);
		
		_animating = _duration > 0 ? true : false;
		if( _animating )
		{
			_beginTime = Time.time;
			_endTime = _beginTime + _duration;
			
			SoundManager.instance.PlaySound( SoundManager.SCORING_SOUND_NAME, true );
		}
		else
		{
			SoundManager.instance.StopSound( SoundManager.SCORING_SOUND_NAME );
			
			if( null != _bar )
				_bar.Value = to;
		}
	}
	
	public void Reset()
	{
		if( null != _bar )
			_bar.Value = 0;
			
		_animating = false;
		SoundManager.instance.StopSound( SoundManager.SCORING_SOUND_NAME );
	}

	public float LevelUp()
	{
		Refresh(_bar.Value, 1f);
		return _duration;
	}
}
