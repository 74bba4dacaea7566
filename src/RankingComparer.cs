/*
 * Sorts league entries by points, highest first. Ties put the player first and then order by name,
 * ignoring case.
 */
using System.Collections;
using System.Collections.Generic;

public class RankingComparer : IComparer<LeagueEntry> {
	public int Compare( LeagueEntry a, LeagueEntry b ) {
		if (a.points > b.points) {
			return -1;
		}
		if (a.points < b.points) {
			return 1;
		}

		//  player 
		if (a.isPlayer && !b.isPlayer) {
			return -1;
		} else if (!a.isPlayer && b.isPlayer) {
			return 1;
		}
		// name 
		CaseInsensitiveComparer c = new CaseInsensitiveComparer();		// from mscorlib.dll
		return c.Compare( a.name, b.name );
	}
}
