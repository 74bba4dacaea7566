// Stand-in for the EZ GUI-style UI kit's UITextField: holds the typed text. The keyboard's stand-in is SetInputText
// (the start calls it with the whole text), which keeps the text and calls the value-changed delegate.
public class UITextField : AutoSpriteControlBase
{
	public string text = "";

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}

	// Returns the text the field now holds.
	public virtual string SetInputText(string inputText, int insertPt)
	{
		text = inputText ?? "";
		if (changeDelegate != null)
			changeDelegate(this);
		return text;
	}
}
