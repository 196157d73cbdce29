/*
 * Exposes a settable, parameterless callback for announcing a chip algorithm update.
 */
namespace ChipCommon.Interfaces
{
    using System;

    public interface INotificationChipable
    {
        Action NotificationChipAlgorithUpdate { get; set; }
    }
}
