/*
 * Loads a saved screen configuration file into the caller's display list through a
 * ScreenInfoAccessorNew built for the given card type and port, and returns the accessor's success
 * flag.
 */
using System.Collections.Generic;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.HWConfigAccessor.Accessors.CommonInfoAccessor;
using SyveTra.Message.Client;

namespace ScreenLineManager.FileOperation
{
    public class ScreenFileLoad
    {
        public bool Load(string fileName,NSCardType hwCardType,ILCTServerBaseProxy serverProxy, 
            string selectedPortName, ref List<ILEDDisplayInfo> loadedDisplayList)
        {
            ScreenInfoAccessorNew screenInfoAccessor = new ScreenInfoAccessorNew(serverProxy,(int)hwCardType,selectedPortName);
            GraphicsDVIPortInfo graphicsDviInf=new GraphicsDVIPortInfo();
            List<SenderModulationInfo> senderModulationInfo=new List<SenderModulationInfo>();
            // The DVI info and modulation list are filled by the load but stay local; only
            // loadedDisplayList, passed by ref, reaches the caller.
            return screenInfoAccessor.LoadDviScreenInfoFromFile(fileName, ref loadedDisplayList, ref graphicsDviInf, ref senderModulationInfo);
        }
    }
}
