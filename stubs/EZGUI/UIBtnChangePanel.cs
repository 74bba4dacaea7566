// Stand-in for the EZ GUI-style UI kit's UIBtnChangePanel: a UIButton kind; the first commit only shows and hides one.
public class UIBtnChangePanel : UIButton
{
}
