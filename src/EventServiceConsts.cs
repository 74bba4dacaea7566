/// <summary>
/// Result codes of the event service replies ("resultCode" / "ResultCode"). OK is 0 in every reply;
/// ERROR_UNKNOWN is also what a reply without a code reads as.
/// </summary>
public class EventServiceConsts
{
	public enum EventCheckResultCode
	{
		ERROR_UNKNOWN = -1,
		OK = 0,
	}

	public enum EventStatusResultCode
	{
		ERROR_UNKNOWN = -1,
		OK = 0,
		EMPTY_EVENT = 3,
		INVALID_VERSION = 4,
	}

	public enum EventHistoryResultCode
	{
		ERROR_UNKNOWN = -1,
		OK = 0,
		INVALID_EVENT = 1,
	}

	/// <summary>
	/// SUCCESS is the same code as OK: the attendance was taken and the item was granted.
	/// </summary>
	public enum EventAttendResultCode
	{
		ERROR_UNKNOWN = -1,
		OK = 0,
		SUCCESS = OK,
		NOT_YET = 1,
		INVALID_EVENT = 2,
	}

	public enum EventReceiptResultCode
	{
		ERROR_UNKNOWN = -1,
		OK = 0,
	}
}
