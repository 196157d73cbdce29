namespace ChipCommon.Interfaces
{
    using System.Collections.Generic;
    using System.Windows.Controls;
    using ChipCommon.Attributes;
    using ChipCommon.Model;
    using Newtonsoft.Json;

    /// <summary>
    /// 芯片基类接口
    /// </summary>
    public interface IChipCommon
    {
        #region Property

        /// <summary>
        /// 芯片控制界面
        /// </summary>
        [JsonIgnore]
        UserControl MainWindow { get; set; }

        /// <summary>
        /// 帧频预设界面
        /// </summary>
        UserControl AddFrequency { get; set; }

        /// <summary>
        /// 芯片库对象
        /// </summary>
        ChipPluginAttribute ChipPlugin { get; set; }

        /// <summary>
        /// 帧频预设
        /// </summary>
        List<AddFrequencyModel> FrequencyDefaults { get; set; }

        /// <summary>
        /// 驱动芯片寄存器
        /// </summary>
        [DataType(ChipCommon.Enums.DataTypeEnum.DriveRegister)]
        List<RegisterModel> Register { get; set; }

        /// <summary>
        /// 译码芯片寄存器
        /// </summary>
        [DataType(ChipCommon.Enums.DataTypeEnum.CodingRegister)]
        List<List<CodeRegister>> CodeRegister { get; set; }

        /// <summary>
        /// Decoding chip objects, tagged with the same coding-register data type as CodeRegister so
        /// both are handled as one data kind.
        /// </summary>
        [DataType(ChipCommon.Enums.DataTypeEnum.CodingRegister)]
        List<object> CodeChipList { get; set; }

        /// <summary>
        /// 帧频预设当前选择列表的索引
        /// </summary>
        int SelectIndex { get; set; }

        /// <summary>
        /// 芯片库版本
        /// </summary>
        float VsFreqVersion { get; }

        /// <summary>
        /// 模式名称
        /// </summary>
        string ModeName { get; set; }

        /// <summary>
        /// 并行数据组扩展
        /// </summary>
        object BPDataGroupExtendV3 { get; set; }

        /// <summary>
        /// Untyped list form of the parallel data group extension, alongside the single
        /// BPDataGroupExtendV3 object.
        /// </summary>
        List<object> BPDataGroupExtend { get; set; }
        #endregion Property

        #region method

        /// <summary>
        /// 获取帧频预设的界面参数
        /// </summary>
        /// <returns></returns>
        Dictionary<string, object> GetCurrentModelNCPParam();

        /// <summary>
        /// 根据索引获取帧频预设的界面参数
        /// </summary>
        /// <returns></returns>
        Dictionary<string, object> GetCurrentModelNCPParam(int index);

        /// <summary>
        /// Releases references held by the chip object.
        /// </summary>
        void ClearReference();

        /// <summary>
        /// 添加帧频预设Item
        /// </summary>
        /// <param name="addFrequencyModel">参数集对象</param>
        void AddItem(AddFrequencyModel addFrequencyModel);

        /// <summary>
        /// 编辑帧频预设Item
        /// </summary>
        /// <param name="addFrequencyModel">参数集对象</param>
        void EditItem(AddFrequencyModel addFrequencyModel);

        /// <summary>
        /// 复制帧频预设
        /// </summary>
        /// <param name="addFrequencyModel">参数集对象</param>
        void CopyItem(AddFrequencyModel addFrequencyModel);

        /// <summary>
        /// 删除帧频预设Item
        /// </summary>
        /// <param name="index">待删除项的序号</param>
        void RemoveItem(int index);

        /// <summary>
        /// 初始化参数
        /// </summary>
        /// <param name="transferState"></param>
        void InitParam(Enums.TransferState transferState);

        /// <summary>
        /// Runs after InitParam, for steps that need the parameters already initialised.
        /// </summary>
        void AfterInitParam();

        /// <summary>
        /// Edits a frame-rate preset from the given parameter set object.
        /// </summary>
        void EditFrequency(AddFrequencyModel addFrequencyModel);

        /// <summary>
        /// Clears the capability state held by the chip object.
        /// </summary>
        void ClearCapabilityBase();
        #endregion method
    }
}
