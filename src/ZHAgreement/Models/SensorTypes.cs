/*
 * Sensor kinds, valued 0 to 5 in declared order.
 */
namespace ZHBaseCore.ZHAgreement.Models
{
    /// <summary>
    /// 传感器种类
    /// </summary>
    public enum SensorTypes
    {
        Temperature,
        Smoke,
        Alcohol,
        CO,
        Hydrogen,
        AirPressure
    }
}
