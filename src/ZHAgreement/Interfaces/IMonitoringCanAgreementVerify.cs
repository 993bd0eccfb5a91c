using ZHBaseCore.ZHAgreement.Models;

namespace ZHBaseCore.ZHAgreement.Interfaces
{
    /// <summary>
    /// Can应答报文验证
    /// </summary>
    public interface IMonitoringCanAgreementVerify
    {
        /// <summary>
        /// 验证单个设备自编码应答报文
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse DeviceSingleEncodingMsgVerify(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 验证编码电压的报文应答报文
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse EncodingVoltageMsgVerify(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 验证设置编码电压结果应答报文
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse DeviceVoltageEncodingMsgVerify(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 验证读取版本应答报文
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse VersionMsgVerify(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 验证设备自检应答报文
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse DeviceSelfCheckMsgVerify(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 验证获取传感器种类与个数应答报文
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse GetSensorTypeAndCountMsgVerify(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 验证温度传感器应答报文
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse TemperatureMsgVerify(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 验证烟雾传感器应答报文
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse SmokeMsgVerify(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 验证酒精传感器应答报文
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse AlcoholMsgVerify(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 验证氢气传感器应答报文
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse HydrogenMsgVerify(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 验证CO传感器应答报文
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse COMsgVerify(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 触发报警应答报文
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse TriggerAlarmMsgVerify(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 解除报警应答报文
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse ClearFaultMsgVerify(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 读取当前敏感度应答报文
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse COSensitivityReadMsgVerify(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 设置当前敏感度应答报文
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse COSensitivityWriteMsgVerify(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 验证校准当前零点应答报文
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse COZeroCalibrationMsgVerify(AgreementRequest<CanMsg> request);
    }
}
