/*
 * Cycles the text of every child SpriteText through the _strings ids. It switches each time
 * _durationPerOnce seconds of real time have passed since the last switch, which Time.timeScale
 * does not affect. Sequential mode steps an index modulo the array length. Random mode draws from
 * a pool, so no id repeats until the pool is used up and refilled.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("EZ GUI/Controls/SpriteTextHelper Switcher")]
public class SpriteTextHelperSwitcher : MonoBehaviour
{
	
	public StringTable.StringId[] _strings;
	
	public float _durationPerOnce;
	
	public bool _randomSelect;
	
	protected uint _curIndex;

	protected List< StringTable.StringId > _randomIndices = new List< StringTable.StringId >();

	protected float _lastSwitchTime;
	
	protected StringTable.StringId stringId;

	// Use this for initialization
	void Start ()
	{
		Select ();	
	}
	
	public void Refresh()
	{
	
		string str = StringTable.instance.GetItem(stringId);
		
		SpriteText[] children = GetComponentsInChildren<SpriteText> (true);
		
		foreach (SpriteText child in children) {
			
			child.Text = str;
		}
	}
	
	protected void ResetRandomIndex()
	{
		_randomIndices.Clear ();
		
		foreach (StringTable.StringId idx in _strings) {
			
			_randomIndices.Add(idx);
		}
	}


	protected void Select ()
	{
		if (_randomSelect) {
			if (_randomIndices.Count == 0) {
				ResetRandomIndex();
			}

			int revIdx = UnityEngine.Random.Range(0,_randomIndices.Count-1);

			if(revIdx < _randomIndices.Count)
			{
				stringId = _randomIndices[revIdx];
				
				Refresh();
				
				_randomIndices.RemoveAt(revIdx);
			}
		}else{
			// The index advances before it is used, so with three ids the order shown is 1, 2, 0,
			// 1, starting from the second entry.
			_curIndex = (_curIndex + 1) % (uint)_strings.Length;
			
			if (0 <= _curIndex && _curIndex < _strings.Length) {
				stringId = _strings [_curIndex];
				Refresh ();
			}
			
		}
		
		_lastSwitchTime = Time.realtimeSinceStartup;
	}


	// Update is called once per frame
	void Update ()
	{
		if (Time.realtimeSinceStartup - _lastSwitchTime >= _durationPerOnce) {
			Select();
		}
	}
}
