/*
 * Keeps one instance of a prefab at a named child transform plus a world-space offset while the
 * athlete is groggy, and hides it otherwise.
 */
using UnityEngine;

public class GroggyEffect : MonoBehaviour
{
	public GameObject _prefab;
	public string _targetName;
	public Vector3 _offset;
	
	protected Athlete _athlete;
	protected GameObject _effect;
	protected Transform _TM;
	protected Transform _targetTM;
	
	public Transform targetTM
	{
		get { return _targetTM; }
	}
	
	public Vector3 offset
	{
		get { return _offset; }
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
	
	void Awake()
	{
		_targetTM = FindTarget(_targetName);
		
		_athlete = GetComponent<Athlete>();
		
		if( null == _effect && null != _prefab )
		{
			_effect = CommonAction.CreateGameObject(_prefab);
		}
		
		if( null != _effect )
		{
			_effect.transform.localPosition = Vector3.zero;
			// Parented to this object so it moves and is destroyed with it; Update sets its
			// position every frame anyway.
			_effect.transform.parent = transform;
			
			_TM = _effect.transform;
		}
	}
	
	void Update()
	{
		if( null != _athlete && !_athlete.groggy )
		{
			// Show(false) also disables this component, so Update stops until something calls
			// Show(true); with no Athlete present, the effect always follows.
			Show(false);
			return ;
		}
		
		if( null == _TM || null == targetTM )
		{
			return;
		}
		
		_TM.position = targetTM.position + offset;
	}
	
	public void Show(bool show)
	{
		enabled = show;
		if( null == _effect )
		{
			return;
		}
		
		_effect.SetActiveRecursively(show);
	}
}
