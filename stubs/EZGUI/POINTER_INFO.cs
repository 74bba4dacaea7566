// Stand-in for the EZ GUI-style UI kit's POINTER_INFO: one pointer event as the kit hands it to a control's OnInput.
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		PRESS,
		DRAG,
		TAP,
		RELEASE,
		RELEASE_OFF,
		RELEASE_OUTSIDE,
		MOVE,
		MOVE_OFF
	}

	public INPUT_EVENT evt;

	// How far the pointer moved since the last event.
	public Vector3 inputDelta;
}
