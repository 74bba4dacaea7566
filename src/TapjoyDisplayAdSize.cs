using System.ComponentModel;

/// <summary>
/// 배너 표시 사이즈
/// </summary>
public enum TapjoyDisplayAdSize
{
	/// <summary>
	/// The Description text gives the banner size as width x height in pixels.
	/// </summary>
	[Description("320x50")]
	SIZE_320X50 = 0,
	[Description("640x100")]
	SIZE_640X100 = 1,
	[Description("768x90")]
	SIZE_768X90 = 2,
}
