/*
 * Finds a scan board name for a module ID. Two special IDs skip the lookup. Other IDs are searched
 * in an XML list read from ApplicationConstants.ScanBordInfoConfig. When the ID is special, the
 * file cannot be read, the list is empty or no entry matches, the name is parsed out of the remark
 * string instead. The file is read again on every call, and nothing is cached.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using FrameWork.GlobalCommon.CommonApplication;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using Singleton;

namespace SI.ControllerMode.Device
{
    public class ScanBoardProgramVersionReader : NormalSingleton<ScanBoardProgramVersionReader>
    {
        /// <summary>
        /// Every path that does not find a matching entry falls back to parsing strRemark. So the
        /// result is never null, though it may be empty.
        /// </summary>
        public string GetScanBoardNameByModuleID(int moduleID, string strRemark)
        {
            // For module IDs 18000 and 18437, the remark is used even if the file has an entry for
            // them.
            if (SameScanBordMouleID(moduleID))
                return GetScanBoardNameFromRemakInfo(strRemark);

            List<ScanBordInfo> scanBordInfo;
            ReadScanBordInfoFromFile(ApplicationConstants.ScanBordInfoConfig, out scanBordInfo);

            if (scanBordInfo == null || scanBordInfo.Count == 0)
                return GetScanBoardNameFromRemakInfo(strRemark);

            // The first entry with an equal ModuleID wins, so later duplicates are ignored.
            foreach (ScanBordInfo item in scanBordInfo)
            {
                if (item.ModuleID == moduleID)
                    return item.ScanBordName;
            }
            return GetScanBoardNameFromRemakInfo(strRemark);
        }

        /// <summary>
        /// Returns the text between the first space and the first underscore after it. For "V1
        /// ABC_2", the space is at 2 and the underscore at 6, giving Substring(3, 3) = "ABC". With
        /// no space, spaceIndex is -1, so parsing starts at index 0.
        /// </summary>
        private string GetScanBoardNameFromRemakInfo(string remark)
        {
            string scanBoardName = "";

            if (string.IsNullOrEmpty(remark))
                return "";

            int spaceIndex = remark.IndexOf(" ");
            int downLineIndex = remark.IndexOf("_");

            // Returns empty when there is no underscore, or when it comes before or right after
            // the space. For "A_B C", 1 <= 4, so the result is "".
            if (downLineIndex <= (spaceIndex + 1))
                return scanBoardName;

            scanBoardName = remark.Substring((spaceIndex + 1), (downLineIndex - (spaceIndex + 1)));

            return scanBoardName;
        }

        private bool SameScanBordMouleID(int moduleID)
        {
            switch (moduleID)
            {
                case 18000:
                case 18437:
                    return true;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Returns true and the parsed list, or false with a null list after writing the exception
        /// message to the debug output. The stream is closed in finally on both paths.
        /// </summary>
        public static bool ReadScanBordInfoFromFile(string strFilePath, out List<ScanBordInfo> scanBordInfoList)
        {
            Stream r = null;
            try
            {
                r = new FileStream(strFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                XmlSerializer x = new XmlSerializer(typeof(List<ScanBordInfo>));
                // DTD processing is prohibited and no resolver is set, so a document with a
                // DOCTYPE throws and takes the false path.
                XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (XmlReader reader = XmlReader.Create(r, settings))
                {
                    scanBordInfoList = (List<ScanBordInfo>)x.Deserialize(reader);
                }

                return true;
            }
            catch (Exception e)
            {
                scanBordInfoList = null;
                Debug.WriteLine(e.Message);
                return false;
            }
            finally
            {
                if (r != null)
                {
                    r.Close();
                    r.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// One element of the list file; its members are matched by element name. The lookup above
    /// reads only ModuleID and ScanBordName.
    /// </summary>
    [Serializable]
    public class ScanBordInfo
    {
        [XmlElement]
        public int ModuleID { get; set; }

        [XmlElement]
        public string ScanBordName { get; set; }

        /// <summary>
        /// 是否支持字库
        /// </summary>
        /// <value><c>true</c> if this instance is support font lib; otherwise, <c>false</c>.</value>
        [XmlElement]
        public bool IsSupportFontLib { get; set; }

        /// <summary>
        /// 是否支持Gamam表
        /// </summary>
        /// <value><c>true</c> if this instance is support gamma table; otherwise, <c>false</c>.</value>
        [XmlElement]
        public bool IsSupportGammaTable { get; set; }

        /// <summary>
        /// 是否支持功能表
        /// </summary>
        /// <value><c>true</c> if this instance is support function table; otherwise, <c>false</c>.</value>
        [XmlElement]
        public bool IsSupportFunctionTable { get; set; }

        [XmlElement]
        public int Onload8Bit16GroupPoint { get; set; }

        [XmlElement]
        public int Onload8Bit32GroupPoint { get; set; }

        [XmlElement]
        public int Onload8Bit64GroupPoint { get; set; }

        [XmlElement]
        public int Onload10Bit16GroupPoint { get; set; }

        [XmlElement]
        public int Onload10Bit32GroupPoint { get; set; }

        [XmlElement]
        public int Onload10Bit64GroupPoint { get; set; }

        [XmlElement]
        public int Onload12Bit16GroupPoint { get; set; }

        [XmlElement]
        public int Onload12Bit32GroupPoint { get; set; }

        [XmlElement]
        public int Onload12Bit64GroupPoint { get; set; }
    }
}
