using System.Collections.Generic;
using Frame.Utilities.Helper;
using FrameWork.GlobalCommon.CommonApplication;

namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// A sending-card model that plays on its own (asynchronous): one entry of
    /// Config/AsynDevice.xml (ApplicationConstants.AsynDeviceFilePath).
    /// </summary>
    public class HardwareInfo
    {
        public ushort ModuleID { get; set; }

        /// <summary>The asynchronous models the program knows, read once from Config/AsynDevice.xml.</summary>
        public static class HardwareInfoList
        {
            private static readonly List<HardwareInfo> Models = Load();

            /// <summary>True for an asynchronous model: no single card of it can be addressed.</summary>
            public static bool IsAsynchronous(int moduleId)
            {
                return Models.Exists(m => m.ModuleID == moduleId);
            }

            private static List<HardwareInfo> Load()
            {
                List<HardwareInfo> models = new List<HardwareInfo>();
                XmlHelper.DeSerializeData(ApplicationConstants.AsynDeviceFilePath, ref models);
                return models;
            }
        }
    }
}
