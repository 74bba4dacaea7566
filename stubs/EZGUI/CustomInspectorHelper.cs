// Stand-in for the EZ GUI-style UI kit's CustomInspectorHelper: an editor marker interface; no members are used.
public interface CustomInspectorHelper
{
}
