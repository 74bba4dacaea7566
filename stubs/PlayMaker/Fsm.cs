// Stand-in for PlayMaker's Fsm: the state machine of a PlayMakerFSM. The state graph was a scene asset; here an event looks
// up the owner's tables (see PlayMakerFSM): it enters the state EventStates names and queues the messages EventMessages lists.
using System.Collections.Generic;
using System.Linq;

namespace HutongGames.PlayMaker
{
	public class Fsm
	{
		public readonly PlayMakerFSM Owner;
		public readonly FsmVariables Variables = new FsmVariables();
		public readonly List<FsmState> States = new List<FsmState>();

		// No state (an empty name) until one is entered.
		public FsmState ActiveState = new FsmState();

		public Fsm(PlayMakerFSM owner)
		{
			Owner = owner;
		}

		// An entry keyed "State/event" is the event's transition in that active state and wins over the plain "event".
		public void Event(string name)
		{
			Owner.LastEvent = name;

			string key = ActiveState.Name + "/" + name;
			if (!Owner.EventStates.ContainsKey(key) && !Owner.EventMessages.ContainsKey(key))
				key = name;

			string state;
			if (Owner.EventStates.TryGetValue(key, out state))
				EnterState(state);

			List<string> messages;
			if (Owner.EventMessages.TryGetValue(key, out messages))
				Owner.pending.AddRange(messages);
		}

		// Enters the named state (made if the FSM has none of that name, with the actions StateActions names) and runs
		// OnEnter of its actions; when they have all finished, the FSM gets "FINISHED".
		public void EnterState(string name)
		{
			FsmState state = States.Find(s => s.Name == name);
			if (null == state)
			{
				state = new FsmState();
				state.Name = name;
				States.Add(state);
				List<string> types;
				if (Owner.StateActions.TryGetValue(name, out types))
					foreach (string type in types)
						state.Actions.Add((FsmStateAction)System.Activator.CreateInstance(System.AppDomain.CurrentDomain.GetAssemblies()
							.Select(a => a.GetType(type)).First(t => null != t)));
			}
			ActiveState = state;

			if (0 == state.Actions.Count)
				return;
			foreach (FsmStateAction action in state.Actions.ToArray())
			{
				action.Fsm = this;
				action.Finished = false;
				action.OnEnter();
			}
			if (ActiveState == state && state.Actions.TrueForAll(a => a.Finished))
				Event("FINISHED");
		}
	}
}
