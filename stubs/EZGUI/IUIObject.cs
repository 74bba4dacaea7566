// Stand-in for the EZ GUI-style UI kit's IUIObject: the common interface of controls; the first commit only passes it to value-changed delegates.
public interface IUIObject
{
}
