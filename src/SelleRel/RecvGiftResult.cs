/*
 * Gift receive result codes: only SUCCESS is positive, at 1, and every error is a negative value
 * from -1 to -5.
 */
namespace SelleRel
{
	public enum RecvGiftResult
	{
		RECVGIFTRESULT_SUCCESS				= 1,
		RECVGIFTRESULT_UNKNOWN_ERROR		= -1,
		RECVGIFTRESULT_INTERNAL				= -2,
		RECVGIFTRESULT_NOT_EXIST_DATA		= -3,
		RECVGIFTRESULT_INVALID_DATA			= -4,
		RECVGIFTRESULT_DATA_RANGE_OVER		= -5
	}
}
