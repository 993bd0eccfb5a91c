using ZHBaseCore.ZHAgreement.Models;

namespace ZHBaseCore.ZHAgreement.Interfaces
{
    /// <summary>
    /// Can报文解析
    /// </summary>
    public interface IMonitoringCanAgreementParse
    {
        /// <summary>
        /// 解析单个设备自编码结果
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse<EncodingResult> ParseDeviceSingleEncodingMsg(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 解析编码电压
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse<EncodingByte> ParseEncodingVoltageMsg(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 解析设置编码电压结果
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse<EncodingResult> ParseDeviceVoltageEncodingResultMsg(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 解析模块自检
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse<DeviceSelfCheckInfo> ParseDeviceSelfCheckMsg(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 解析传感器种类与个数
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse<SensorTypeAndCountInfo> ParseGetSensorTypeAndCountMsg(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 获取版本号信息
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse<VersionInfo> ParseVersionMsg(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 解析传感器数据
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse<SensorResponseModel> ParseTemperatureMsg(AgreementRequest<SensorRequestModel> request);

        /// <summary>
        /// 解析传感器数据
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse<SensorResponseModel> ParseSmokeMsg(AgreementRequest<SensorRequestModel> request);

        /// <summary>
        /// 解析传感器数据
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse<SensorResponseModel> ParseAlcoholMsg(AgreementRequest<SensorRequestModel> request);

        /// <summary>
        /// 解析传感器数据
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse<SensorResponseModel> ParseHydrogenMsg(AgreementRequest<SensorRequestModel> request);

        /// <summary>
        /// 解析传感器数据
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse<SensorResponseModel> ParseCOMsg(AgreementRequest<SensorRequestModel> request);

        /// <summary>
        /// 触发报警响应报文
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse<AlarmInfo> ParseTriggerAlarmMsg(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 解除报警响应报文
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse<ClearFaultInfo> ParseClearFaultMsg(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 读取当前敏感度报文
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse<COSensitivityInfo> ParseCOSensitivityReadMsg(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 主板敏感度设置响应报文
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse<COSensitivityInfo> ParseCOSensitivityWriteMsg(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 读取当前零点值
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse<COZeroCalibrationInfo> ParseCOZeroReadMsg(AgreementRequest<CanMsg> request);

        /// <summary>
        /// 主板零点校准设置响应报文
        /// </summary>
        /// <param name="request">发送的参数</param>
        /// <returns></returns>
        AgreementResponse<COZeroCalibrationInfo> ParseCOZeroCalibrationMsg(AgreementRequest<CanMsg> request);
    }
}
