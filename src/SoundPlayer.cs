/*
 * When the inherited trigger fires, this plays or stops the named SoundManager sound, and does
 * nothing if no SoundManager exists.
 */
using UnityEngine;

[AddComponentMenu("Audio/Sound Player")]
public class SoundPlayer : SoundPlayerBase
{
	public string					_SoundName;
	
	protected override void PlaySound()
	{
		if( null == SoundManager.instance )
			return;
		
		switch( _Play )
		{
		case ePlayType.PLAY:	SoundManager.instance.PlaySound( _SoundName );	break;
		case ePlayType.STOP:	SoundManager.instance.StopSound( _SoundName );	break;
		}
	}
}
