// Stand-in for the EZ GUI-style UI kit's delegates: the input delegate (may change the event) and the value-changed delegate.
public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public delegate void EZValueChangedDelegate(IUIObject obj);
