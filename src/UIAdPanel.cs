/*
 * Shows a popup that spawns a set of effect prefabs under the GUI camera, plays them one at a
 * time, and then reveals the Buy and Next buttons. Begin queues the spawned effects, stores a
 * callback target and method name, brings the panel in, hides the buttons and plays the first
 * effect. Each call to OnTutorialAnimEnd dequeues one effect, starts its animator and moves it to
 * the garbage list. Once the queue is empty, the button animators start instead. Clear destroys
 * both queued and played effects; OnNextBtn, End and OnDisable (after start) call it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIAdPanel : UIPanel
{
	public UIButton _BuyBtn;
	public UIButton _NextBtn;
	
	/// <summary>
	/// Prefabs found by the tag from GetEffectTag during Init; the two-argument Begin plays these.
	/// </summary>
	protected Object[] _prefabs;
	
	/// <summary>
	/// Callback target and method name that OnNextBtn runs through MonoBehaviour.Invoke with zero
	/// delay; Begin sets both.
	/// </summary>
	protected UnityEngine.MonoBehaviour 	scriptWithMethodToInvoke;
	protected string						methodToInvoke;
	
	/// <summary>
	/// _objects holds spawned effects not yet played, in prefab order; _garbages holds effects
	/// already started, so Clear can still destroy them.
	/// </summary>
	protected List<GameObject> _garbages 	= new List<GameObject>();
	protected Queue<GameObject> _objects 	= new Queue<GameObject>();
	
	protected GameObjAnimator1 _animBuyBtn;
	protected GameObjAnimator1 _animNextBtn;
	
	protected override void Init()
	{
		base.Init();
		
		InitPrefabs();
		
		InitButtons();
	}
	
	protected virtual string GetEffectTag() {
		return "ad";
	}
	
	protected virtual void InitPrefabs()
	{
		_prefabs = ResourceManager.instance.FindResourcesWithTag(GetEffectTag());
	}
	
	protected virtual void InitButtons()
	{
		if (null != _BuyBtn) {
			_animBuyBtn = _BuyBtn.GetComponent<GameObjAnimator1>();
		}
		
		if (null != _NextBtn) {
			_animNextBtn = _NextBtn.GetComponent<GameObjAnimator1>();
		}
	}
	
	/// <summary>
	/// Appends to the queue instead of replacing it, so calling Begin again before Clear keeps
	/// earlier effects queued.
	/// </summary>
	protected void CreateEffect(Object[] prefabs) {
		GameObject parent = Constants.instance.guiCamera;

		for (int idx = 0; idx < prefabs.Length; idx++) {
			_objects.Enqueue(CommonAction.CreateGameObjectAndAttach((GameObject)prefabs[idx], parent));
		}
	}

	protected void Clear()
	{
		if (null == _objects) {
			return;
		}
		
		foreach (GameObject o in _objects) {
			CommonAction.SafeDestroy(o);
		}
		
		foreach (GameObject o in _garbages) {
			CommonAction.SafeDestroy(o);
		}
		
		_garbages.Clear();
		_objects.Clear();
	}

	public virtual void OnNextBtn() {
		Clear();
		
		// Skips the callback when the target is null or the method name is null or empty; Clear
		// has already run either way.
		if (null != scriptWithMethodToInvoke && null != methodToInvoke && 0 < methodToInvoke.Length) {
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0f);
		}
	}

	public void Begin(UnityEngine.MonoBehaviour script, string method, Object[] prefabs) {
		CreateEffect(prefabs);
		
		scriptWithMethodToInvoke = script;
		methodToInvoke = method;
		
		// The buttons are hidden after the panel is brought in, and the first effect is started
		// last, once the queue is filled.
		BringIn();
		
		ResetButtons();
		
		OnTutorialAnimEnd();
	}
	
	public void Begin(UnityEngine.MonoBehaviour script, string method) {
		Begin(script, method, _prefabs);
	}
	
	void OnDisable() 
	{
		// Before the panel has started, nothing has been spawned, so there is nothing to clear.
		if (false == m_started) {
			return;
		}
		
		Clear();
	}
	
	public void End() {
		Clear();
		
		GUIEventHandler.instance.EndPopup();
	}
	
	protected virtual void BringIn()
	{
		UIPanelManager.instance.BringIn(this);
	}
	
	protected virtual void ResetButtons()
	{
		if (null != _BuyBtn) {
			// Zero scale hides the buttons until their animators are started in OnTutorialAnimEnd.
			_BuyBtn.transform.localScale = Vector3.zero;
		}
		
		if (null != _NextBtn) {
			_NextBtn.transform.localScale = Vector3.zero;
		}
	}
	
	public void OnTutorialAnimEnd()
	{
		// An empty queue means every effect has played, or none was given, so the buttons are
		// revealed. With two prefabs, the first call from Begin and one later call play both
		// effects, and the next call reveals the buttons.
		if (0 == _objects.Count) {
			if (null != _animNextBtn) {
				_animNextBtn.SetCurAnimator(0);
			}
			
			if (null != _animBuyBtn) {
				_animBuyBtn.SetCurAnimator(0);
			}
			
			return;
		}
		
		GameObject go = _objects.Dequeue();
		GameObjAnimator1 anim = go.GetComponent<GameObjAnimator1>();
		if (null != anim) {
			anim.SetCurAnimator(0);
		}
		
		_garbages.Add(go);
	}
}
