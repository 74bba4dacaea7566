/*
 * Counts a reward up on every child TextMesh and SpriteText, from _startValue to _startValue plus
 * the reward for _type. The text also shows any boost in brackets and the money name. Start reads
 * the reward with and without boost from the current game mode and sets the time window. Update
 * then waits out the delay and plays the scoring sound on the first frame after it. It updates the
 * texts each frame, and once the window has passed it stops the sound, has the GUI handler invoke
 * the named method and disables itself.
 */
using UnityEngine;


[AddComponentMenu("Custom GUI/Reward AnimText")]
public class UIRewardAnimText : MonoBehaviour
{
	public enum eAnimationType 
	{
		BY_VALUE,
		BY_TIME
	}
	
	public eRewardType 	_type;
	public eAnimationType _animType = eAnimationType.BY_VALUE;
	public float 		_animParam;
	public float		_maxDuration = 1.0f;
	public float 		_delayTime = 0.0f;
	public string 		methodToInvoke = null;
	
	protected SpriteText[] sprites = null;
	protected TextMesh[] meshes = null;
	
	protected float 	_beginTime = float.MaxValue;
	protected float 	_endTime = float.MaxValue;
	protected float 	_duration = 0.0f;
	protected bool 		_initialized = false;
	protected bool 		_started = false;
	
	protected int 		_startValue = 0;
	protected int 		_deltaValue = 0;
	protected int 		_boostValue = 0;
	
	void Awake()
	{
		if( null == gameObject ) return;
		
		meshes = gameObject.GetComponentsInChildren<TextMesh>();
		sprites = gameObject.GetComponentsInChildren<SpriteText>();
	}
	
	void Start()
	{
		if( _initialized ) return;

		_deltaValue = GameManager.instance.curGameMode.GetRewardValue(_type, true);
		// The boost is the difference between the boosted and unboosted reward: 150 with boost and
		// 100 without gives 50.
		_boostValue = _deltaValue - GameManager.instance.curGameMode.GetRewardValue(_type, false);
		
		// A zero reward shows 0 at once, plays no sound and gets a zero-length window.
		if( 0 == _deltaValue )
		{
			_duration = 0.0f;
			UpdateTexts(0);			
		}
		else
		{
			switch( _animType )
			{
			case	eAnimationType.BY_TIME:
				_duration = Mathf.Min(_animParam, _maxDuration);
				break;
				
			case	eAnimationType.BY_VALUE:
				// With BY_VALUE, _animParam is a value per second: a reward of 300 at 200 per
				// second lasts 1.5 seconds, capped by _maxDuration.
				_duration = Mathf.Min( Mathf.Abs(_deltaValue) / _animParam, _maxDuration);
				break;
			}
		}
		
		_beginTime = Time.time + _delayTime;
		_endTime = _beginTime + _duration;
		
		_initialized = true;
	}
	
	void Update()
	{
		if( Time.time < _beginTime ) return;
		
		if( !_started && Time.time > _beginTime ) OnStart();
		
		UpdateTexts();

		if( Time.time > _endTime ) OnFinish();
	}
	
	void UpdateTexts()
	{
		if( 0 == _deltaValue ) return;

		// This is the fraction of the window elapsed, clamped to 0–1. Halfway through a 200
		// reward, it adds 100.
		float percent = Mathf.Clamp01((Time.time - _beginTime) / (_endTime - _beginTime));
		
		// The cast truncates toward zero.
		int currValue = _startValue + (int)(_deltaValue * percent);
		
		UpdateTexts(currValue);
	}
	
	void UpdateTexts(int curValue)
	{
		string s = GetValueString(curValue);
		
		foreach( TextMesh mesh in meshes )
		{
			mesh.text = s;
		}
		
		foreach( SpriteText ms in sprites )
		{
			ms.Text = s;
		}
	}
	
	void OnStart()
	{
		if( 0 != _deltaValue ) SoundManager.instance.PlaySound(SoundManager.SCORING_SOUND_NAME);
		_started = true;
	}
	
	void OnFinish()
	{
		SoundManager.instance.StopSound(SoundManager.SCORING_SOUND_NAME);
		InvokeScriptMethod();
		enabled = false;
	}
	
	string GetValueString(int current)
	{
		string strFormat = StringTable.instance.GetItem(StringTable.StringId.Common_GameMoneyName);
		
		if (_boostValue > 0)
		{
			return string.Format("{0}(+{1}) {2}", current, _boostValue, strFormat);
		}
		else
		{
			return string.Format("{0} {1}", current, strFormat);
		}
	}
	
	protected void	InvokeScriptMethod()
	{
		if( null == GUIEventHandler.instance ||
			null == methodToInvoke || 0 == methodToInvoke.Length ) return;
		
		// The method is invoked on the GUI handler, not on this object.
		GUIEventHandler.instance.Invoke(methodToInvoke, 0.0f);
	}
}
