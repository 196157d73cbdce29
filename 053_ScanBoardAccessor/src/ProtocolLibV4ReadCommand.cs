/*
 * Reads receiver-card settings over the fourth-generation protocol: each read sends a
 * PackageRequestV4 addressed by tag, offset and length through this object's own DataAccessor,
 * with packet checking turned on. The single-byte reads copy the result state every time but copy
 * the data only on success.
 */
using System;
using System.Collections.Generic;
using FourthGenProtocolLib;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using ProtocalLibComomon;
using SI.ControllerMode.Equipment;
using ScanBoardAccessor.CommonMode;

namespace ScanBoardAccessor
{
    public class ProtocolLibV4ReadCommand : IParamReadCommand
    {
        /// <summary>
        /// Created with the instance; SendScanBoardParameters.SetCommand does not hand this object
        /// its Accessor.
        /// </summary>
        public IDataAccessor dataAccessor = new DataAccessor();
        public List<PackageRequestV4> tlvBinPackage = new List<PackageRequestV4>();

        /// <summary>
        /// Each access returns the shared receiver card from CommonConstValue.
        /// </summary>
        public Nova.DMLayer.Object.ScanBoard.ReceiverCard card { get { return CommonConstValue.Instance.ReceiverCardInstance; } }

        public byte IsSupportFlashOrProgram()
        {
            throw new NotImplementedException();
        }

        public Tuple<string, string> ReadCabIdBatId()
        {
            throw new NotImplementedException();
        }

        public PackageReadResult ReadFlashCheck()
        {
            throw new NotImplementedException();
        }

        public string ReadModuleId()
        {
            throw new NotImplementedException();
        }

        public string ReadModuleProgramVersion()
        {
            throw new NotImplementedException();
        }

        public bool ReadProgramVerInfo(MxControllerEquipment equip)
        {
            return false;
        }

        public Tuple<PackageResult, byte[]> ReadFunctionList()
        {
            // Offset -1 on tag 1 reads 128 bytes, and the function list is the 64 bytes starting
            // at byte 10, so Data must hold at least 74 bytes or Array.Copy throws.
            PackageReadResult result = dataAccessor.ReadData(new PackageRequestV4() { Offset = -1, TagAddr = 1, Length = 128 }, isPacketCheckEnable: true);

            // A failed read or a null payload returns the state with a null array.
            if (result.State != PackageResult.Success || result.Data == null)
                return new Tuple<PackageResult, byte[]>(result.State, null);

            byte[] buff = new byte[64];

            Array.Copy(result.Data, 10, buff, 0, 64);

            return new Tuple<PackageResult, byte[]>(result.State, buff);
        }

        public PackageReadResult ReadVideoSourceFormat()
        {
            PackageReadResult packageReadResult = new PackageReadResult();

            // Reads one byte at offset 263 of tag 160; ReadLow_Effect reads offset 473 of the same
            // tag.
            PackageReadResult result = dataAccessor.ReadData(new PackageRequestV4() { Offset = 263, TagAddr = 160, Length = 1 },isPacketCheckEnable:true);

            packageReadResult.State = result.State;

            if (result.State == PackageResult.Success)
            {
                packageReadResult.Data = result.Data;
            }

            return packageReadResult;
        }

        public PackageReadResult ReadNCPCabinetType(AbstractEquipment abstractEquipment)
        {
            return null;
        }

        public PackageReadResult ReadLow_Effect()
        {
            PackageReadResult packageReadResult = new PackageReadResult();

            PackageReadResult result = dataAccessor.ReadData(new PackageRequestV4() { Offset = 473, TagAddr = 160, Length = 1 },isPacketCheckEnable:true);

            packageReadResult.State = result.State;

            if (result.State == PackageResult.Success)
            {
                packageReadResult.Data = result.Data;
            }

            return packageReadResult;
        }

        public PackageReadResult ReadReceiverCardParam(AbstractEquipment abstractEquipment = null)
        {
            return null;
        }

        public PackageReadResult ReadReceiverCardParam(string fileName)
        {
			return null;
		}

        public PackageReadResult ReadReceiverCardParam(string fileName, Common.Public.Enums.ImportFileType type, AbstractEquipment abstractEquipment = null)
        {
          
            throw new NotImplementedException();
        }

        public PackageReadResult ReadReceiverCardParam(byte[] bin)
        {
            throw new NotImplementedException();
        }
    }
}
