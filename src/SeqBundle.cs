using UnityEngine;

/// <summary>
/// A group of objects that a Sequence shows one after another. Each unit is active for its
/// duration, then the next one; the last unit, or one with no duration, stays until End.
/// </summary>
public class SeqBundle : MonoBehaviour
{
	[System.Serializable]
	public class SeqUnit
	{
		public GameObject _target;
		public float _duration;
	}

	public SeqUnit[] _units;
	public Sequence sequence;

	protected int _cur;
	protected float _unitBeginTime;
	protected bool _running;

	public void Init()
	{
		ShowUnit(-1);
		SelectStartSeqUnit();
	}

	public void SelectStartSeqUnit()
	{
		_cur = 0;
	}

	public void Begin()
	{
		_running = true;
		_unitBeginTime = Time.realtimeSinceStartup;
		ShowUnit(_cur);
	}

	public void End()
	{
		_running = false;
		ShowUnit(-1);
	}

	void Update()
	{
		if( !_running || null == _units )
			return;

		// Real time, as Sequence uses, so slow motion does not stretch the units.
		float now = Time.realtimeSinceStartup;
		while( _cur < _units.Length - 1 && 0f < _units[_cur]._duration && now - _unitBeginTime >= _units[_cur]._duration )
		{
			_unitBeginTime += _units[_cur]._duration;
			++_cur;
			ShowUnit(_cur);
		}
	}

	protected void ShowUnit( int index )
	{
		if( null == _units )
			return;

		for( int i = 0; i < _units.Length; ++i )
		{
			if( null != _units[i]._target )
				_units[i]._target.SetActiveRecursively( i == index );
		}
	}
}
