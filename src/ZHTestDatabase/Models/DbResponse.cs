/*
 * Wraps the outcome of a database call in a result code, and in the generic form adds a payload
 * and an affected-row count. Success constructors take only a message and set Success. Failure
 * constructors take a code, an optional exception and a message, and pass the exception and
 * message to BaseResponse.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ZHBaseCore.ZHTestDatabase.Models
{
    public class DbResponse<T> : DbResponse
    {
        public int AffectedRows { get; set; }
        public T ResponseData { get; set; }

        /// <summary>
        /// base("") first sets the code to Success, and the body then overwrites it. A response
        /// built with no arguments therefore reads as UnknownError until a caller sets the code.
        /// </summary>
        public DbResponse() : base("")
        {
            ResponseCode = DbResponseCode.UnknownError;
            ResponseInfo = string.Empty;
            AffectedRows = 0;
            ResponseErrorDetail = null;
            ResponseData = default(T);
        }

        /// <summary>
        /// This success path takes its Success code from the base DbResponse(string) constructor.
        /// </summary>
        public DbResponse(T data, string message = "", int affectedRows = 0) : base(message)
        {
            AffectedRows = affectedRows;
            ResponseData = data;
        }

        public DbResponse(DbResponseCode errorCode, Exception ex = null, string message = "") : base(errorCode, ex, message)
        {
            ResponseCode = errorCode;
        }
    }

    public class DbResponse : BaseModels.BaseResponse
    {
        public DbResponseCode ResponseCode { get; set; }

        public DbResponse(string message = "") : base(message)
        {
            ResponseCode = DbResponseCode.Success;
        }

        public DbResponse(DbResponseCode errorCode, Exception ex = null, string message = "") : base(ex, message)
        {
            ResponseCode = errorCode;
        }
    }
}
