/*
 * Declares two attributes that describe frequency parameters for a WPF settings page.
 * GetIsSupportFrequencyAttribte carries one full name as a string. FrequencyAttribute holds one
 * parameter's settings: display text, bound property name, number base, unit, group, value range,
 * step, validation mode, sort index, tooltip, source key, visibility flags and chip mode. The full
 * constructor maps each argument to a property, and its defaults differ from those left by the
 * parameterless constructor. Both constructors only store values, so any checking and use of them
 * must happen in the code that reads the attribute.
 */
using ChipCommon.Enums;
using Nova.SampleFrameWork.UI.Wpf;
using System;
using System.Windows;

namespace ChipCommon.Attributes
{
    /// <summary>
    /// Stores a single string name and keeps no other state; the constructor assigns it unchanged,
    /// with no check for null or format.
    /// </summary>
    public class GetIsSupportFrequencyAttribte : Attribute
    {
        /// <summary>
        /// GetIsSupportFrequency方法的全命名空间 加 方法名，这个是为了iecode芯片选择频率数据包专用
        /// </summary>
        public string GetIsSupportFrequencyFullName { get; set; }

        public GetIsSupportFrequencyAttribte(string fullName)
        {
            this.GetIsSupportFrequencyFullName = fullName;
        }
    }

    /// <summary>
    /// Each instance describes one parameter entry. The three properties initialized above start as
    /// Collapsed, Collapsed and an empty string under either constructor, and the full constructor
    /// then overwrites them from its arguments.
    /// </summary>
    public class FrequencyAttribute : System.Attribute
    {
        /// <summary>
        /// 说明
        /// </summary>
        public Visibility TextBlockDescVisibility { get; set; } = Visibility.Collapsed;

        /// <summary>
        /// 说明
        /// </summary>
        public string TextBlockDesc { get; set; } = string.Empty;

        /// <summary>
        /// 说明
        /// </summary>
        public Visibility TitleTipVisibility { get; set; } = Visibility.Collapsed;

        /// <summary>
        /// ctor
        /// </summary>
        public FrequencyAttribute()
        {

        }

        /// <summary>
        /// 频率显示名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 控制参数的属性变量名称
        /// </summary>
        public string BindProName { get; set; }

        /// <summary>
        /// 进制类型
        /// </summary>
        public EnumNumberTypes EnumNumberTypes { get; set; }

        /// <summary>
        /// 单位，被加入到显示Name之后
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// 分组 区域
        /// </summary>
        public FreqyencyGroupEnum FreqyencyGroupEnum { get; set; }

        /// <summary>
        ///  最小值 显示值
        /// </summary>
        public double MinValue { get; set; }

        /// <summary>
        /// 最大值 显示值
        /// </summary>
        public double MaxValue { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsEnable { get; set; }

        /// <summary>
        /// 是启用绑定UI元素，这个和IsEnable合用，UI创建时，库会动态创建这个bool变量，并在静态协议初始化时传入一个值
        /// </summary>
        public string IsEnableBindingElementName { get; set; }

        /// <summary>
        /// 最大值是否绑定UI元素最大值，这个MinValue和MaxValue合用，UI创建时，库会动态创建这个变量，
        /// 并在静态协议初始化时传入一个值
        /// </summary>
        public string IsMaxValueBindingElementName { get; set; }

        /// <summary>
        /// 参数类型
        /// </summary>
        public ParamTypeEnum ParamTypeEnum { get; set; }

        /// <summary>
        /// 数据验证方式
        /// </summary>
        public VerifyModeEnum VerifyMode { get; set; }

        /// <summary>
        /// 步进值
        /// </summary>
        public double StepValue { get; set; }

        /// <summary>
        /// 显示名称
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// 排序值
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 提示
        /// </summary>
        public string StrToolTip { get; set; }

        /// <summary>
        /// 数据源，来自codechip中的变量名
        /// </summary>
        public string SourceKeyName { get; set; }

        /// <summary>
        /// 存储用来索引显示名称的key
        /// </summary>
        public string TipKeyName { get; set; }

        /// <summary>
        /// Set from the full constructor's visibility argument, which defaults to Visible. The
        /// parameterless constructor leaves the enum default, which in WPF is also Visible.
        /// </summary>
        public Visibility ParamVisibility { get; set; }
        /// <summary>
        /// Set from the chipMode argument; the parameterless constructor leaves the enum's zero
        /// value.
        /// </summary>
        public ChipMode ChipModeEnum { get; set; }

        /// <summary>
        /// 动态频率页面需求：
        /// 衍射频率的数据包格式属于拓展,BPDataGroup.BPData包中多带几个参数。
        /// 插入位置不固定，需要根据衍射频率返回，是否需要衍射特性展示。
        /// 如果IsBPDataGroupExtend为true，则我们需要去遍历BPDataGroup包中的参数
        /// </summary>
        public bool IsBPDataGroupExtend { get; set; }

        /// <summary>
        /// Only the first six arguments are required. Compared with the parameterless constructor,
        /// the defaults give MinValue 0, MaxValue 5000, IsEnable true, ParamTypeEnum.Int, StepValue
        /// 1 and VerifyModeEnum.Ignore, where the parameterless constructor leaves MaxValue,
        /// StepValue and IsEnable at 0, 0 and false. The argument proName feeds BindProName, and
        /// sourceKeyName comes second even though SourceKeyName is listed later among the
        /// properties.
        /// </summary>
        public FrequencyAttribute(string name, string sourceKeyName, string proName, EnumNumberTypes enumNumberTypes, string unit, FreqyencyGroupEnum freqyencyGroupEnum, double minValue = 0, double maxValue = 5000, bool isEnable = true, ParamTypeEnum paramTypeEnum = ParamTypeEnum.Int, double stepValue = 1, VerifyModeEnum verifyMode = VerifyModeEnum.Ignore, string displayName = "", int index = 0, string strToolTip = "", string tipKeyName = "", string isEnableBindingElementName = "", string IsMaxValueBindingElementName = "", ChipMode chipMode = ChipMode.点亮, bool isBPDataGroupExtend = false,
            Visibility TextBlockDescVisibility = Visibility.Collapsed, string TextBlockDesc = "", Visibility visibility = Visibility.Visible, Visibility titleTipVisibility = Visibility.Collapsed)
        {
            this.StepValue = stepValue;
            this.ParamTypeEnum = paramTypeEnum;
            this.Name = name;
            this.EnumNumberTypes = enumNumberTypes;
            this.Unit = unit;
            this.FreqyencyGroupEnum = freqyencyGroupEnum;
            this.MinValue = minValue;
            this.MaxValue = maxValue;
            this.IsEnable = isEnable;
            this.DisplayName = displayName;
            this.Index = index;
            this.VerifyMode = verifyMode;
            this.StrToolTip = strToolTip;
            this.BindProName = proName;
            this.SourceKeyName = sourceKeyName;
            this.TipKeyName = tipKeyName;
            this.IsEnableBindingElementName = isEnableBindingElementName;
            // The argument here is capitalized like the property, so the explicit this is what
            // keeps the property from being assigned to itself.
            this.IsMaxValueBindingElementName = IsMaxValueBindingElementName;
            this.ChipModeEnum = chipMode;
            this.IsBPDataGroupExtend = isBPDataGroupExtend;
            // The argument named visibility sets ParamVisibility, which is separate from the text
            // block and title tip visibilities below.
            this.ParamVisibility = visibility;
            this.TextBlockDescVisibility = TextBlockDescVisibility;
            this.TextBlockDesc = TextBlockDesc;
            this.TitleTipVisibility = titleTipVisibility;
        }

    }
}
