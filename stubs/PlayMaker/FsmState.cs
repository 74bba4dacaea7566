// Stand-in for PlayMaker's FsmState: a named state with the actions that run when it is entered.
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
	public class FsmState
	{
		public string Name = "";
		public List<FsmStateAction> Actions = new List<FsmStateAction>();
	}
}
