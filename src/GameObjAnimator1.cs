using UnityEngine;

/// <summary>
/// Plays one of a list of named scale animations on its object. SetCurAnimator scales the object
/// from _from to _to over _duration; at the end the optional _messageOnEnd goes to the GUI event
/// handler (the tutorial effects send "OnTutorialAnimEnd" so the next one starts). It runs on real time, as the
/// in-match tutorials play while the game is paused.
/// </summary>
public class GameObjAnimator1 : MonoBehaviour
{
	[System.Serializable]
	public class ScaleAnimator
	{
		public string _name;
		public Vector3 _from = Vector3.zero;
		public Vector3 _to = Vector3.one;
		public float _duration;
		public string _messageOnEnd;
	}

	public ScaleAnimator[] _animators;

	protected ScaleAnimator _cur;
	protected float _beginTime;

	public void SetCurAnimator( int index )
	{
		if( null == _animators || index < 0 || index >= _animators.Length )
			return;

		_cur = _animators[index];
		_beginTime = Time.realtimeSinceStartup;
		transform.localScale = _cur._from;
	}

	public void SetCurAnimator( string name )
	{
		if( null == _animators )
			return;

		for( int i = 0; i < _animators.Length; ++i )
		{
			if( _animators[i]._name == name )
			{
				SetCurAnimator( i );
				return;
			}
		}
	}

	void Update()
	{
		if( null == _cur )
			return;

		float t = ( 0f < _cur._duration ) ? Mathf.Clamp01( (Time.realtimeSinceStartup - _beginTime) / _cur._duration ) : 1f;
		transform.localScale = Vector3.Lerp( _cur._from, _cur._to, t );
		if( t < 1f )
			return;

		string message = _cur._messageOnEnd;
		_cur = null;
		if( !string.IsNullOrEmpty( message ) && null != GUIEventHandler.instance )
			GUIEventHandler.instance.SendMessage( message, SendMessageOptions.DontRequireReceiver );
	}
}
