/*
 * Declares the receiving-card reads as a contract. Results come back in several shapes:
 * PackageReadResult, a raw byte, strings, a bool, or tuples pairing values.
 */
using System;
using Common.Public.Enums;
using ProtocalLibComomon;
using SI.ControllerMode.Equipment;

namespace ScanBoardAccessor
{
    /// <summary>
    /// The receiving-card reads of the selected connection's protocol (ProtocolLibV3ReadCommand or
    /// ProtocolLibV4ReadCommand): a cabinet's parameters, program versions, function list.
    /// </summary>
    public interface IParamReadCommand
    {
        byte IsSupportFlashOrProgram();

        Tuple<string, string> ReadCabIdBatId();

        PackageReadResult ReadFlashCheck();

        string ReadModuleId();

        string ReadModuleProgramVersion();

        bool ReadProgramVerInfo(MxControllerEquipment equip);

        Tuple<PackageResult, byte[]> ReadFunctionList();

        PackageReadResult ReadVideoSourceFormat();

        PackageReadResult ReadNCPCabinetType(AbstractEquipment abstractEquipment);

        PackageReadResult ReadLow_Effect();

        PackageReadResult ReadReceiverCardParam(AbstractEquipment abstractEquipment);

        /// <summary>
        /// Reads from a file whose kind is given by type; the equipment is optional here, unlike
        /// the overload above.
        /// </summary>
        PackageReadResult ReadReceiverCardParam(string fileName, ImportFileType type, AbstractEquipment abstractEquipment = null);

        /// <summary>
        /// Takes parameters already held as a byte array.
        /// </summary>
        PackageReadResult ReadReceiverCardParam(byte[] bin);
    }
}
