/*
 * Pre-builds pools of bruise effect objects under a named child transform of the athlete and
 * reveals them one at a time. Each BruiseSet instantiates its prefabs once, and Ready refills the
 * pool that Pop draws from without repeats. BruiseEffect builds every set in Awake and indexes
 * them by lowercase name. Bruise then shows one more effect from the selected set until _MaxCount
 * are out or that set's pool is empty.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BruiseSet
{
	public string _name;
	public GameObject[] _prefabs;
	
	protected GameObject[] _effects;
	protected List<GameObject> _lefts = new List<GameObject>();
	
	public void Create(Transform parent)
	{
		int count = _prefabs.Length;
		_effects = new GameObject[count];
		
		for( int i = 0; i < count; ++i )
		{
			GameObject go = CommonAction.CreateGameObject(_prefabs[i]);
			// A root at local zero is treated as a wrapper: its first child is detached and kept,
			// and the wrapper is destroyed.
			if( Vector3.zero == go.transform.localPosition )
			{
				GameObject child = go.transform.GetChild(0).gameObject;
				child.transform.parent = null;
				CommonAction.SafeDestroy(go);
				go = child;
			}
			_effects[i] = go;
			
			// The kept object is reparented to the target with an identity local transform.
			Transform tm = _effects[i].transform;
			tm.parent = parent;
			tm.localPosition = Vector3.zero;
			tm.localEulerAngles = Vector3.zero;
			tm.localScale = Vector3.one;
		}
	}
	
	public void Hide()
	{
		foreach(GameObject effect in _effects)
		{
			CommonAction.Show(effect, false);
		}
	}
	
	public void Ready()
	{
		_lefts.Clear();
		_lefts.AddRange(_effects);
	}
	
	public GameObject Pop()
	{
		GameObject go = null;
		
		if( 0 == _lefts.Count )
		{
			return null;
		}
	
		int index = Random.Range(0, _lefts.Count - 1);
		go = _lefts[index];
		
		CommonAction.Show(go, true);
		// A removed entry can only be returned again after the next Ready.
		_lefts.RemoveAt(index);
			
		return go;
	}
}

public class BruiseEffect : MonoBehaviour
{
	public string _target;
	public BruiseSet[] _bruises;
	public int _MaxCount = 4;
	
	protected List<GameObject> _currents = new List<GameObject>();
	protected Athlete _athlete;
	protected Transform _targetTM;
	protected BruiseSet _selected;
	protected Dictionary<string, BruiseSet> _search = new Dictionary<string, BruiseSet>();
	
	void Start()
	{
	}
	
	void Awake()
	{
		_athlete = GetComponent<Athlete>();
		
		_targetTM = FindTarget(_target);
		
		foreach(BruiseSet bruise in _bruises)
		{
			bruise.Create(_targetTM);
			// Dictionary.Add throws on a duplicate key, so set names must differ even when case is
			// ignored.
			_search.Add(bruise._name.ToLower(), bruise);
		}
		
		Select(0);
		Reset();
	}
	
	Transform FindTarget(string name)
	{
		Transform[] tms = transform.GetComponentsInChildren<Transform>();
		foreach(Transform tm in tms)
		{
			if( tm.name == name )
			{
				return tm;
			}
		}
		
		return null;
	}
	
	public void Reset()
	{
		foreach(BruiseSet bruise in _bruises)
		{
			bruise.Hide();
		}
		
		if( null != _selected )
		{
			_selected.Ready();
		}
		_currents.Clear();
	}
	
	public void Bruise()
	{
		if( _currents.Count >= _MaxCount )
		{
			return;
		}
		
		GameObject go = _selected.Pop();
		if( null == go )
		{
			return ;
		}
		
		_currents.Add(go);
	}
	
	/// <summary>
	/// Selecting refills the chosen pool but leaves effects already shown, and the _currents count,
	/// untouched.
	/// </summary>
	public void Select(int index)
	{
		if( index < 0 || index >= _bruises.Length )
		{
			return;
		}
		
		_selected = _bruises[index];
		_selected.Ready();
	}
	
	public void Select(string name)
	{
		string lower = name.ToLower();
		if( !_search.ContainsKey(lower) )
		{
			return;
		}
		
		_selected = _search[lower];
		_selected.Ready();
	}
}
