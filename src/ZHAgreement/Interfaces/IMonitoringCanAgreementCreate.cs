using ZHBaseCore.ZHAgreement.Models;

namespace ZHBaseCore.ZHAgreement.Interfaces
{
    /// <summary>
    /// Can报文生成
    /// </summary>
    public interface IMonitoringCanAgreementCreate
    {
        /// <summary>
        /// 解析消息ID的方法
        /// </summary>
        /// <param name="msgId"></param>
        /// <returns></returns>
        byte ParseExtendedMsgId(uint msgId);

        /// <summary>
        /// 单个设备自编码msg
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse<CanMsg> DeviceSingleEncodingMsg(AgreementRequest<byte> request);

        /// <summary>
        /// 获取编码电压msg
        /// </summary>
        /// <returns></returns>
        AgreementResponse<CanMsg> GetEncodingVoltageMsg();

        /// <summary>
        /// 设置编码电压Msg
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse<CanMsg> DeviceVoltageEncodingMsg(AgreementRequest<EncodingByte> request);

        /// <summary>
        /// 读取模块版本号
        /// </summary>
        /// <returns></returns>
        AgreementResponse<CanMsg> ReadVersionMsg();

        /// <summary>
        /// 当前设备自检
        /// </summary>
        /// <returns></returns>
        AgreementResponse<CanMsg> DeviceSelfCheckMsg();

        /// <summary>
        /// 获取传感器种类与个数
        /// </summary>
        /// <returns></returns>
        AgreementResponse<CanMsg> GetSensorTypeAndCountMsg();

        /// <summary>
        /// 获取温度传感器数据
        /// </summary>
        /// <returns></returns>
        AgreementResponse<CanMsg> ReadTemperatureMsg();

        /// <summary>
        /// 获取烟雾传感器数据
        /// </summary>
        /// <returns></returns>
        AgreementResponse<CanMsg> ReadSmokeMsg();

        /// <summary>
        /// 获取酒精传感器数据
        /// </summary>
        /// <returns></returns>
        AgreementResponse<CanMsg> ReadAlcoholMsg();

        /// <summary>
        /// 获取氢气传感器数据
        /// </summary>
        /// <returns></returns>
        AgreementResponse<CanMsg> ReadHydrogenMsg();

        /// <summary>
        /// 获取CO传感器数据
        /// </summary>
        /// <returns></returns>
        AgreementResponse<CanMsg> ReadCOMsg();

        /// <summary>
        /// 开始联动报警
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse<CanMsg> TriggerAlarmMsg(AgreementRequest<byte> request);

        /// <summary>
        /// 解除报警指令
        /// </summary>
        /// <returns></returns>
        AgreementResponse<CanMsg> ClearFaultMsg();

        /// <summary>
        /// 读取主板CO敏感度指令
        /// </summary>
        /// <returns></returns>
        AgreementResponse<CanMsg> COSensitivityReadMsg();

        /// <summary>
        /// 主板敏感度设置指令
        /// </summary>
        /// <returns></returns>
        AgreementResponse<CanMsg> COSensitivityWriteMsg(AgreementRequest<COSensitivityInfo> request);

        /// <summary>
        /// 主板即点当前CO零点标定读取指令
        /// </summary>
        /// <returns></returns>
        AgreementResponse<CanMsg> COZeroReadMsg();

        /// <summary>
        /// 主板即点CO零点标定指令
        /// </summary>
        /// <returns></returns>
        AgreementResponse<CanMsg> COZeroCalibrationMsg();
    }
}
