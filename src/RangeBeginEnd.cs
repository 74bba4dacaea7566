/// <summary>
/// Serializable inclusive integer range where Begin and End both 0 means unset.
/// </summary>
[System.Serializable]
public class RangeBeginEnd {
  public int Begin, End;

	public RangeBeginEnd() {
	}

	public bool Contains(int p) {
		// An all-zero range matches nothing, so Contains(0) returns false.
		if(Begin == 0 && End == 0) {
			return false;
		}
		return Begin <= p && p <= End;
	}
}
