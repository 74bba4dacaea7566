// Stand-in for the Unity engine's enums (no rendering/physics/sound): the values the game names.
namespace UnityEngine
{
	/// <summary>
	/// Only some of the engine's platforms are declared here; the numbers given match the engine's
	/// own values.
	/// </summary>
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian,
		Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
		Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown = 40
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public enum KeyCode { None = 0, Escape = 27, Menu = 319 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

	public enum TextureWrapMode { Repeat, Clamp }

	public enum iPhoneGeneration
	{
		Unknown, iPhone, iPhone3G, iPhone3GS, iPodTouch1Gen, iPodTouch2Gen, iPodTouch3Gen, iPad1Gen, iPhone4,
		iPodTouch4Gen, iPad2Gen
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
}
