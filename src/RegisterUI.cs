using System;

/// <summary>
/// Holder of the boxer registration UI; GUIEventHandler keeps it for the inspector.
/// </summary>
[Serializable]
public class RegisterUI
{
}
