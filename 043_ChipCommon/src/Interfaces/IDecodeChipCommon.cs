/*
 * Decode-chip contract: a plug-in attribute plus an initialisation driven by a TransferState.
 */
namespace ChipCommon.Interfaces
{
    using ChipCommon.Attributes;
    using ChipCommon.Enums;

    public interface IDecodeChipCommon
    {
        void InitParam(TransferState transferState);

        ChipPluginAttribute ChipPlugin { get; set; }
    }
}
