/*
 * Runs the player's knock-down. For ten seconds a count ticks once per second, and each finished
 * touch raises a recovery value by an amount derived from HP and the MENTAL upgrade. The value
 * decays when touches stop. Reaching _success stands the player up, while a timeout leads to
 * GAME_OVER. While active, an effect camera renders in step with the main camera, which drops the
 * _culling bits. OnLeaveState undoes this and applies down damage from the HP saved on entry.
 */
using System;
using UnityEngine;

public class KnockOutState : GameState
{
	protected int _count = 1;
	protected float _increase = 0.1f;
	protected float _success = 1f;

	protected float _enterTime;
	protected float _leaveTime;
	protected float _lastUpdatedTime;

	protected GameObject _countEffect;
	protected int _culling = 1;
	protected float _current;
	protected float _lastInputTime;
	protected Camera _camera;
	protected Vector3 _backupPos;

	protected float _offsetZ = 100f;

	protected GameObject _percentEffect;
	protected SpriteTextHelper _textPercent;
	protected float _hp;

	public KnockOutState( int ID ) : base(ID)
	{}
	
	/// <summary>
	/// Zeroing _lastUpdatedTime lets the first UpdateDownCount on entry fire at once and show 1.
	/// </summary>
	protected void Reset()
	{
		_lastUpdatedTime = 0;
		_count = 1;
		_current = 0f;
	}
	
	public override void OnEnterState()
	{
		base.OnEnterState();
		Reset();
		
		InputManager.instance.inputEnabled = true;
		
		_enterTime = Time.time;
		_leaveTime = _enterTime + 10f;

		UpdateDownCount();
		
		// HP on entry is kept for ProcCountDown each frame and for ProcDownDamage on leave.
		_hp = GameManager.instance.player.curHP;
		
		Athlete player = GameManager.instance.player;
		AnimationCurve curve = Constants.instance._DownSystem._IncreaseCurve;
		int mental = player.upgrades.GetValue(StatUpgradeInfo.Type.MENTAL);
		
		_increase = GameEventHandler.CalcRecoveryIncrease(curve, player.curHP, player.maxHP, mental);
		
		CreateRecoveryPercentEffect();
		UpdatePercent();
		
		GameManager.instance.enemy.PlayAnim("Waiting");
		
		// special fx.
		GameObject go = Constants.instance._effectCamera;
		if( go )
		{
			Camera cam = (Camera)go.GetComponent(typeof(Camera));
			if( cam )
			{
				// Clears the _culling bits from the main camera's mask. OnLeaveState sets them
				// again.
				Camera.mainCamera.cullingMask &= ~_culling;
				cam.enabled = true;
				_camera = cam;
				UpdateCameraBuffer();
			}
		}
		
		UIPanelManager.instance.BringIn( GUIEventHandler.instance._InGameDown.mainPanel );

		// effect.
		Transform uiLeft = GUIEventHandler.instance._InGameDown.mainPanel.transform;
		Transform fightingUI = GUIEventHandler.instance._InGameVS.mainPanel.transform;
		
		_backupPos = uiLeft.position;
		uiLeft.position = fightingUI.position;
		
		GUIEventHandler.instance._InGameDown.stunOverlay1.localPosition = new Vector3( 0, 1, 0);
		GUIEventHandler.instance._InGameDown.stunOverlay2.localPosition = new Vector3( 0, 1, 0);

		GameManager.instance.player.RageEffectStop();
		GameManager.instance.enemy.RageEffectStop();
	}
	
	public override void OnLeaveState()
	{
		Camera.mainCamera.cullingMask |= _culling;
		GameManager.instance.curGameMode.ShowHideUI();
		
		Transform uiLeft = GUIEventHandler.instance._InGameDown.mainPanel.transform;

		// The down panel is moved back to the place stored in OnEnterState.
		uiLeft.position = _backupPos;

		GameManager.instance.enemy.Relax();
		
		// camera.
		if(_camera)
			_camera.enabled = false;
		
		if( _percentEffect )
		{
			CommonAction.SafeDestroy( _percentEffect );
			_textPercent = null;
		}

		Athlete player = GameManager.instance.player;
		player.ProcDownDamage( _hp );
		
		CommonAction.SafeDestroy( _countEffect );
		_countEffect = null;
	}

