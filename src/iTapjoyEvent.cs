/// <summary>
/// Callbacks for a sent TapjoyEvent: success with content availability, or failure with error text.
/// </summary>
public interface ITapjoyEvent 
{
	void SendEventSucceeded(TapjoyEvent tapjoyEvent, bool contentIsAvailable);
	void SendEventFailed(TapjoyEvent tapjoyEvent, string error);
}
