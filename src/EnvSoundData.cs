/// <summary>
/// Serializable entry with a sound name and a min/max play interval; isAvailable needs a non-empty
/// name and a positive maximum.
/// </summary>
[System.Serializable]
public class EnvSoundData
{
    public string _SoundName;
    public float _PlayTermMin;
    public float _PlayTermMax;

    public string soundName { get { return _SoundName; } }
    public float playTermMin { get { return _PlayTermMin; } }
    public float playTermMax { get { return _PlayTermMax; } }
    public bool isAvailable { get { return !string.IsNullOrEmpty(soundName) && 0 < playTermMax; } }
}
