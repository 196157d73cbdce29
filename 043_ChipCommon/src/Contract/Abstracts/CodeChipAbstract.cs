using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Interfaces;
using GalaSoft.MvvmLight;

namespace Nova.PDLayer.Plugins.ChipCommon.Abstracts
{
    /// <summary>
    /// The base of a decode (row) chip plug-in: its attribute and the initialisation the loader
    /// runs when it creates one for a preset.
    /// </summary>
    public abstract class CodeChipAbstract : ViewModelBase, IDecodeChipCommon
    {
        public ChipPluginAttribute ChipPlugin { get; set; }

        public virtual void InitParam(TransferState transferState)
        {
            if (ChipPlugin == null)
            {
                ChipPlugin = (ChipPluginAttribute)System.Attribute.GetCustomAttribute(GetType(), typeof(ChipPluginAttribute));
            }
        }
    }
}
