/*
 * Pairs an error code with a description for request callbacks; only ERR_COMMUNICATION_COMPLETE,
 * value 0, counts as success.
 */
using UnityEngine;

public class TallenorResult
{
    public enum ERROR_CODE
    {
        ERR_COMMUNICATION_COMPLETE,
        ERR_INTERNAL_SERVER,
        ERR_EXPIRED,
        /// <summary>
        /// The first three codes take the values 0, 1 and 2; timeout and unknown use 99 and 100.
        /// </summary>
        ERR_ACCESS_TIMEOUT = 99,
        ERR_UNKNOWN = 100
    };

    public ERROR_CODE ErrorCode;
    public string ErrorDesc;

    public TallenorResult(ERROR_CODE code, string errorDesc)
    {
        this.ErrorCode = code;
        this.ErrorDesc = errorDesc;
    }

    public bool IsSuccess
    {
        get
        {
            return ERROR_CODE.ERR_COMMUNICATION_COMPLETE == this.ErrorCode;
        }
    }

    public override string ToString()
    {
        return string.Format("GachaResult : {0}\nDescription : {1}", this.ErrorCode, this.ErrorDesc);
    }
}
