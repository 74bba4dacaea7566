/*
 * Inspector-configured group of clips that share one AudioSource. Each Play overload fills in the
 * missing volume, loop or index from the defaults or a random pick, and they all end in Play(int,
 * float, bool).
 */
using UnityEngine;

[System.Serializable]
public class SoundSet
{
	public string			_Name;
	public string			_Tag;
	public string			_Comment;
	public AudioSource		_Source;
	public AudioClip[]		_Sounds;
	public float			_Volume = 1.0f;
	public bool				_Loop;
	
	protected AudioClip		_current;
	
	public string name
	{
		get { return _Name; }
	}
	
	public int numSound
	{
		get { return _Sounds != null ? _Sounds.Length : 0; }
	}
	
	public bool isPlaying
	{
		get { return ( null != _Source ) ? _Source.isPlaying : false ; }
	}
	
	public AudioClip[] sounds
	{
		get { return _Sounds; }
	}
	
	public void Play()
	{
		Play( _Volume, _Loop );
	}
	
	public void Play( int index )
	{
		Play( index, _Volume, _Loop );
	}
	
	public void Play(float volume)
	{
		Play(volume, _Loop);
	}
	
	public void Play( bool loop )
	{
		Play( _Volume, loop );
	}
	
	public void Play( float volume, bool loop )
	{
		int index = UnityEngine.Random.Range(0,_Sounds.Length);
		Play( index, volume, loop );
	}
	
	public void Play(int index, float volume, bool loop)
	{
		if( null == _Source || _Sounds == null || _Sounds.Length == 0 )
			return;
		
		AudioClip sound = _Sounds[index];
		
		_Source.volume = volume;
		_Source.loop = loop;
		
		_Source.clip = sound;
		_Source.Play();
		
		_current = sound;
	}
	
	public void Stop()
	{
		// This stops only if the source still holds the clip this set last started, so a shared
		// source that is now playing another clip is left alone.
		if( null == _Source || _Source.clip != _current )
			return;
		
		_Source.Stop();
	}
}
