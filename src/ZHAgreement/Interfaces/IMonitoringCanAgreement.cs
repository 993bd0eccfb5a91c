namespace ZHBaseCore.ZHAgreement.Interfaces
{
    /// <summary>
    /// Can报文协议：生成、验证与解析
    /// </summary>
    public interface IMonitoringCanAgreement : IMonitoringCanAgreementCreate, IMonitoringCanAgreementParse, IMonitoringCanAgreementVerify
    {
    }
}
