/*
 * Declares the receiving-card command set as a contract, so callers hold one reference whichever
 * protocol implementation is chosen. Most members return a PackageResult, and a few return nothing
 * or an int. Many share the trailing optional parameters isPublicD, listEquip and isBroad, which
 * default to true, null and false when omitted.
 */
using System;
using System.Collections.Generic;
using Common.Public.Enums;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.ScanBoard;
using ProtocalLibComomon;
using SI.ControllerMode.Equipment;

namespace ScanBoardAccessor
{
    /// <summary>
    /// The receiving-card commands of the selected connection's protocol (ProtocolLibV3Command or
    /// ProtocolLibV4Command): whole parameter sets, single settings and solidification.
    /// </summary>
    public interface IParamCommand
    {
        /// <summary>
        /// Returns void, so the caller gets no PackageResult to check after it.
        /// </summary>
        void SendFixVlaue(float data);

        PackageResult SendNomalBright(float brightPercent);

        PackageResult SendGamma(double gammaValue, bool inCabinet);

        PackageResult SendTestFrame(byte testValue);

        /// <summary>
        /// All extra parameters here have defaults, so a call passing only a byte binds to the
        /// one-parameter overload above, not this one; C# prefers the candidate that omits no
        /// optional argument.
        /// </summary>
        PackageResult SendTestFrame(byte testValue, List<AbstractEquipment> listEquip = null, bool isBroad = false);

        PackageResult SendNomalTestFrame();

        /// <summary>
        /// A call with no arguments binds to the parameterless overload above, for the same reason.
        /// </summary>
        PackageResult SendNomalTestFrame(List<AbstractEquipment> listEquip = null, bool isBroad = false);

        PackageResult SendBlackTestFrame(bool isBlack);

        /// <summary>
        /// Takes a single AbstractEquipment, not a list; a call passing only isBlack binds to the
        /// overload above.
        /// </summary>
        PackageResult SendBlackTestFrame(bool isBlack, AbstractEquipment Equip = null, bool isBroad = false);

        PackageResult SendLockTestFrame(bool isLock);

        PackageResult SendFrequency(int frequency);

        /// <summary>
        /// isNCP comes first here but last in SendScanBordSmartParam, so positional boolean
        /// arguments do not carry over between the two.
        /// </summary>
        PackageResult SendScanBord(bool isNCP = false, bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false, bool isSend = true);

        PackageResult SendScanBordSmartParam(bool isSmart, bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false, bool isNCP = false);

        PackageResult SetMutiModeData(bool isNCP = false, bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false);

        PackageResult SendFrequencyData(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false);

        /// <summary>
        /// With no argument, filename is the empty string.
        /// </summary>
        void SaveCommand(string filename = "");

        PackageResult SetSmartMode(SmartSetMode smartMode);

        PackageResult SetOEPority(ModuleOEPolarityType OEPority);

        PackageResult SetKillMode(KillMode killMode);

        PackageResult SetSerialRGBCode(byte data);

        PackageResult SetScancbbRGBCode(byte data);

        PackageResult SetConcurrentRGBCode(byte data);

        PackageResult SetDataGroupInModule(byte dataGroup);

        PackageResult ReloadScanParamFromSpiFlash();

        PackageResult SetDataGroupSequenceInModule(byte[] dataGroupSequence);

        PackageResult SetRowsCtrlByDataGroupInModule(byte[] rowsCtrlByDataGroup);

        PackageResult SetStartPositionOfDataGroupInModule(byte[] startPositionOfDataGroup);

        PackageResult SeModuleDataDirectionType(ModuleDataDirectionType dataDirectionType);

        PackageResult SetModulePointTable(byte[] data);

        PackageResult SetSmartModeGenerateLineTable();

        PackageResult SendParamBeforeDistribute(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false);

        PackageResult SolidParam(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false, byte[] data = null);

        PackageResult SendCustomGamma(int[] gammaValue);

        PackageResult SendChipRegisterData(byte[] data, uint offset);

        PackageResult SendFailEliminationEn(byte[] data);

        PackageResult SendSmartDrawPoint(byte[] data);

        PackageResult SendFailEliminationCommand(byte[] data);

        PackageResult SendSmartColorEn(byte[] data, uint tag);

        PackageResult SendRegisterResetCommand(byte[] data);

        PackageResult UpdateState();

        /// <summary>
        /// Called with no arguments, it sends gamma 2.35 with gammatype 3.
        /// </summary>
        PackageResult UpdateGamma(float gamma = 2.35f, int gammatype = 3);

        /// <summary>
        /// These three return an int for the given card rather than a PackageResult.
        /// </summary>
        int GetSolidTime(ReceiverCard card);

        int GetCalibrationSolidTime(ReceiverCard card);

        int GetCalibrationSolidOverTime(ReceiverCard card);

        void DataGroupControl(int dataGroup);

        /// <summary>
        /// Takes one equipment rather than a list, and isClose defaults to true.
        /// </summary>
        PackageResult SendGroupMapping(Dictionary<int, bool> dic, bool isPublicD = true, AbstractEquipment equip = null, bool isBroad = false, bool isClose = true);
    }
}
