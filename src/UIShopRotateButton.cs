/*
 * A button that turns the player about the vertical axis by horizontal drag distance times
 * _RotateSpeed. It sums the turn so that two taps less than a second apart undo it; e.g. drags of
 * 30 and -10 at speed 1 are undone by a -20 turn.
 */
using UnityEngine;

public class UIShopRotateButton : UIButton
{
	public float _RotateSpeed = 1.0f;
	protected float _deltaAngle = 0.0f;
	protected float _tappedTime = 0.0f;
	
	protected override void OnEnable()
	{
		base.OnEnable();
	
		_deltaAngle = 0.0f;
	}
		
	public override void OnInput( POINTER_INFO ptr )
	{
		switch( ptr.evt )
		{
		case POINTER_INFO.INPUT_EVENT.DRAG	: Rotate( ptr.inputDelta.x ); break;
		case POINTER_INFO.INPUT_EVENT.TAP	:
			if( Time.time - _tappedTime < 1.0f )
				ResetRotate();

			_tappedTime = Time.time;
			break;
		}
	}
	
	private void Rotate( float delta )
	{
		float angle = delta * _RotateSpeed;
		GameManager.instance.player.TM.Rotate( 0.0f, angle, 0.0f );
		_deltaAngle += angle;
	}
	
	private void ResetRotate()
	{
		GameManager.instance.player.TM.Rotate( 0.0f, -_deltaAngle, 0.0f );
		_deltaAngle = 0.0f;
	}
}
