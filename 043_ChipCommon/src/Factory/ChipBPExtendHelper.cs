/*
 * Builds chip data-group extension objects (IBPDataGroupExtend) from a plugin assembly found at
 * run time. Both factory methods take the first path ending in ".dll" that
 * FileHelper.GetAllFilePath lists under ConstValue.BPDataGroupExtendDllPath, load it, and call
 * RetrunFrequency to pick a type marked with ChipPluginAttribute for the requested FreVerionEnum.
 * GeChipDataGroupExtend creates that type with its default constructor.
 * GeChipDataGroupExtendByJson deserializes JSON into it through JsonHelper.FromJson, and it caches
 * the loaded assembly by path in CommonConstValue.loadedAssemblies. Both methods log any exception
 * and return null instead of throwing.
 */
using ChipCommon.Attributes;
using ChipCommon.Interfaces;
using Common.Log;
using Common.Public.Enums;
using Nova.DMLayer.Object;
using Nova.ProductPlatform.Common.Helper;
using Nova.SampleFrameWork.Utilities.Helper;
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ChipCommon.Factory
{
    public  static class ChipBPExtendHelper
    {
        /// <summary>
        /// 根据频率版本创建扩展对象
        /// </summary>
        /// <param name="freVerionEnum"></param>
        /// <returns></returns>
        public static  IBPDataGroupExtend GeChipDataGroupExtend(FreVerionEnum freVerionEnum)
        {
            // Every failure inside this block is logged and becomes a null result, so callers must
            // check for null. This covers an empty listing, a load error, or a type-load error
            // from GetTypes.
            try
            {
                var dllDirectory = ConstValue.BPDataGroupExtendDllPath;
                // EndsWith here is case-sensitive, so a file ending in ".DLL" is not picked up.
                var dllDir = FileHelper.GetAllFilePath(dllDirectory).Where(x => x.EndsWith(".dll"));
                // With no matching file, ToList()[0] throws ArgumentOutOfRangeException, which
                // ends in the catch below. When several files match, only the first one listed is
                // used.
                var dllFilePath = dllDir.ToList()[0];

                Assembly assembly = Assembly.LoadFrom(dllFilePath);
                var type = RetrunFrequency(assembly, freVerionEnum);

                    if (type == null) return null;
                    // Creating by full name needs a public parameterless constructor. If the found
                    // type does not implement IBPDataGroupExtend, the as-cast yields null rather
                    // than throwing.
                    var obj = assembly.CreateInstance(type.FullName) as IBPDataGroupExtend;

                    return obj;
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "CodeChipFactoryHelper",
                    Content = $"GetDecodeChip Exception ={e.Message}",
                    ErrLevel = ErrLevel.Information,
                   
                });
                return null;
            }
        }
        /// <summary>
        ///根据Json得到扩展对象
        /// </summary>
        /// <param name="json"></param>
        /// <param name="freVerionEnum"></param>
        /// <returns></returns>
        public static IBPDataGroupExtend GeChipDataGroupExtendByJson(string json, FreVerionEnum freVerionEnum)
        {
            try
            {
                var dllDirectory = ConstValue.BPDataGroupExtendDllPath;
                var dllDir = FileHelper.GetAllFilePath(dllDirectory).Where(x => x.EndsWith(".dll"));
                var dllFilePath = dllDir.ToList()[0];
                Assembly assembly;
                // Assembly.Load(byte[]) yields a new assembly object on every call, so the
                // assembly is stored per file path. Later calls then reuse the same assembly and
                // the same plugin type.
                if (!CommonConstValue.loadedAssemblies.ContainsKey(dllFilePath))
                {
                    byte[] bytes = File.ReadAllBytes(dllFilePath);
                    assembly = Assembly.Load(bytes);
                    CommonConstValue.loadedAssemblies[dllFilePath] = assembly;
                }

                assembly = CommonConstValue.loadedAssemblies[dllFilePath];
                var type = RetrunFrequency(assembly, freVerionEnum);
                if (type == null)
                {
                    return null;
                }
                Type jsonType = typeof(JsonHelper);
                MethodInfo fromJsonMethod = jsonType.GetMethod("FromJson");
                // FromJson is generic, so it is closed over the plugin type found above. The JSON
                // is then deserialized straight into that concrete class rather than into the
                // interface.
                var closedFromJsonMethod = fromJsonMethod.MakeGenericMethod(new Type[] { type });
                // The static method is invoked with a null target. A result that does not
                // implement IBPDataGroupExtend becomes null through the as-cast.
                var obj = closedFromJsonMethod.Invoke(null, new object[] { json }) as IBPDataGroupExtend;

                return obj;
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "CodeChipFactoryHelper",
                    Content = $"GetChipByJson Exception ={e.Message}",
                    ErrLevel = ErrLevel.Information
                });
                return null;
            }
        }
        /// <summary>
        /// 返回程序集中的芯片插件类型
        /// </summary>
        /// <param name="assembly"></param>
        /// <returns></returns>
        public static Type RetrunFrequency(Assembly assembly)
        {
            // Returns the first type, in GetTypes order, that carries ChipPluginAttribute,
            // whatever its frequency version. Returns null when no type has the attribute.
            Type[] types = assembly.GetTypes();
            foreach (Type type in types)
            {
                // With inherit set to false, the attribute must be declared on the type itself; a
                // base class's attribute does not count.
                ChipPluginAttribute chipAttribute = type.GetCustomAttributes(typeof(ChipPluginAttribute), false).FirstOrDefault()
               as ChipPluginAttribute;
                if (chipAttribute != null)
                {
                    return type;
                }
            }
            return null;
        }
        /// <summary>
        /// 返回程序集中与频率版本匹配的芯片插件类型
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="freVerionEnum"></param>
        /// <returns></returns>
        public static Type RetrunFrequency(Assembly assembly, FreVerionEnum freVerionEnum)
        {
            Type[] types = assembly.GetTypes();

            foreach (Type type in types)
            {
                ChipPluginAttribute chipAttribute = type.GetCustomAttributes(typeof(ChipPluginAttribute), false).FirstOrDefault() as ChipPluginAttribute;
                if (chipAttribute == null)
                {
                    continue;
                }

                // MAX acts as a wildcard: the first attributed type is returned without looking at
                // VsFreqVersion.
                if (freVerionEnum == FreVerionEnum.MAX) return type;
                // Otherwise the first type whose VsFreqVersion equals the argument wins, and null
                // is returned when none match.
                if (chipAttribute.VsFreqVersion == freVerionEnum)
                {
                    return type;
                }
            }
            return null;
        }
    }
}
