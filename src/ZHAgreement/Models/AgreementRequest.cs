/*
 * Wraps a request payload of any type T in a BaseRequest, set by the constructor.
 */
using ZHBaseCore.BaseModels;

namespace ZHBaseCore.ZHAgreement.Models
{
    public class AgreementRequest<T> : BaseRequest
    {
        public AgreementRequest(T data) : base()
        {
            this.RequestData = data;
        }
        public T RequestData { get; set; }
    }
}
