/*
 * Tags a member with a DataTypeEnum; the private parameterless constructor makes every use supply
 * a value.
 */
using ChipCommon.Enums;
using System;

namespace ChipCommon.Attributes
{
    public class DataTypeAttribute : Attribute
    {
        private DataTypeAttribute()
        {
        }

        public DataTypeAttribute(DataTypeEnum dataTypeEnum)
        {
            this.DataTypeEnum = dataTypeEnum;
        }

        public DataTypeEnum DataTypeEnum { get; set; }
    }
}
