// Stand-in for PlayMaker's FsmVariables: an FSM's variables by name; a variable is made on its first request.
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
	public class FsmVariables
	{
		readonly Dictionary<string, NamedVariable> variables = new Dictionary<string, NamedVariable>();

		public FsmBool GetFsmBool(string name)
		{
			return Get<FsmBool>(name);
		}

		public FsmGameObject GetFsmGameObject(string name)
		{
			return Get<FsmGameObject>(name);
		}

		T Get<T>(string name) where T : NamedVariable, new()
		{
			NamedVariable v;
			if (!variables.TryGetValue(name, out v))
			{
				v = new T();
				v.Name = name;
				variables[name] = v;
			}
			return v as T;
		}
	}
}
