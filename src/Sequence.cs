/*
 * Drives a timed run of every SeqBundle under this object, whether active or not. Start gathers
 * the bundles, wires each one back to this Sequence and begins them. Update then watches unscaled
 * real time. Once _duration seconds pass, the run either restarts or the whole object is
 * destroyed. A restart through ResetSequence ends the bundles, rewinds each to its start unit and
 * begins them again.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Sequence/Sequence Base")]
public class Sequence : MonoBehaviour {
	// for external referer
	public float _duration = 0.0f;
	public bool _loop = false;
	public bool _restoreGlobalValues= true;
	
	public bool _ClearBeforeBegin = false;	// StageXXX.prefab<Sequence> 초기화문제
	protected float					_beginTime = 0.0f;
	protected GameObject			_gameObj;
	protected ArrayList				_seqBundles = new ArrayList();
	
	// Use this for initialization
	protected virtual void Awake() {
		_gameObj = this.gameObject;
	}
	
	protected virtual void Start() {
		Init();
	}
	
	public virtual void Init() {
		foreach (SeqBundle bundle in _gameObj.GetComponentsInChildren( typeof(SeqBundle) , true) )
		{
			_seqBundles.Add(bundle);
			bundle.sequence = this;
			bundle.Init();
		}
		BeginSequence();
	}
	
	protected void BeginSequence() {
		foreach ( SeqBundle bundle in _seqBundles )
		{
			bundle.Begin();
		}
		
		_beginTime = Time.realtimeSinceStartup;
		//	as soon as an activation begin
		foreach ( SeqBundle bundle in _seqBundles )
		{
			bundle.Invoke("Update",0);
		}
	}
	
	protected void EndSequence() {
		foreach ( SeqBundle bundle in _seqBundles )
		{
			bundle.End();
		}
		if( _restoreGlobalValues ) {
			CommonAction.RestoreGlobalValues();
			
		}
	}
	public void ResetSequence() {
		EndSequence();
		foreach ( SeqBundle bundle in _seqBundles )
		{
			bundle.SelectStartSeqUnit();
		}
		BeginSequence();
	}
	
	public void OnDestroy() {
		EndSequence();
	}
	
	protected void Update () {
		
		// This uses real time, so Time.timeScale does not stretch the run. With the default
		// _duration of 0, the sequence ends on the first Update after it begins.
		if( Time.realtimeSinceStartup - _beginTime > _duration ) {
			if( _loop ) {
				ResetSequence();
			} else {
				CommonAction.SafeDestroy(_gameObj);
			}
		}
	}
}
