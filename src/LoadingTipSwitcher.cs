/*
 * Cycles loading-screen tips at a fixed real-time interval and writes the chosen string to every
 * child SpriteText. Awake builds the tip list from consecutively numbered string-table ids. Select
 * then picks the next tip, either in order or at random from a pool that shrinks until it is
 * refilled. Update calls Select whenever _durationPerOnce has passed since the last switch.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingTipSwitcher : MonoBehaviour 
{	
	/// @var			_durationPerOnce
	/// 다른 팁으로 넘어가기 전의 시간.
	public float	_durationPerOnce;
	
	/// @var			_randomSelect
	/// TIP을 랜덤으로 뿌릴 건지. FALSE일 경우 인덱스 순차대로 진행됨.
	public bool		_randomSelect;
	

	protected StringTable.StringId[] _strings;
	protected uint	_curIndex = 0;
	protected float	_lastSwitchTime;
	
	/// <summary>
	/// Id of the tip currently shown; Refresh reads it.
	/// </summary>
	protected StringTable.StringId stringId;
	//인덱스를 보관하는 배열, 값은 TIP의 StringID.
	protected List<StringTable.StringId> _randomIndices = new List<StringTable.StringId>();
	
	void	Start()
	{
		Select();
	}
	
	void	Awake()
	{		
		// 관리하지 않더라도 스트링테이블에 넣을 수는 있도록 한다.
		List<StringTable.StringId> stringIds = new List<StringTable.StringId>();
		// Scans Loading_GameTip001, 002 and so on, and stops at the first number with no enum
		// value, so a gap ends the list.
		int i = 1;
		while (true)
		{
			string token = string.Format("Loading_GameTip{0}", i.ToString("000"));
			if (false == System.Enum.IsDefined(typeof(StringTable.StringId), token)) break;
			
			stringIds.Add((StringTable.StringId)System.Enum.Parse(typeof(StringTable.StringId), token));		
			
			++i;
		}
		
		_strings = stringIds.ToArray();
	}
	
	public void	Refresh()
	{
		string tip = StringTable.instance.GetItem(stringId);
		
		// Passing true includes inactive children, so hidden texts also get the new tip.
		SpriteText[]	stList = GetComponentsInChildren<SpriteText>(true);
		foreach (SpriteText st in stList)
		{
			st.Text = tip;
		}
	}

	protected void ResetRandomIndex()
	{
		_randomIndices.Clear();
		
		foreach(StringTable.StringId id in _strings)
			_randomIndices.Add(id);
	}
	
	protected	void Select()
	{
		if (_randomSelect)
		{
			// An empty pool is refilled with all tips, so each tip is shown once before any tip
			// repeats.
			if (_randomIndices.Count == 0) 
			{
				ResetRandomIndex();
				Debug.Log("ResetRandomIndex");
			}
			
			int randIndex = UnityEngine.Random.Range(0, _randomIndices.Count - 1);
			
			if (_randomIndices is List<StringTable.StringId> == false ||  _randomIndices.Count == 0 )
			{
				Debug.Log("Wrong Random Indices");
			}
			
			if (randIndex < _randomIndices.Count)
			{	
				stringId = _randomIndices[randIndex];
				Refresh();
				// The tip is removed after it is displayed, so it cannot return until the pool is
				// refilled.
				_randomIndices.RemoveAt(randIndex);
			}	
			else
			{			
				Debug.Log("OutOfRange : " + randIndex + "( " + _randomIndices.Count + ")");
			}
		}
		else
		{			
			// The index is advanced before it is read and wraps to 0 after the last tip; with 5
			// tips it runs 1, 2, 3, 4, 0.
			_curIndex = (_curIndex +1) % (uint)_strings.Length;
			if (0 <= _curIndex && _curIndex < _strings.Length)
			{
				stringId = this._strings[_curIndex];
				Refresh();
			}
 		}
		
		// Real time is used so the interval keeps running while Time.timeScale is 0.
		_lastSwitchTime = Time.realtimeSinceStartup;
	}
	
	void Update()
	{
		if (Time.realtimeSinceStartup - _lastSwitchTime >= _durationPerOnce)
		{
			Select();
		}
	}
}
