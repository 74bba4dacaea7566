/*
 * Sorts league entries by ascending ranking index, so index 0 comes first; equal indices compare
 * equal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RankingIndexComparer : IComparer<LeagueEntry> {
	public int Compare( LeagueEntry a, LeagueEntry b ) {
		if (a.rankingIndex < b.rankingIndex) {
			return -1;
		}
		if (a.rankingIndex > b.rankingIndex) {
			return 1;
		}
		return 0;
	}
}
