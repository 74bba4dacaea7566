/*
 * Serialized minimum and maximum bounds of a league's entry pool, exposed read-only.
 */
using System;
using UnityEngine;
using LitJson;

[System.Serializable]
public class LeagueEntryPool {
	public int min {
		get { return _Min; }
	}
	
	public int max {
		get { return _Max; }
	}

	public int _Min;
	public int _Max;
}
