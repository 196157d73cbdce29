using System.Collections.Generic;
using System.Linq;
using SyveTra.GigabitSystem.UI;

namespace SyveTra.GigabitSystem.HardwareUpdate
{
    public static class CommonMethod
    {
        /// <summary>The files a package configuration names, as shown to the user; false when it names none.</summary>
        public static bool GetFileInfoListFromDataPack(DataPackage dataPackage, out List<HWFileInfo> fileInfoList)
        {
            fileInfoList = dataPackage.FileConfigInfoList
                .Select(f => new HWFileInfo { FileName = f.FileName, FileLabel = f.FileLabel, Version = f.Version })
                .ToList();
            return fileInfoList.Count > 0;
        }
    }
}
