// Stand-in for the EZ GUI-style UI kit's UIListItem: a button inside a UIScrollList; tapping it (whenToInvoke) selects it
// in its list.
public class UIListItem : UIButton
{
	public object data;
	public int Index;
	public bool selected;

	// The list that created it (set by UIScrollList.CreateItem).
	internal UIScrollList list;

	public override void OnInput(POINTER_INFO ptr)
	{
		base.OnInput(ptr);

		if (m_controlIsEnabled && ptr.evt == whenToInvoke && null != list)
			list.DidSelect(this);
	}
}
