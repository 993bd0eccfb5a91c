/*
 * Records the outcome of an interface call. The message-only constructor marks success and
 * defaults the text. The exception constructor marks failure and copies the exception's message
 * and object into the error fields.
 */
using System;

namespace ZHBaseCore.BaseModels
{
    /// <summary>
    /// 接口的基本响应类
    /// </summary>
    public class BaseResponse
    {
        public bool IsSuccess { get; set; }

        /// <summary>
        /// 响应信息
        /// </summary>
        public string ResponseInfo { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string ResponseErrorInfo { get; set; }

        /// <summary>
        /// 错误详情
        /// </summary>
        public Exception ResponseErrorDetail { get; set; }

        public BaseResponse(string resultInfo = "")
        {
            // Null or empty text falls back to the default success message.
            if (string.IsNullOrEmpty(resultInfo))
            {
                resultInfo = "响应成功";
            }
            this.IsSuccess = true;
            this.ResponseInfo = resultInfo;
        }

        public BaseResponse(Exception ex, string resultInfo = "")
        {
            // A null exception becomes a generic one, so ResponseErrorDetail is never null after
            // this constructor.
            if (ex == null)
            {
                ex = new Exception("响应失败");
            }
            if (string.IsNullOrEmpty(resultInfo))
            {
                // Without caller text, ResponseInfo repeats the exception message.
                resultInfo = ex.Message;
            }
            this.IsSuccess = false;
            this.ResponseInfo = resultInfo;
            this.ResponseErrorInfo = ex.Message;
            this.ResponseErrorDetail = ex;
        }
    }
}
