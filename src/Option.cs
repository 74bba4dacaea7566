using UnityEngine;

/// <summary>
/// The player's options, kept in the save so they survive a restart. Every option is on until the
/// player turns it off in UIPanelOptions.
/// </summary>
public class Option
{
	public static Option instance = new Option();

	/// <summary>
	/// Made when the game first asks for an option, at start: the saved sound option is applied then.
	/// </summary>
	protected Option()
	{
		ApplySoundOption();
	}

	public bool bgmON
	{
		get { return PlayerPrefsX.GetBool( "Option/Bgm", true ); }
		set
		{
			PlayerPrefsX.SetBool( "Option/Bgm", value );

			// Turning the BGM off stops it; turning it on starts the next clip of the current set.
			if( null == SoundManager.instance ) return;
			if( value ) SoundManager.instance.PlayNextBgm();
			else SoundManager.instance.StopBgm();
		}
	}

	public bool soundON
	{
		get { return PlayerPrefsX.GetBool( "Option/Sound", true ); }
		set
		{
			PlayerPrefsX.SetBool( "Option/Sound", value );
			ApplySoundOption();
		}
	}

	public bool vibrationON
	{
		get { return PlayerPrefsX.GetBool( "Option/Vibration", true ); }
		set { PlayerPrefsX.SetBool( "Option/Vibration", value ); }
	}

	public bool localPush
	{
		get { return PlayerPrefsX.GetBool( "Option/LocalPush", true ); }
		set { PlayerPrefsX.SetBool( "Option/LocalPush", value ); }
	}

	/// <summary>
	/// Sets the listener volume from the sound option; the BGM source ignores the listener volume.
	/// </summary>
	public void ApplySoundOption()
	{
		AudioListener.volume = soundON ? 1.0f : 0.0f;
	}
}
