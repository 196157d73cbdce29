namespace SyveTra.GigabitSystem.HardwareUpdate
{
    /// <summary>
    /// Where an update has got to, as HardwareUpdateProcessorStep reports it: the steps while it
    /// runs (TurnToStartUpdate, Going, DeviceReloadingApp …) and how it ended (Complete, or the
    /// failure that ended it).
    /// </summary>
    public enum StepResultType
    {
        ParseFileError,
        NoFile,
        DeCalpackError,
        HaveNoneEquipment,
        CreateStepError,
        ServerExit,
        PortConfilError,
        MatchingSenderModuleIDError,
        Mismatching,
        MatchingComplet,
        TurnToStartUpdate,
        StartUpdate,
        Fail,
        Complete,
        Going,
        DeviceReloadingApp,
        DeviceSolidifyData,
        DeviceRebooting,
        SoftwareHandshaking,
        NcpFileNoSupport,
    }
}
