using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using FrameWork.GlobalCommon.CommonApplication;

namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// A hardware model that answers asynchronously: one entry of the table
    /// ApplicationConstants.AsynDeviceFilePath (Config/AsynDevice.xml).
    /// </summary>
    public class HardwareInfo
    {
        private static HardwareInfoTable _hardwareInfoList;

        public ushort ModuleID { get; set; }

        /// <summary>The table, read once; empty when the file is missing or unreadable.</summary>
        public static HardwareInfoTable HardwareInfoList
        {
            get
            {
                if (_hardwareInfoList == null)
                {
                    var table = new HardwareInfoTable();
                    try
                    {
                        using (var stream = File.OpenRead(ApplicationConstants.AsynDeviceFilePath))
                        {
                            table.AddRange((List<HardwareInfo>)new XmlSerializer(typeof(List<HardwareInfo>)).Deserialize(stream));
                        }
                    }
                    catch (IOException)
                    {
                    }
                    catch (System.InvalidOperationException)
                    {
                    }
                    _hardwareInfoList = table;
                }
                return _hardwareInfoList;
            }
        }

        public class HardwareInfoTable : List<HardwareInfo>
        {
            public bool IsAsynchronous(int moduleId)
            {
                return Exists(h => h.ModuleID == moduleId);
            }
        }
    }
}
