// Stand-in for the maker's TimeScaleManager: slow motion and pause through Time.timeScale.
using UnityEngine;

public class TimeScaleManager : MonoBehaviour
{
	public static TimeScaleManager instance;

	float _scale = 1f;
	float _restoreAt = -1f;
	bool _paused;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	/// <summary>Sets the scale until something restores it.</summary>
	public void SetTimeScale(float scale)
	{
		_restoreAt = -1f;
		Apply(scale);
	}

	/// <summary>Sets the scale for duration seconds of game time, then back to 1.</summary>
	public void SetTimeScale(float scale, float duration)
	{
		Apply(scale);
		_restoreAt = Time.time + duration;
	}

	/// <summary>Back to normal speed now.</summary>
	public void Restore()
	{
		Restore(0f);
	}

	/// <summary>Back to normal speed after delay seconds of game time (at once for 0).</summary>
	public void Restore(float delay)
	{
		if (delay > 0f)
		{
			_restoreAt = Time.time + delay;
			return;
		}
		_restoreAt = -1f;
		Apply(1f);
	}

	/// <summary>Stops game time, or lets it run again at the scale it had.</summary>
	public void Pause(bool bPause)
	{
		_paused = bPause;
		Time.timeScale = bPause ? 0f : _scale;
	}

	void Apply(float scale)
	{
		_scale = scale;
		if (!_paused)
			Time.timeScale = scale;
	}

	void Update()
	{
		if (_restoreAt >= 0f && Time.time >= _restoreAt)
			Restore(0f);
	}
}
