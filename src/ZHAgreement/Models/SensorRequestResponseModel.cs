using System.Collections.Generic;

namespace ZHBaseCore.ZHAgreement.Models
{
    /// <summary>
    /// These are public fields, not properties, so code that reflects only over properties will not
    /// see them.
    /// </summary>
    public class SensorRequestModel
    {
        /// <summary>
        /// CAN 消息
        /// </summary>
        public CanMsg CanMsgInfo;
        /// <summary>
        /// 传感器数量
        /// </summary>
        public int SensorCount;
    }
    public class SensorResponseModel: BaseDeviceModel
    {
        /// <summary>
        /// 传感器数量
        /// </summary>
        public int SensorCount;
        /// <summary>
        /// 传感器值列表
        /// </summary>
        public List<double> SensorValues { get; set; } = new List<double>();
    }
    /// <summary>
    /// CO零点校准信息
    /// </summary>
    public class COZeroCalibrationInfo: BaseDeviceModel
    {
        public bool CalibrationResult { get; set; } // 校准结果
        public double COValue { get; set; } // 目标浓度
        public double ZeroVoltage { get; set; } // 零点电压

    }
    /// <summary>
    /// CO灵敏度信息
    /// </summary>
    public class COSensitivityInfo : BaseDeviceModel
    {
        public bool CalibrationResult { get; set; } // 校准结果
        public byte SensitivityValueHigh { get; set; } // 灵敏度值高字节
        public byte SensitivityValueLow { get; set; } // 灵敏度值低字节
        /// <summary>
        /// Set independently of the high and low bytes above; nothing here derives one from the
        /// other.
        /// </summary>
        public double SensitivityValue { get; set; } // 实际灵敏度值
    }
    /// <summary>
    /// 报警信息
    /// </summary>
    public class AlarmInfo : BaseDeviceModel
    {
        public bool AlarmStatus { get; set; } // 报警状态
    }
    /// <summary>
    ///清除故障信息
    /// </summary>
    public class ClearFaultInfo : BaseDeviceModel
    {
        public bool ClearFaultStatus { get; set; } // 清除故障状态
    }
}
