// Stand-in for PlayMaker's PlayMakerGUI component: draws FSM state labels in the editor; only the switch is kept.
using UnityEngine;

public class PlayMakerGUI : MonoBehaviour
{
	public bool drawStateLabels = true;
}
