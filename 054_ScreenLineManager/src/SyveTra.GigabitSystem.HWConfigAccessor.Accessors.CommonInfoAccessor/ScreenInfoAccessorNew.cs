using System;
using System.Collections.Generic;
using System.IO;
using Nova.Lct.Framework.Common;
using SendCardManager;
using SyveTra.GigabitSystem.Common;
using SyveTra.Message.Client;

namespace SyveTra.GigabitSystem.HWConfigAccessor.Accessors.CommonInfoAccessor
{
    /// <summary>Reads a screen configuration from its file or from the sending card that stores it.</summary>
    public class ScreenInfoAccessorNew
    {
        private readonly ILCTServerBaseProxy _serverProxy;
        private readonly string _portName;

        public ScreenInfoAccessorNew(ILCTServerBaseProxy serverProxy, int hwCardType, string portName)
        {
            _serverProxy = serverProxy;
            _portName = portName;
        }

        /// <summary>False when the file cannot be read or is no screen configuration.</summary>
        public bool LoadDviScreenInfoFromFile(string fileName, ref List<ILEDDisplayInfo> displayList,
            ref GraphicsDVIPortInfo graphicsDviInf, ref List<SenderModulationInfo> senderModulationInfo)
        {
            ScreenDviInfoObj config;
            try
            {
                using (FileStream stream = File.OpenRead(fileName))
                {
                    config = ScreenDviInfoObj.FromStream(stream);
                }
            }
            catch (IOException)
            {
                return false;
            }
            if (config == null)
            {
                return false;
            }
            displayList = config.DisplayInfoList;
            graphicsDviInf = config.Graphics;
            return true;
        }

        /// <summary>
        /// The configuration the first sending card stores (a ScreenDviInfoObj, with no screens
        /// when it stores none); Fail when the card does not answer or holds no configuration.
        /// </summary>
        public ResultData LoadDviScreenInfoFromHW()
        {
            byte[] length = SenderAccess.Read(_serverProxy, _portName, 0, SenderAccess.ScreenInfo, 4);
            byte[] data = length == null ? null
                : SenderAccess.Read(_serverProxy, _portName, 0, SenderAccess.ScreenInfo + 4, BitConverter.ToInt32(length, 0));
            ScreenDviInfoObj config = data == null ? null
                : data.Length == 0 ? new ScreenDviInfoObj() : ScreenDviInfoObj.FromStream(new MemoryStream(data));
            return new ResultData
            {
                ReplyPackageResult = config != null ? ReplyPackageResult.Success : ReplyPackageResult.Fail,
                GetDataObject = config
            };
        }
    }
}
