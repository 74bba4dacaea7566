/*
 * Shows the saved condition, scaled from 0–100 to 0–1, on a child progress bar, either at once or
 * animated over _duration; an animated refresh records its end time so OnDisable stops its sound
 * if cut short.
 */
using UnityEngine;

[AddComponentMenu("Updater/Player Condition")]
public class PlayerConditionUpdater : MonoBehaviour
{
	public float _duration;
	public int _soundChannel;
	protected float _endTime;
	protected UIProgressBar _conditionBar;
	
	public int _soundIndex = -1;
	
	public UIProgressBar conditionBar
	{
		get { return _conditionBar; }
	}

	void Start()
	{
		if ( null == gameObject ) return;
		_conditionBar = gameObject.GetComponentInChildren<UIProgressBar>();
		Refresh(false);
	}
	
	void OnEnable()
	{
		// On the first enable this runs before Start, so the bar is still null and nothing
		// happens.
		Refresh();
	}
	
	void OnDisable()
	{
		if ( Time.time >= _endTime || _soundIndex == -1 ) return;
		SoundManager.instance.StopSound(_soundChannel);
	}
	
	public virtual float GetValue()
	{
		return SaveData.GetCondition() / 100.0f;
	}

	public void Refresh()
	{
		Refresh(false);
	}

	public void Refresh( bool animate )
	{
		if ( null == _conditionBar ) return;

		if ( animate )
		{
			float localValue = conditionBar.Value;
			// Passes the change rather than the target: a bar at 0.4 with condition 70 gives 0.3.
			float cloudValue = GetValue() - localValue;
			Scheduler.instance.AddPeriodOperation( new SetProgressBarValue( conditionBar, localValue, cloudValue, _soundChannel, _soundIndex ), 0, _duration );
			_endTime = Time.time + _duration;
		}
		else
		{
			_conditionBar.Value = GetValue();
		}
		
	}
}
