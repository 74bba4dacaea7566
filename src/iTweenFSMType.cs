/// <summary>
/// iTween.cs, iTweenEvent.cs reference
/// 
/// iTween types.
/// </summary>
public enum iTweenFSMType{
	/// <summary>
	/// Values are implicit, so reordering members changes their numbers.
	/// </summary>
	all,
	move,
	rotate,
	scale,
	shake,
	position,
	value,
	look
}
