/*
 * Spins a target transform about its Y axis from horizontal pointer drags. Two taps less than one
 * second apart undo the net rotation.
 */
using UnityEngine;

public class UICharacterRotateBtn : UIButton {
	protected float _deltaAngle;
	protected float _tappedTime;	// 탭한 시간(더블탭)
	
	public float _RotateSpeed	= 1f;				// 회전속도
	
	protected Transform targetTransform;			// 회전시킬 캐릭터 타켓

	protected override void OnEnable()
	{
		base.OnEnable();
		// Only the counter is zeroed; the target keeps whatever rotation it had.
		_deltaAngle = 0.0f;
	}
	
	public void setRotateTarget(Transform _transform)
	{
		targetTransform = _transform;
		
		Debug.Log("sdfsdf");
	}
	
	public override void OnInput(POINTER_INFO ptr)
	{		
		switch (ptr.evt)
		{
		// Each RELEASE_OFF event turns the target by the pointer's x delta scaled by _RotateSpeed.
		case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:			
			Debug.Log(ptr.evt);
			Rotate(ptr.inputDelta.x);
			break;
		
		case POINTER_INFO.INPUT_EVENT.TAP:	
			if (Time.time - _tappedTime < 1f)	// 더블탭
				ResetRotate();
	
			_tappedTime = Time.time;
			break;
		default:
			break;
		}
	}

	
	private void Rotate(float delta) {
		if (targetTransform != null)
		{
			float rotateAmount = delta * _RotateSpeed;
		
			targetTransform.Rotate(0.0f, -rotateAmount, 0.0f);
		
			// Tracks net rotation for ResetRotate. Drags of 10 and 5 at speed 1 rotate the target
			// by -15 degrees in total, and a reset rotates it back by +15.
			_deltaAngle	+= rotateAmount;
		}
	}
	
	private void ResetRotate() {
		if (targetTransform != null)
		{		
			targetTransform.Rotate(0.0f, _deltaAngle, 0.0f);
			_deltaAngle = 0.0f;
		}
	}

}
