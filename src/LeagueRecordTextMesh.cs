/*
 * Counts a league or match reward up on every child SpriteText, or shows a grade banner for the
 * rank types. Start picks the amount from a league manager or the current game mode, derives a
 * duration, and schedules the count after _delayTime. Update then interpolates from _startValue
 * toward _startValue plus the amount between the begin and end times. When the count begins a
 * sound may start. When it ends, the sound is stopped, a named method is invoked on
 * GUIEventHandler, and the component disables itself. Awake must run before Start so the child
 * texts are collected.
 */
using UnityEngine;

using Maldives.Security;

public class LeagueRecordTextMesh : MonoBehaviour
{	
	public enum	eRecordType
	{	
		TOTAL_EARNED_MONEY,
		OFFENSE_MONEY,
		OFFENSE_RANK,
		DEFENSE_MONEY,
		DEFENSE_RANK,
		BONUS_MONEY,
		BONUS_RANK,
		CAREER_PRIZE_MONEY,
		MISSION_MONEY,
		ONLINE_RANK_POINT
	}
	
	public enum	eAnimationType
	{
		BY_VALUE,
		BY_TIME
	}
	
	public eRecordType _type;
	public eAnimationType _animType;
	/// <summary>
	/// Seconds for BY_TIME, or value units per second for BY_VALUE; either way the result is capped
	/// by _maxDuration.
	/// </summary>
	public float _animParam;
	public float _delayTime;
	public float _maxDuration = 1.0f;
	public int	_soundChannel;
	/// <summary>
	/// -1 means no sound is played or stopped.
	/// </summary>
	public int	_soundIndex = -1;
	public bool	_soundLoop = true;
	/// <summary>
	/// Name of a GUIEventHandler method run when the count finishes; null or empty skips it.
	/// </summary>
	public string methodToInvoke;
	public string	_bringPanel = string.Empty;
		
	/// <summary>
	/// Both stay at MaxValue until Start runs, so Update returns early before initialization.
	/// </summary>
	protected float _beginTime = float.MaxValue;
	protected float _endTime = float.MaxValue;

	protected SpriteText[]	_texts;
	protected float		_duration;
 	protected bool	_initialized = false;
	protected bool	_started = false;
	
	/// <summary>
	/// Origin of the count, added to the interpolated amount; this class leaves it at its default.
	/// </summary>
	protected int	_startValue;
	protected ev_int _deltaValue;
	
	void Awake()
	{
		if (null == this.gameObject) return;
		
		_texts = (this.gameObject).GetComponentsInChildren<SpriteText>();
	}
	
	private void	Start()
	{
		string bannerString = string.Empty;
		
		if (!_initialized)
		{
			switch (_type)
			{
			case eRecordType.TOTAL_EARNED_MONEY:	
				// The event award mode reads the event league manager instead of the regular one.
				if( "EVENT_AWARD" == GameManager.instance.curGameMode.modeName) {
					_deltaValue = GameManager.eventLeagueManager.GetTotalEarnedMoney();
				}
				else {
					_deltaValue = GameManager.leagueManager.GetTotalEarnedMoney();
				}
				break;
			case eRecordType.CAREER_PRIZE_MONEY:
				if( "EVENT_AWARD" == GameManager.instance.curGameMode.modeName) {
					_deltaValue = GameManager.eventLeagueManager.CalcPrizeMoney ();
				}
				else {
					_deltaValue = GameManager.leagueManager.CalcPrizeMoney ();
				}
				break;
			case eRecordType.OFFENSE_MONEY:
				_deltaValue = GameManager.instance.curGameMode.GetRewardValue(eRewardType.OFFENSE, true);
				break;					
			// Rank types only build a banner from the grade and do not set an amount to count
			// here.
			case eRecordType.OFFENSE_RANK:
				bannerString = GameEventHandler.GetGradeString(GameManager.instance.curGameMode.GetRewardValue(eRewardType.OFFENSE, true));
				break;
			case eRecordType.DEFENSE_MONEY:
				_deltaValue = GameManager.instance.curGameMode.GetRewardValue(eRewardType.DEFENSE, true);
				break;				
			case eRecordType.DEFENSE_RANK:
				bannerString = GameEventHandler.GetGradeString(GameManager.instance.curGameMode.GetRewardValue(eRewardType.DEFENSE, true));
				break;
			case eRecordType.BONUS_MONEY:
				_deltaValue = GameManager.instance.curGameMode.GetRewardValue(eRewardType.BONUS, true);
				break;					
			case eRecordType.BONUS_RANK:
				bannerString = GameEventHandler.GetGradeString(GameManager.instance.curGameMode.GetRewardValue(eRewardType.BONUS, true));
				break;
			case eRecordType.MISSION_MONEY:
				_deltaValue = GameManager.instance.matchMission.reward;
				break;	
			}
			
			// A zero amount gets no duration, so OnFinish runs on the first frame after the delay.
			if (_deltaValue == 0) _duration = 0.0f;
			else 
			{
				switch (_animType)
				{
				case eAnimationType.BY_TIME:
					_duration = Mathf.Min(_animParam, _maxDuration);
					break;
				case eAnimationType.BY_VALUE:
					// Example: an amount of -500 with _animParam 1000 gives 0.5 s; an amount of
					// 5000 would give 5 s, which is capped to 1 s by the default _maxDuration.
					_duration = Mathf.Min(Mathf.Abs((int)_deltaValue) / _animParam, _maxDuration);
					break;
				}
			}
			
			// The count is scheduled from the current time, so _delayTime is measured from Start.
			_beginTime = Time.time + _delayTime;
			_endTime = _beginTime + _duration;
			
			_initialized = true;

			// Rank types show their banner at once; the other types show the start value until the
			// count begins.
			if (!string.IsNullOrEmpty(bannerString))
			{
				SetMeshText(bannerString);
			}
			else
			{
				SetMeshText(GetValueString(_startValue));
			}
		}
	}
	
