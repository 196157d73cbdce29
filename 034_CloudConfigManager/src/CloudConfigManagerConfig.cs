/*
 * Stores settings in an XML file under the common config folder, through static get, set and
 * refresh calls on one shared instance. Its single declared key remembers the explorer tree's
 * current path and defaults to C:\.
 */
using Nova.Lct.Framework.Common.Config;
using SyveTra.GigabitSystem.Common;

namespace CloudConfigManager
{
    /// <summary>
    /// 记录最后打开的文件路径配置
    /// </summary>
    public sealed class CloudConfigManagerConfig : BaseConfig
    {
        private static string[,] configArray =
        {
          // {Key, DefaultVaule}
            { "ExplorerTreeCurrentPath","C:\\" }
        };

        public CloudConfigManagerConfig(string _xmlpath) :
            base(_xmlpath, configArray)
        {
        }

        public static string GetSetting(string key)
        {
            return s_configs.GetValue(key);
        }

        public static void SetSetting(string key, string value)
        {
            s_configs.SetValue(key, value);
        }

        public static void RefreshConifgs()
        {
            s_configs._RefreshConifgs();
        }

        /// <summary>
        /// Static initializers run in textual order, so configArray is already filled when this
        /// instance is built from it.
        /// </summary>
        private static CloudConfigManagerConfig s_configs =
                    new CloudConfigManagerConfig(string.Format("{0}\\{1}",
                            ConstValue.CONFIG_FOLDER,
                            "CloudConfigManagerConfig.xml"));
    }
}
