using System;
using Nova.Message.Common;

namespace Nova.Equipment.Protocol.TGProtocol
{
    /// <summary>The distributor (hub) requests and the function-card and distributor replies.</summary>
    public static partial class TGProtocolParser
    {
        /// <summary>Source address of the LED control system.</summary>
        private const byte DistributeSourceAddr = 254;

        /// <summary>Device-type byte of a distributor (hub), as in 042's packet table.</summary>
        private const byte DistributorType = 3;

        // Distributor registers. The base parameters start at 0x02000000 (042 protocol/distribute.txt);
        // the tree holds no more of the distributor's map, so the FPGA registers follow the
        // receiving card's FPGA version register (0x08000000, 042 protocol/scanner.txt).
        private const uint DistributeModelAddr = 0x02000000;
        private const int DistributeModelLength = 2;
        private const uint FPGAVersionAddr = 0x08000000;
        private const int FPGAVersionLength = 4;
        private const uint FPGADescriptionAddr = 0x08000010;
        private const int FPGADescriptionLength = 32;
        private const uint GoldenFPGAVersionAddr = 0x08000100;
        private const uint FPGAProgramAddr = 0x10000000;
        private const uint StoreFpgaAppAddr = 0x0A000000;
        private const uint StoreFpgaBootAddr = 0x0A000010;

        #region Distributor

        /// <summary>Reads the distributor's model ID (2 bytes, low byte first).</summary>
        public static PackageRequestReadData Distribute_ReadDistributeModle(string portName, byte senderAddr, byte portAddr,
            ushort distributeAddr, int timeout, string tag, BeginPackageRequestEventHandler beginRequest,
            CompletePackageRequestEventHandler completeRequest)
        {
            return ReadDistribute(portName, senderAddr, portAddr, distributeAddr, DistributeModelAddr, DistributeModelLength,
                timeout, tag, beginRequest, completeRequest);
        }

        /// <summary>Reads the version of the FPGA program in the application area (4 bytes, major first).</summary>
        public static PackageRequestReadData Distribute_ReadFuncCardFPGAVersion(string portName, byte senderAddr, byte portAddr,
            ushort distributeAddr, int timeout, string tag, BeginPackageRequestEventHandler beginRequest,
            CompletePackageRequestEventHandler completeRequest)
        {
            return ReadDistribute(portName, senderAddr, portAddr, distributeAddr, FPGAVersionAddr, FPGAVersionLength,
                timeout, tag, beginRequest, completeRequest);
        }

        /// <summary>Reads the FPGA program's description (UTF-8 text, ended by a 0 byte when shorter than the area).</summary>
        public static PackageRequestReadData Distribute_ReadDistributeFPGADescription(string portName, byte senderAddr,
            byte portAddr, ushort distributeAddr, int timeout, string tag, BeginPackageRequestEventHandler beginRequest,
            CompletePackageRequestEventHandler completeRequest)
        {
            return ReadDistribute(portName, senderAddr, portAddr, distributeAddr, FPGADescriptionAddr, FPGADescriptionLength,
                timeout, tag, beginRequest, completeRequest);
        }

        /// <summary>Reads the version of the FPGA program in the golden (boot) area.</summary>
        public static PackageRequestReadData Distribute_ReadGoldenFPGAVersion(string portName, byte senderAddr, byte portAddr,
            ushort distributeAddr, int timeout, string tag, BeginPackageRequestEventHandler beginRequest,
            CompletePackageRequestEventHandler completeRequest)
        {
            return ReadDistribute(portName, senderAddr, portAddr, distributeAddr, GoldenFPGAVersionAddr, FPGAVersionLength,
                timeout, tag, beginRequest, completeRequest);
        }

        /// <summary>Sends an FPGA program file into the distributor's program area, offset bytes in.</summary>
        public static PackageRequestWriteFile Distribute_SetDistributeFPGAData(string portName, byte senderAddr, byte portAddr,
            ushort distributeAddr, int timeout, string tag, bool isHighPriority, string fileNameWithPath, int offset,
            BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest)
        {
            uint address = FPGAProgramAddr + (uint)offset;
            return new PackageRequestWriteFile(portName, DistributeSourceAddr, senderAddr, DistributorType, portAddr, distributeAddr,
                (ushort)(address >> 16), (ushort)address, PackageBase.DoNothingWhenTimeoutOrError, timeout, tag, isHighPriority,
                fileNameWithPath, beginRequest, completeRequest);
        }

