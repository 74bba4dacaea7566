// Stand-in for PlayMaker's FsmTemplate: an FSM graph kept as an asset, so that the copies of a prefab share it (a
// PlayMakerFSM's own tables are not copied by Instantiate); here its event table (see PlayMakerFSM).
using System.Collections.Generic;
using UnityEngine;

public class FsmTemplate : Object
{
	public Dictionary<string, List<string>> EventMessages = new Dictionary<string, List<string>>();
}
