// Stand-in for PlayMaker's PlayMakerFSM component: an FSM with named variables. Its graph (a scene asset) is three tables
// the start fills:
//   EventMessages[event] = messages, in order, sent to the FSM's GameObject with SendMessage (DontRequireReceiver),
//                          one a frame from the next Update on; "Path/Method" sends to the active GameObject at that
//                          path (GameObject.Find) instead; "[Path/]=event" raises that event on the FSM there, and
//                          "[Path/]=var?eventIfTrue:eventIfFalse" raises one of two by that FSM's FsmBool var;
//                          "[Path/]Method arg..." calls that method of a component there with its arguments (Call
//                          Method); "wait seconds" holds the next messages that long (Wait);
//   EventStates[event]   = the state the event leads to (ActiveStateName), entered at once.
//   StateActions[state]  = the full type names of the state's actions (FsmStateAction), made when it is first entered,
//                          as PlayMaker keeps an action by its type name.
// A key "State/event" in either table applies in that active state only, before the plain "event".
// An FSM on a prefab keeps its EventMessages in an FsmTemplate, which the prefab's copies share; a copy gets "START" when it
// starts, as the scene's FSMs get it once the scene has woken.
// Fsm.Event(name) and ChangeState(name) send an event; LastEvent keeps the last one's name.
// EnterState(name) enters a state (its actions' OnEnter run).
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	public Dictionary<string, List<string>> EventMessages = new Dictionary<string, List<string>>();
	public Dictionary<string, string> EventStates = new Dictionary<string, string>();
	public Dictionary<string, List<string>> StateActions = new Dictionary<string, List<string>>();
	public string LastEvent = "";
	public FsmTemplate FsmTemplate;

	public readonly Fsm Fsm;

	internal readonly List<string> pending = new List<string>();
	float waitUntil;

	public PlayMakerFSM()
	{
		Fsm = new Fsm(this);
	}

	public FsmVariables FsmVariables
	{
		get { return Fsm.Variables; }
	}

	public string ActiveStateName
	{
		get { return Fsm.ActiveState.Name; }
	}

	public void ChangeState(string eventName)
	{
		Fsm.Event(eventName);
	}

	public void EnterState(string stateName)
	{
		Fsm.EnterState(stateName);
	}

	void Awake()
	{
		if (null != FsmTemplate)
			EventMessages = FsmTemplate.EventMessages;
	}

	void Start()
	{
		if (0 == LastEvent.Length)
			Fsm.Event("START");
	}

	void Update()
	{
		if (0 == pending.Count || Time.time < waitUntil)
			return;
		string message = pending[0];
		pending.RemoveAt(0);

		int slash = message.LastIndexOf('/');
		GameObject target = (slash < 0) ? gameObject : GameObject.Find(message.Substring(0, slash));
		if (null == target)
			return;
		string name = message.Substring(slash + 1);
		string[] call = name.Split(' ');
		if ("wait" == call[0])
		{
			waitUntil = Time.time + float.Parse(call[1], System.Globalization.CultureInfo.InvariantCulture);
			return;
		}
		if (1 < call.Length && !name.StartsWith("="))
		{
			foreach (MonoBehaviour c in target.GetComponents<MonoBehaviour>())
			{
				System.Reflection.MethodInfo m = c.GetType().GetMethod(call[0]);
				if (null == m || m.GetParameters().Length != call.Length - 1)
					continue;
				m.Invoke(c, m.GetParameters().Select((p, i) => System.Convert.ChangeType(call[i + 1], p.ParameterType, System.Globalization.CultureInfo.InvariantCulture)).ToArray());
				return;
			}
			return;
		}
		if (!name.StartsWith("="))
		{
			target.SendMessage(name, SendMessageOptions.DontRequireReceiver);
			return;
		}
		PlayMakerFSM fsm = target.GetComponent<PlayMakerFSM>();
		string[] test = name.Substring(1).Split('?');
		if (1 == test.Length)
			fsm.Fsm.Event(test[0]);
		else
			fsm.Fsm.Event(test[1].Split(':')[fsm.FsmVariables.GetFsmBool(test[0]).Value ? 0 : 1]);
	}
}
