// Stand-in for the EZ GUI-style UI kit's UIManager: the singleton that owns input; here the pointer kind and the input block.
using UnityEngine;

public class UIManager : MonoBehaviour
{
	public enum POINTER_TYPE
	{
		TOUCHPAD,
		UI
	}

	public POINTER_TYPE pointerType = POINTER_TYPE.TOUCHPAD;

	// While set, controls ignore Press()/SendInput().
	public bool blockInput;

	static UIManager s_instance;

	// The scene's UIManager; one is made on a GameObject "UIManager" when the scene has none.
	public static UIManager instance
	{
		get
		{
			if (null == s_instance)
				s_instance = new GameObject("UIManager").AddComponent<UIManager>();
			return s_instance;
		}
	}

	void Awake()
	{
		s_instance = this;
	}
}
