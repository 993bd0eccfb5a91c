/*
 * Adds response types over BaseResponse, which receives the result text or an exception through
 * the matching constructor. The generic form adds a typed ResponseData payload, so a failure can
 * still return partial data.
 */
using System;
using ZHBaseCore.BaseModels;

namespace ZHBaseCore.ZHAgreement.Models
{
    public class AgreementResponse : BaseResponse
    {
        public AgreementResponse(string resultInfo = "") : base(resultInfo)
        {
        }
        public AgreementResponse(Exception ex, string resultInfo = "") : base(ex, resultInfo)
        {
        }
    }
    public class AgreementResponse<T> : AgreementResponse
    {
        public AgreementResponse(T responseData, string resultInfo = "") : base(resultInfo) 
        {
            this.ResponseData = responseData;
        }
        /// <summary>
        /// Only the exception is recorded here, so ResponseData keeps the default value of T.
        /// </summary>
        public AgreementResponse(Exception ex, string resultInfo = "") : base(ex, resultInfo)
        {
        }
        public AgreementResponse(T responseData, Exception ex, string resultInfo = "") : base(ex, resultInfo)
        {
            this.ResponseData = responseData;
        }
        public T ResponseData { get; set; }
    }
}
