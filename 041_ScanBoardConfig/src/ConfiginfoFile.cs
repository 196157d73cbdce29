/*
 * Loads XML configuration from disk with XmlSerializer, either as one DataPackage or as a list of
 * ScanBordInfo records. Both readers open the file read-only while letting other readers share it.
 * On success they return true with the deserialized object. On any exception they log the message,
 * set the out value to null and return false. The stream is closed in the finally block on either
 * path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SyveTra.GigabitSystem.Common;
using System.Xml.Serialization;
using SyveTra.GigabitSystem.Log;
using System.Windows.Forms;

namespace ScanBoardConfig
{
    public static class ConfiginfoFile
    {
        /// <summary>
        /// Built from the executable's startup directory with a trailing backslash, so a file name
        /// can be appended directly to form a full path.
        /// </summary>
        public static readonly string ProgramDataPath = Application.StartupPath + "\\Config\\";

        /// <summary>
        /// 接收卡配置信息链表
        /// </summary>
        private static List<ScanBordInfo> _scanBordInfoList = new List<ScanBordInfo>();
        

        /// <summary>
        /// 从配置信息文件中读取到系统数据中
        /// </summary>
        /// <param name="strFilePath"></param>
        /// <param name="dataPackage"></param>
        /// <returns></returns>
        public static bool ReadFromConfigFile(string strFilePath, out DataPackage dataPackage)
        {
            Stream stream = null;
            try
            {
                stream = new FileStream(strFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                var serializer = new XmlSerializer(typeof(DataPackage));
                dataPackage = (DataPackage)serializer.Deserialize(stream);
                return true;
            }
            catch (Exception ex)
            {
                // An out parameter must be assigned on every path, so callers should check the
                // returned bool before touching dataPackage.
                dataPackage = null;
                SystemLogCtrl.Error(ex.Message);
                return false;
            }
            finally
            {
                // The stream is still null when the FileStream constructor itself threw, for
                // example because the file is missing.
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
            }
        }

        public static bool ReadScanBordInfoFromFile(string strFilePath, out List<ScanBordInfo> scanBordInfoList)
        {
            Stream stream = null;
            try
            {
                stream = new FileStream(strFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                // For List<ScanBordInfo>, XmlSerializer expects the root element it generates for
                // that type, ArrayOfScanBordInfo, with one ScanBordInfo child per record.
                var serializer = new XmlSerializer(typeof(List<ScanBordInfo>));
                scanBordInfoList = (List<ScanBordInfo>)serializer.Deserialize(stream);
                return true;
            }
            catch (Exception ex)
            {
                scanBordInfoList = null;
                SystemLogCtrl.Error(ex.Message);
                return false;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
            }
        }
    }
}