        /// <summary>Has the distributor store the program it has received in its application area, if it is of the model given.</summary>
        public static PackageRequestWriteData Distribute_SetStoreFpgaAppProgram(string portName, byte senderAddr, byte portAddr,
            ushort distributeAddr, int timeout, string tag, bool isHighPriority, int distributeModel,
            BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest)
        {
            return WriteDistributeModel(portName, senderAddr, portAddr, distributeAddr, StoreFpgaAppAddr, timeout, tag, isHighPriority,
                distributeModel, beginRequest, completeRequest);
        }

        /// <summary>Has the distributor store its program in the golden (boot) area, if it is of the model given.</summary>
        public static PackageRequestWriteData Distribute_SetStoreFpgaBootProgram(string portName, byte senderAddr, byte portAddr,
            ushort distributeAddr, int timeout, string tag, bool isHighPriority, int distributeModel,
            BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest)
        {
            return WriteDistributeModel(portName, senderAddr, portAddr, distributeAddr, StoreFpgaBootAddr, timeout, tag, isHighPriority,
                distributeModel, beginRequest, completeRequest);
        }

        private static PackageRequestReadData ReadDistribute(string portName, byte senderAddr, byte portAddr,
            ushort distributeAddr, uint address, int length, int timeout, string tag,
            BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest)
        {
            return new PackageRequestReadData(portName, DistributeSourceAddr, senderAddr, DistributorType, portAddr, distributeAddr,
                (ushort)(address >> 16), (ushort)address, PackageBase.DoNothingWhenTimeoutOrError, timeout, tag, length,
                beginRequest, completeRequest);
        }

        private static PackageRequestWriteData WriteDistributeModel(string portName, byte senderAddr, byte portAddr,
            ushort distributeAddr, uint address, int timeout, string tag, bool isHighPriority, int distributeModel,
            BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest)
        {
            byte[] data = { (byte)distributeModel, (byte)(distributeModel >> 8) };
            return new PackageRequestWriteData(portName, DistributeSourceAddr, senderAddr, DistributorType, portAddr, distributeAddr,
                (ushort)(address >> 16), (ushort)address, PackageBase.DoNothingWhenTimeoutOrError, timeout, tag, isHighPriority,
                data, data.Length, beginRequest, completeRequest);
        }

        #endregion

        #region Function card and distributor replies

        /// <summary>The model ID of a model reply (low byte first); false when the reply holds too few bytes.</summary>
        public static bool FuncCard_ParseFuncCardModle(PackageRequestReadData request, out int modle)
        {
            modle = 0;
            if (!HasData(request, DistributeModelLength))
            {
                return false;
            }
            modle = request.Data[0] | (request.Data[1] << 8);
            return true;
        }

        /// <summary>The version of an application-area version reply, its first byte highest.</summary>
        public static bool FuncCard_ParseFuncCardFPGAVersion(PackageRequestReadData request, out int version)
        {
            return ParseVersion(request, out version);
        }

        /// <summary>The version of a golden-area version reply, its first byte highest.</summary>
        public static bool FuncCard_ParseGoldenFPGAVersion(PackageRequestReadData request, out int version)
        {
            return ParseVersion(request, out version);
        }

        /// <summary>The bytes of a description reply and the length of its text (up to the first 0 byte).</summary>
        public static bool FuncCard_ParseFuncCardFPGADescription(PackageRequestReadData request, out byte[] description,
            out int length)
        {
            description = null;
            length = 0;
            if (!HasData(request, 1))
            {
                return false;
            }
            description = request.Data;
            length = Array.IndexOf(description, (byte)0);
            if (length < 0)
            {
                length = description.Length;
            }
            return true;
        }

        private static bool ParseVersion(PackageRequestReadData request, out int version)
        {
            version = 0;
            if (!HasData(request, FPGAVersionLength))
            {
                return false;
            }
            for (int i = 0; i < FPGAVersionLength; i++)
            {
                version = (version << 8) | request.Data[i];
            }
            return true;
        }

        private static bool HasData(PackageRequestReadData request, int length)
        {
            return request != null && request.Data != null && request.Data.Length >= length;
        }

        #endregion
    }
}
