/// <summary>
/// A named group of background music clips; SoundManager picks them as it does sound sets.
/// </summary>
[System.Serializable]
public class BgmSet : SoundSet
{
}
