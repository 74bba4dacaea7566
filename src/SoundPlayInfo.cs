using System;

/// <summary>
/// 声音播放数据
/// </summary>
[Serializable]
public class SoundPlayInfo
{
    /// <summary>
    /// 音频类型索引
    /// </summary>
    public int _AudioIndex;

    /// <summary>
    /// 声音索引
    /// </summary>
    public int[] _SoundIndex;

    /// <summary>
    /// 是否循环播放
    /// </summary>
    public bool _Loop;

    /// <summary>
    /// 音量
    /// </summary>
    public float _Volume = 1;
}
