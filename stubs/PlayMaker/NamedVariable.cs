// Stand-in for PlayMaker's FSM variables (NamedVariable and the Bool, String and GameObject kinds): a named value.
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public class NamedVariable
	{
		public string Name = "";
	}

	public class FsmBool : NamedVariable
	{
		public bool Value;
	}

	// The first commit only declares action fields of this kind.
	public class FsmString : NamedVariable
	{
	}

	public class FsmGameObject : NamedVariable
	{
		public GameObject Value;
	}
}
