/// <summary>
/// Animation indices of the shop price coin icon: A a regular item, B a cash item, C not
/// purchasable.
/// </summary>
public enum AnimIndex
{
	A = 0,
	B,
	C,
}
