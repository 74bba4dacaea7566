// Stand-in for the maker's StringComparerIgnoreCase: keys that differ only in letter case are equal.
using System;
using System.Collections.Generic;

public class StringComparerIgnoreCase : IEqualityComparer<string>
{
	public bool Equals(string x, string y)
	{
		return string.Equals(x, y, StringComparison.OrdinalIgnoreCase);
	}

	public int GetHashCode(string s)
	{
		return StringComparer.OrdinalIgnoreCase.GetHashCode(s);
	}
}
