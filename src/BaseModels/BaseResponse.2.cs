/*
 * Adds a typed ResponseData payload to the base response. Each constructor lets the base set the
 * success or failure fields first, then stores the payload.
 */
using System;

namespace ZHBaseCore.BaseModels
{
    /// <summary>
    /// 接口的基本响应类
    /// </summary>
    public class BaseResponse<T> : BaseResponse
    {
        /// <summary>
        /// 响应的数据
        /// </summary>
        public T ResponseData { get; set; }

        public BaseResponse(T responseData, string resultInfo = "") : base(resultInfo)
        {
            this.ResponseData = responseData;
        }

        /// <summary>
        /// The payload is kept on failure too, so callers must check IsSuccess before using it.
        /// </summary>
        public BaseResponse(T responseData, Exception ex, string resultInfo = "") : base(ex, resultInfo)
        {
            this.ResponseData = responseData;
        }
    }
}