	private void SetMeshText(string text)
	{
		foreach(SpriteText tm in _texts) {
			tm.Text = text;
		}
	}
	
	private void	UpdateMeshText()
	{
		if (_deltaValue == 0) return;
		
		// Example: halfway through a 0.5 s count of 500 from 0, fval is 0.5 and the text shows
		// 250.
		float fval = Mathf.Clamp01((Time.time - _beginTime) / (_endTime - _beginTime));
		// The cast truncates toward zero, so the final value is reached only when fval reaches 1.
		int v = _startValue + (int)((int)_deltaValue * fval);
		string s = GetValueString(v);
		SetMeshText(s);
	}
	
	private void	Update()
	{
		if (Time.time < _beginTime) return;
		
		// OnStart runs once, on the first frame strictly after _beginTime.
		if (!_started && Time.time > _beginTime)
		{
			OnStart();
		}
	
		UpdateMeshText();
		
		if (Time.time > _endTime)
		{
			OnFinish();
		}
	}
	
	void OnStart()
	{
		// 사운드 매니저를 통한 사운드.
		if (_soundIndex != -1 && _deltaValue != 0)
		{
			SoundManager.instance.PlaySound1(_soundChannel, _soundIndex, _soundLoop);
		}
		
		_started = true;
	}

	void OnFinish ()
	{
		// The channel is stopped whenever a sound index is set, even if OnStart skipped playing it
		// for a zero amount.
		if (_soundIndex != -1) SoundManager.instance.StopSound(_soundChannel);
		
		InvokeScriptMethod();
		
		// Disabling the component stops Update, so OnFinish runs only once.
		enabled = false;
	}
	
	string GetValueString(int v)
	{
		switch (_type)
		{
		// Earned totals get a points suffix, and the prize and reward amounts get a Gold suffix.
		case eRecordType.TOTAL_EARNED_MONEY:	return string.Format("{0} PTS", v);
		case eRecordType.CAREER_PRIZE_MONEY :	return string.Format("{0} Gold", v);
		case eRecordType.OFFENSE_MONEY:
		case eRecordType.DEFENSE_MONEY:
		case eRecordType.BONUS_MONEY:
		case eRecordType.MISSION_MONEY:
			return string.Format("{0} Gold", v);
		}
		
		// Rank types and ONLINE_RANK_POINT fall through to the bare number.
		return string.Format("{0}", v);
	}
	
	protected void InvokeScriptMethod()
	{
		if (null == GUIEventHandler.instance || methodToInvoke == null || methodToInvoke.Length == 0)
			return;
		
		// Schedules the named method on the GUIEventHandler object with no delay.
		GUIEventHandler.instance.Invoke(methodToInvoke, 0.0f);
	}	
}
