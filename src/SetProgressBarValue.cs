/// <summary>
/// Moves a progress bar linearly from the start value by the delta over the period. A sound index
/// of -1 means silent; otherwise the sound loops on its channel while the bar moves.
/// </summary>
public class SetProgressBarValue : Scheduler.IPeriodOperation
{
	public SetProgressBarValue(UIProgressBar progressBar, float start, float delta, int soundChannel, int soundIndex)
	{
		_progressBar = progressBar;
		_start = start;
		_delta = delta;
		_soundChannel = soundChannel;
		_soundIndex = soundIndex;
	}

	public override void Do()
	{
		if(!_soundStarted && 0 <= _soundIndex && null != SoundManager.instance)
			SoundManager.instance.PlaySound1(_soundChannel, _soundIndex, true);
		_soundStarted = true;

		if(null != _progressBar)
			_progressBar.Value = _start + _delta * _t;
	}

	/// <summary>
	/// Lands on the exact end value and stops the sound.
	/// </summary>
	public override void OnEnd()
	{
		if(null != _progressBar)
			_progressBar.Value = _start + _delta;

		if(0 <= _soundIndex && null != SoundManager.instance)
			SoundManager.instance.StopSound(_soundChannel);
	}

	protected UIProgressBar _progressBar;
	protected float _start;
	protected float _delta;
	protected int _soundChannel;
	protected int _soundIndex;
	protected bool _soundStarted = false;
}