	protected void CreateCountEffect()
	{
		GameObject resEffect = Constants.instance._EffectInGame._CountDown;

		if( null == resEffect ) return;

		// A new count object is created each second under the GUI camera and pushed _offsetZ along
		// z. Every SpriteText child shows the current count.
		_countEffect = CommonAction.CreateGameObjectAndAttach(resEffect, Constants.instance.guiCamera);
		if(null == _countEffect) return;

		UnityEngine.Vector3 pos = _countEffect.transform.localPosition;
		pos.z += _offsetZ;
		
		_countEffect.transform.localPosition = pos;

		string text = (_count).ToString();
		foreach( SpriteText gt in _countEffect.GetComponentsInChildren<SpriteText>() )
		{
			gt.Text = text;
		}
	}

	protected void CreateRecoveryPercentEffect()
	{
		if( null == _percentEffect )
		{
			GameObject go = Constants.instance._EffectInGame._RecoveryPercent;
			if(go)
			{
				_percentEffect = CommonAction.CreateGameObjectAndAttach(go, Constants.instance.guiCamera);
				
				Vector3 pos = _percentEffect.transform.localPosition;
				pos.z += _offsetZ;
				
				_percentEffect.transform.localPosition = pos;
			}
		}
		
		if( null != _percentEffect )
		{
			_textPercent = _percentEffect.GetComponentInChildren<SpriteTextHelper>();
		}	
	}

	/// <summary>
	/// The timeout is checked first, so no input counts after ten seconds. On a successful frame,
	/// the render offset is skipped.
	/// </summary>
	public override void Update ()
	{
		if( Time.time >= _leaveTime)
		{
			// game result.
			GameManager.instance.StateInput(GameManager.GameStateID.GAME_OVER);
			GameManager.instance.OnKnockOut( GameManager.instance.player );
			return;
		}
		
		UpdateCameraBuffer();
		UpdateDownCount();
		UpdateInput();
		UpdateDecrease();
		UpdatePercent();
		
		// count down.
		GameManager.instance.ProcCountDown( GameManager.instance.player, Time.time - _enterTime, _hp);
		
		// success.
		if( _current >= _success )
		{
			GameManager.instance.DoStandUp();
			GameManager.instance.player.RageEffectResume();
			GameManager.instance.enemy.RageEffectResume();
			return;
		}
		
		UpdateRenderOffset();
	}

	protected void UpdateDownCount()
	{
		// Fires at most once per second. The sound index is the count minus one, and the count
		// stops at 10. Example: the first tick shows 1 and plays index 0, then the count becomes
		// 2.
		if( Time.time - _lastUpdatedTime < 1f )
			return;
		
		CreateCountEffect();		
		SoundManager.instance.PlaySound("DownCount", _count -1);
		
		_lastUpdatedTime = Time.time;
		_count = Mathf.Clamp( _count + 1, 1, 10);
	}

	/// <summary>
	/// Copies the main camera's pose to the effect camera and renders it by hand every frame.
	/// </summary>
	protected void UpdateCameraBuffer()
	{
		_camera.transform.position = Camera.mainCamera.transform.position;		
		_camera.transform.rotation = Camera.mainCamera.transform.rotation;

		_camera.Render();
	}
	
	/// <summary>
	/// Only touches that ended this frame count, each adding _increase, and the total is capped at
	/// 1. Example: _increase 0.1 with two ended touches adds 0.2.
	/// </summary>
	protected void UpdateInput()
	{		
		int touches = 0;
		for( int i = 0; i < Input.touchCount ; i++) {
			if( (int)Input.GetTouch(i).phase == (int)TouchPhase.Ended )
				touches++;
		}

		if( touches == 0 )
		{
			return;
		}
		
		
		_current = Mathf.Min( 1f, _current + _increase *touches );
		_lastInputTime = Time.time;
		
	}
	
	/// <summary>
	/// The decay rate is the curve's value at the time since the last counted touch, scaled by
	/// frame time. The result never drops below 0.
	/// </summary>
	protected void UpdateDecrease()
	{
		float delta = Time.time - _lastInputTime;
		float evaluate = Constants.instance._DownSystem._DecreaseCurve.Evaluate(delta);

		_current = Mathf.Max( 0, _current - Time.deltaTime * evaluate);
	}
	
	protected void UpdateRenderOffset()
	{
		float offset = Constants.instance._DownSystem._RenderCurve.Evaluate(_current / _success);
		GUIEventHandler.instance._InGameDown.stunOverlay1.localPosition = new Vector3( offset, 1, 0);
		GUIEventHandler.instance._InGameDown.stunOverlay2.localPosition = new Vector3(-offset, 1, 0);
	}
	
	protected void UpdatePercent()
	{
		if( null == _textPercent )
			return;

		// The value is shown as a floored percentage, so 0.456 appears as 45.
		string text = Mathf.FloorToInt(_current * 100f).ToString();
		_textPercent.Refresh( text );
	}
}
