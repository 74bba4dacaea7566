/*
 * Text field that, each time input text is set, copies the base field's resulting Text into every
 * listed SpriteText.
 */
using UnityEngine;

public class UISpriteTextField : UITextField
{
    public SpriteText[] spriteTexts;

	public override string SetInputText( string inputText, int insertPt )
	{
        string ret = base.SetInputText(inputText, insertPt);

        if (spriteTexts != null) {
            foreach (SpriteText text in spriteTexts) {
                text.Text = Text;
            }
        }

        return ret;
	}
}
