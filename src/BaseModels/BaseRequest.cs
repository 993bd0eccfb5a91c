/*
 * Empty base type for interface request models; it holds no data.
 */
namespace ZHBaseCore.BaseModels
{
    /// <summary>
    /// 接口的基本请求类
    /// </summary>
    public class BaseRequest
    {
        public BaseRequest()
        {
        }
    }
}
