using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Nova.SILayer.CommunicationProtocol;

namespace Nova.DMLayer.Object.Cabinet
{
    /// <summary>
    /// Reads a cabinet configuration file (rcfgx): a zip archive with a bin part (*.bin, the
    /// card's parameter blocks in the "RCCB" layout the command bundles use) and an XML part
    /// (*.xml, the cabinet description, e.g. its ModuleName).
    /// </summary>
    public class RcfgxFileHelper
    {
        /// <summary>
        /// A cabinet file as read: whether it is one, its blocks by card address, its XML part.
        /// </summary>
        public class RcfgxFileReadParam
        {
            /// <summary>The card addresses whose blocks a cabinet file carries.</summary>
            public static readonly List<uint> AddressList = new List<uint>
            {
                ThirdGenerationAddressMappingScanBoard.ScannerCapabilityParamAddr,
                ThirdGenerationAddressMappingScanBoard.ScannerCapabilityParamAddr + 0x400,
                ThirdGenerationAddressMappingScanBoard.LowGrayCorrectEnAddr,
                ThirdGenerationAddressMappingScanBoard.ModuleRunLineTableAddr,
                ThirdGenerationAddressMappingScanBoard.NewAutoFrequencyAddr,
                ThirdGenerationAddressMappingScanBoard.Module_ScanSequenceInfoAddr,
                ThirdGenerationAddressMappingScanBoard.ScanBoardRunLineTableAddr,
                ThirdGenerationAddressMappingScanBoard.SoftWareSpaceAddr,
                ThirdGenerationAddressMappingScanBoard.CabinetAddr,
                ThirdGenerationAddressMappingScanBoard.ScannerIrCanbinetCfgAddr,
                ThirdGenerationAddressMappingScanBoard.Scanner_2038SBlankOptimizationLevelAddr1,
                ThirdGenerationAddressMappingScanBoard.LightPlankFlashTopologyAddr,
                ThirdGenerationAddressMappingScanBoard.Register5359Addres,
                ThirdGenerationAddressMappingScanBoard.ScanCbbModeAddr,
            };

            public bool IsRcfgxFile { get; set; }

            public Dictionary<uint, byte[]> binData { get; set; }

            public byte[] xmlData { get; set; }

            /// <summary>The ModuleName the XML part gives; null without one.</summary>
            public string ModuleName { get; set; }
        }

        /// <summary>
        /// Reads the file; a missing name, a missing file or one that is not a cabinet file gives a
        /// param with IsRcfgxFile false (the cabinet is then read from the card).
        /// </summary>
        public static RcfgxFileReadParam ReadRcfgxFile(string fileName)
        {
            var param = new RcfgxFileReadParam();
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                return param;
            }
            try
            {
                using (ZipArchive zip = ZipFile.OpenRead(fileName))
                {
                    param.IsRcfgxFile = true;
                    ZipArchiveEntry bin = zip.Entries.FirstOrDefault(e => e.Name.EndsWith(".bin", StringComparison.OrdinalIgnoreCase));
                    ZipArchiveEntry xml = zip.Entries.FirstOrDefault(e => e.Name.EndsWith(".xml", StringComparison.OrdinalIgnoreCase));
                    param.binData = bin == null ? null : ParseBinData(ReadAll(bin));
                    param.xmlData = xml == null ? null : ReadAll(xml);
                }
                if (param.xmlData != null)
                {
                    param.ModuleName = XDocument.Parse(Encoding.UTF8.GetString(param.xmlData)).Descendants("ModuleName").FirstOrDefault()?.Value;
                }
            }
            catch (InvalidDataException)
            {
                param.IsRcfgxFile = false;
            }
            return param;
        }

        /// <summary>
        /// The blocks of an "RCCB" bin by card address (a later block at the same address replaces
        /// the earlier); null when the bin is not one.
        /// </summary>
        public static Dictionary<uint, byte[]> ParseBinData(byte[] bin)
        {
            const int header = 64, blockHeader = 32;
            if (bin == null || bin.Length < header || Encoding.ASCII.GetString(bin, 0, 4) != "RCCB")
            {
                return null;
            }
            var blocks = new Dictionary<uint, byte[]>();
            for (int at = header; at + blockHeader <= bin.Length;)
            {
                int length = BitConverter.ToInt32(bin, at);
                int dataLength = BitConverter.ToInt32(bin, at + 10);
                if (length < blockHeader || dataLength > length - blockHeader || at + length > bin.Length)
                {
                    return null;
                }
                byte[] data = new byte[dataLength];
                Array.Copy(bin, at + blockHeader, data, 0, dataLength);
                blocks[BitConverter.ToUInt32(bin, at + 6)] = data;
                at += length;
            }
            return blocks;
        }

        private static byte[] ReadAll(ZipArchiveEntry entry)
        {
            using (Stream stream = entry.Open())
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
