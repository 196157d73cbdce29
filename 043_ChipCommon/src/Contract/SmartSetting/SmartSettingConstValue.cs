namespace Common.SmartSetting.CommonData
{
    /// <summary>
    /// The smart setting in progress: the step the chip and the module take next.
    /// </summary>
    public class SmartSettingConstValue
    {
        public static SmartSettingConstValue Instance { get; } = new SmartSettingConstValue();

        public AutoSetStepParam NextStepParamInstance { get; set; } = new AutoSetStepParam();
    }
}
