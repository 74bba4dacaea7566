// Stand-in for the maker's RelationalTester: compares two numbers with the relation a mission names.
using System;

public static class RelationalTester
{
	public enum eRelationType
	{
		Equal,
		NotEqual,
		Less,
		LessEqual,
		Greater,
		GreaterEqual
	}

	static Func<int, int, bool>[] _tests;

	/// <summary>Builds the table of relations (done on first use too).</summary>
	public static void Init()
	{
		if (_tests != null)
			return;
		_tests = new Func<int, int, bool>[]
		{
			(a, b) => a == b,
			(a, b) => a != b,
			(a, b) => a < b,
			(a, b) => a <= b,
			(a, b) => a > b,
			(a, b) => a >= b
		};
	}

	/// <summary>Whether "value relation reference" holds, e.g. Test(GreaterEqual, 5, 3) is true.</summary>
	public static bool Test(eRelationType relation, int value, int reference)
	{
		Init();
		return _tests[(int)relation](value, reference);
	}
}
