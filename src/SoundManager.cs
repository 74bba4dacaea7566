/*
 * Central audio player reached through the static instance that Awake sets; Awake also indexes the
 * inspector's BGM and sound sets by name. Background music shuffles: PlayBgm selects a set, and
 * PlayNextBgm plays a random clip from it and records when that clip ends. Update starts another
 * clip once real time passes that mark. Effects go either through named SoundSet lookups or by
 * index into the _audioObjs sources and _soundArray clips. Application pause freezes the music and
 * zeroes the listener volume, and the resume event resets the pitch and reapplies the sound
 * options.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public static SoundManager instance;
	
	public AudioSource _bgmAudioObj;
	public AudioSource[] _audioObjs;
	
	public BgmSet[] _bgm;
	
	public AudioClip[] _soundArray;
	
		// sound group
	public SoundSet[] _soundSet;
	
	[System.NonSerialized] public static string SCORING_SOUND_NAME = "Scoring";
	[System.NonSerialized] public static string ROUND_END_SOUND_NAME = "RoundEnd";
	
	protected float			_bgmChangeTime;
	
	protected BgmSet currentBgm = null;
	
	protected bool _isBGMStopped = true;
	
	/// <summary>
	/// Both lookups use StringComparerIgnoreCase. Awake fills them with Dictionary.Add, so two sets
	/// that share a name throw ArgumentException there.
	/// </summary>
	protected Dictionary<string,SoundSet> _searchName
		= new Dictionary<string,SoundSet>(new StringComparerIgnoreCase());
	
	protected Dictionary<string,BgmSet> _searchBgm
		= new Dictionary<string,BgmSet>(new StringComparerIgnoreCase());
	
	void Awake()
	{
		instance = this;
		
		foreach( BgmSet bgmSet in _bgm )
			_searchBgm.Add( bgmSet.name, bgmSet );
		
		foreach( SoundSet soundSet in _soundSet )
			_searchName.Add( soundSet.name, soundSet );
	}
	
	void Start()
	{
		// Exempting the BGM source from AudioListener.volume keeps music audible when the listener
		// volume is zeroed, which is why pausing halts music through pitch instead.
		_bgmAudioObj.ignoreListenerVolume = true;
		
		// Initial Music
		PlayNextBgm();
		
		RalratiaADListener.sApplicationResume += OnBgmContinue;
	}
	
	void OnDisable(){
		RalratiaADListener.sApplicationResume -= OnBgmContinue;
	}
	
	void Update()
	{
		if( false == _isBGMStopped )
			if( Time.realtimeSinceStartup > _bgmChangeTime )
				PlayNextBgm();
	}
	
	public void StopBgm()
	{
		_bgmAudioObj.Stop();
		_isBGMStopped = true;
	}
	
	public void PlayBgm( string name )
	{
		BgmSet nextBgm = null;

		if( _searchBgm.TryGetValue( name, out nextBgm ) == false )
			return;
		
		// Asking for the set that is already selected returns early, so the playing track is not
		// cut off and re-rolled.
		if( nextBgm == currentBgm)
			return;
		
		currentBgm = nextBgm;
		PlayNextBgm();
	}
	
	public void PlayNextBgm()
	{
		if(false == Option.instance.bgmON)
			return;

		if( currentBgm == null || currentBgm.numSound == 0)
			return;
		
		// Integer Random.Range excludes its upper bound, so index runs from 0 to numSound-1.
		int index = Random.Range( 0, currentBgm.numSound );
		_bgmAudioObj.clip = currentBgm.sounds[index];
		_bgmAudioObj.Play();
		
		_isBGMStopped = false;
		// Example: a 90-second clip started at real time 10 sets the mark to 100. The first Update
		// after 100 picks the next random clip, which may be the same one.
		_bgmChangeTime = Time.realtimeSinceStartup + _bgmAudioObj.clip.length;
	}
	private void PauseBgm()
	{
		if( false == Option.instance.bgmON || null == _bgmAudioObj)
		{
			return;
		}
		// Pitch 0 freezes the music; ResumeBgm sets it back to 1.
		SetBgmPitch(0);
	}
	
	private void ResumeBgm()
	{	
		if( false == Option.instance.bgmON || null == _bgmAudioObj)
		{
			return;
		}
		SetBgmPitch(1);
	}
	
	////////////////////////////////////////////////////////////
	public void SetBgmVolume(float volume)
	{
		_bgmAudioObj.volume = volume;
	}

	public void SetBgmPitch(float pitch)
	{
		_bgmAudioObj.pitch = pitch;
	}
	////////////////////////////////////////////////////////////
	
	public void PlaySound(string srcName,float pitch, float volume = 1.0f)
	{
		if( false == Option.instance.soundON )
			return;
		
		SoundSet soundSet = FindSoundByName(srcName);
		if( soundSet == null )
			return;
		
		// Pitch and volume are written onto the set's shared AudioSource and stay there for later
		// plays; StopSound(string) puts the pitch back to 1.
		soundSet._Source.pitch = pitch;
		soundSet._Source.volume = volume;
		soundSet.Play();
	}
	
	public void PlaySound( int audioIndex , int soundIndex )
	{
		PlaySound1(audioIndex, soundIndex, false);
	}
	
	public void PlaySound1(int audioIndex , int soundIndex, bool bLoop)
	{
		
		if( false == Option.instance.soundON )
			return;
		
		// Indexes at or beyond either array's length are ignored.
		if(audioIndex < _audioObjs.Length && soundIndex < _soundArray.Length )
		{
			AudioSource audioObj = _audioObjs[audioIndex];
			audioObj.clip = _soundArray[soundIndex];
			audioObj.loop = bLoop;
			audioObj.Play();
		}
	}
	
	protected SoundSet FindSoundByName(string name)
	{
		// Unknown names give null, which each caller turns into an early return.
		if( !_searchName.ContainsKey(name) )
			return null;
		
		return _searchName[name] as SoundSet;
	}
	
	public void StopSound(int audioIndex)
	{
		if(audioIndex < _audioObjs.Length )
		{
			AudioSource audioObj = _audioObjs[audioIndex];
			audioObj.Stop();
		}
	}
	
	public void SetAudioVolume(int audioIndex, float vol )
	{
		if(audioIndex < _audioObjs.Length )
		{
			AudioSource audioObj = _audioObjs[audioIndex];
			audioObj.volume = vol;
		}
	}
	
	public void PlaySound(string name)
	{
		SoundSet sound = FindSoundByName(name);
		if( sound == null )
			return;
		
		sound.Play();
	}
	
	public void PlaySound(string name, int index)
	{
		SoundSet sound = FindSoundByName(name);
		if( sound == null )
			return;
		
		sound.Play( index );
	}
	
	public void PlaySound(string name, bool loop)
	{
		SoundSet sound = FindSoundByName(name);
		if( sound == null )
			return;
		
		sound.Play( loop );
	}
	
	public void PlaySound(string name, float volume)
	{
		SoundSet sound = FindSoundByName(name);
		if( sound == null )
			return;
		
		sound.Play( volume );
	}
	
	public void PlaySound(string name, float volume, bool loop)
	{
		SoundSet sound = FindSoundByName(name);
		if( sound == null )
			return;
		
		sound.Play( volume, loop );
	}
	
	public void StopSound(string name)
	{
		SoundSet sound = FindSoundByName(name);
		if( sound == null )
			return;
		
		sound._Source.pitch = 1.0f;
		sound.Stop();
	}
	
	public bool IsPlaying(string name)
	{
		SoundSet sound = FindSoundByName(name);
		if( sound == null )
			return false;
		
		return sound.isPlaying;
	}
	
	private void OnApplicationPause( bool pause )
	{
		// Only pausing is handled here; resuming comes through
		// RalratiaADListener.sApplicationResume into OnBgmContinue.
		if( pause && null != RalratiaHelper.instance && null != RalratiaHelper.instance.listenerAndroid )
		{
			PauseBgm();
			AudioListener.volume = 0;
		}
	}
	
	private void OnBgmContinue()
	{
		ResumeBgm();
		Option.instance.ApplySoundOption();
	}
}
