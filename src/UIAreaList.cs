/// <summary>
/// A fixed area that holds list items created from prefabs: a UIScrollList that does not scroll.
/// Tapping an item selects it and invokes methodToInvokeOnSelect.
/// </summary>
public class UIAreaList : UIScrollList
{
}
