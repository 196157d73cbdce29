using System;
using System.IO;

namespace Common.Params
{
    /// <summary>
    /// Files and folders the program reads and writes, under the program folder.
    /// </summary>
    public class ConstPathValue
    {
        /// <summary>
        /// The settings file ToolConfig loads and saves.
        /// </summary>
        public static readonly string APPLICATION_CONFIG_FILE = ConstValue.CONFIG_FOLDER + "ApplicationConfig.xml";

        /// <summary>
        /// The folder sent commands are logged to, without a trailing separator.
        /// </summary>
        public static readonly string CMDFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Command");

        /// <summary>
        /// The folder that holds the encrypted image-quality file.
        /// </summary>
        public static readonly string EncryTempDic = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Temp\Encry");

        /// <summary>
        /// The encrypted image-quality result file.
        /// </summary>
        public static readonly string ImageQualityPath = Path.Combine(EncryTempDic, "ImageQuality.dat");
    }
}
