/*
 * Declares the device result models, each carrying the DeviceId from BaseDeviceModel. They cover
 * an encoding result, encoding voltage bytes and value, self-check status with messages,
 * per-sensor-type counts and version strings. Collection properties start out non-null, so callers
 * can add to them without creating them first.
 */
using System.Collections.Generic;

namespace ZHBaseCore.ZHAgreement.Models
{
    public class BaseDeviceModel
    {
        public byte DeviceId { get; set; }
    }
    public class EncodingResult: BaseDeviceModel
    {
        public bool Result { get; set; }
    }
    public class EncodingByte: BaseDeviceModel
    {
        public byte VoltageByteHigh { get; set; }
        public byte VoltageByteLow { get; set; }
        public byte EncodingId { get; set; }
        public int VoltageValue { get; set; }
        
    }
    public class DeviceSelfCheckInfo: BaseDeviceModel
    {
        public bool SelfCheckStatus { get; set; }
        public List<string> SelfCheckResult { get; set; } = new List<string>();
    }

    public class SensorTypeAndCountInfo: BaseDeviceModel
    {
        /// <summary>
        /// All six sensor types are preloaded with a count of zero, so reading or incrementing any
        /// of these keys works before a device reports counts.
        /// </summary>
        public Dictionary<SensorTypes, int> SensorTypeAndCount { get; set; } = new Dictionary<SensorTypes, int> { { SensorTypes.Temperature, 0 }, { SensorTypes.Smoke, 0 }, { SensorTypes.Alcohol, 0 }, { SensorTypes.CO, 0 }, { SensorTypes.Hydrogen, 0 }, { SensorTypes.AirPressure, 0 } };
    }

    public class VersionInfo: BaseDeviceModel
    {
        /// <summary>
        /// 版本日期
        /// </summary>
        public string VersionDate { get; set; }
        /// <summary>
        /// 软件版本
        /// </summary>
        public string VersionSoftware { get; set; }
        /// <summary>
        /// 硬件版本
        /// </summary>
        public string VersionHardware { get; set; }
        /// <summary>
        /// 完整版本
        /// </summary>
        public string VersionComplete { get; set; }
    }
}
