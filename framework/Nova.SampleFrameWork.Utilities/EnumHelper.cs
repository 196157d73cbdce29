using System;
using System.ComponentModel;
using System.Reflection;

namespace Nova.SampleFrameWork.Utilities
{
    /// <summary>
    /// Enum helpers.
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// The [Description] text of an enum value, or its name when it has none.
        /// </summary>
        public static string Description(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            var attribute = field?.GetCustomAttribute<DescriptionAttribute>();
            return attribute?.Description ?? value.ToString();
        }
    }
}
