/*
 * Keeps a list of XcenterEquipment entries in an XML file in the Config folder under the
 * application start path. initialize writes a fixed list of ID strings, one entry each, replacing
 * any existing file, and ReadXcenterEquipmentFromFile reads the same list shape back. Both use
 * XmlSerializer for List<XcenterEquipment>, so the file holds exactly what that serializer writes
 * for the type.
 */
using System;
using System.Collections.Generic;
using SyveTra.GigabitSystem.Log;
using LCT.DataManager.XcenterBusiness.Model;
using System.IO;
using System.Xml.Serialization;

namespace LCT.DataManager.XcenterBusiness
{
    /// <summary>
    /// xml数据访问
    /// </summary>
    public class XcenterConfiginfoFile
    {
        /// <summary>
        /// 存储xml的地址
        /// </summary>
        private readonly string FILEPATH = System.Windows.Forms.Application.StartupPath + @"\Config\XcenterEquipment.xml";
        /// <summary>
        /// 装换为字符串
        /// </summary>
        /// <param name="brightness"></param>
        /// <returns></returns>
        private string ConvertToString(List<XcenterEquipment> brightness)
        {
            // Serializes into an in-memory stream, then reads the bytes back as a string for
            // File.WriteAllText.
            string xmlString = null;
            XmlSerializer serializer = new XmlSerializer(typeof(List<XcenterEquipment>));
            using (MemoryStream memoryStream = new MemoryStream())
            {
                serializer.Serialize(memoryStream, brightness);
                // Rewinding is required, since ReadToEnd would otherwise start at the end of the
                // written data and return an empty string.
                memoryStream.Position = 0;
                StreamReader reader = new StreamReader(memoryStream);
                xmlString = reader.ReadToEnd();
                reader.Dispose();
            }
            return xmlString;
        }

        public void initialize()
        {
            // Each string becomes one XcenterEquipment, in the listed order, with the value kept
            // exactly as written.
            string[] nowSenCardID = { "0x0001","0x0101","0x1101", "0x1102", "0x1101", "0x1109", "0x110C", "0x110D", "0x1107", "0x1108", "0x1105", "0x1103", "0x1116", "0x1115", "0x1104", "0x7109", "0x1308", "0x1180", "0x130E", "0x1302", "0x1307", "0x1309", "0x1305", "0x1106", "0x130C", "0x1113","0x1110","0x211D","0x1112" ,
                 "0x6204","0x621B","0x621C","0x621D","0x620D","0x620F","0x621E","0x6124","0x6218","0x6219","0x6126","0x6207","0x6208","0x6214","0x6212","0x621F","0x6220","0x6221","0x6222","0x6222","0x6224","0x6225","0x6226","0x6227","0x6228","0x6214","0x622E"
            ,"0x6215","0x6127","0x6229","0x622A","0x622B","0x622C","0x620B","0x620C","0x620E","0x6211","0x6127","0x6128","0x6213"};
            List<XcenterEquipment> xcenterEquipments = new List<XcenterEquipment>();
            foreach (string item in nowSenCardID)
                xcenterEquipments.Add(new XcenterEquipment(item));
            string xmlStr = ConvertToString(xcenterEquipments);
            // Replaces the whole file. The Config folder must already exist, or this throws.
            File.WriteAllText(FILEPATH, xmlStr);
        }
        /// <summary>
        /// 从文件中读取Xcenter设备列表
        /// </summary>
        /// <param name="XcenterEquipmentList"></param>
        /// <returns></returns>
        public bool ReadXcenterEquipmentFromFile(out List<XcenterEquipment> XcenterEquipmentList)
        {
            // Any failure, such as a missing file or malformed XML, is logged and gives false with
            // a null list. The finally block closes the stream on both paths.
            Stream stream = null;
            try
            {
                // FileMode.Open throws if the file is absent; initialize is what creates it.
                stream = new FileStream(FILEPATH, FileMode.Open);
                XmlSerializer serializer = new XmlSerializer(typeof(List<XcenterEquipment>));
                XcenterEquipmentList = (List<XcenterEquipment>)serializer.Deserialize(stream);
                return true;
            }
            catch (Exception ex)
            {
                XcenterEquipmentList = null;
                SystemLogCtrl.Error(ex.Message);
                return false;
            }
            finally
            {
                if (stream!= null)
                {
                    stream.Close();
                    stream.Dispose();
                }

            }
        }
    }
}
