/*
 * Reads an enum member's Description attribute by reflection, and falls back to the value's
 * ToString() text when there is none.
 */
using System;
using System.ComponentModel;

namespace ZHBaseCore.Expand
{
    /// <summary>
    /// 扩展枚举的方法
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>  
        /// 获取枚举描述  
        /// </summary>  
        public static string GetDescription(this Enum value)
        {
            // 通过反射获取信息
            var enumType = value.GetType();
            // A combined flags value or an undefined number has no matching field, so it returns
            // the plain ToString() text.
            var field = enumType.GetField(value.ToString());
            if (field == null) return value.ToString();
            // 获取Description信息  
            var attribute = Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;
            return attribute == null ? value.ToString() : attribute.Description;
        }
    }
}
