/*
 * Loads chip plugin assemblies from a folder named after the chip under ConstValue.CodeChipDllPath
 * and returns an IDecodeChipCommon instance, or null on failure. GetDecodeChip scans every DLL
 * there through a MEF directory catalog and creates an instance of a type assignable to
 * IDecodeCbbInterface. GetChipByJson loads the first DLL from its bytes and caches it in the
 * shared CommonConstValue.loadedAssemblies map keyed by path. It then uses RetrunFrequency to find
 * the type marked with ChipPluginAttribute and deserializes the JSON into that type. Both methods
 * log failures through LogHelper and never throw to the caller.
 */
using ChipCommon.Interfaces;
using Common.Log;
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ChipCommon.Factory
{
    /// <summary>
    /// 编码芯片 工厂
    /// </summary>
    public class CodeChipFactoryHelper
    {
        /// <summary>
        /// 解码芯片 公用 集合
        /// </summary>
        /// <param name="codeChipName"></param>
        /// <returns></returns>
        public static IDecodeChipCommon GetDecodeChip(string codeChipName)
        {
            try
            {
                IDecodeChipCommon chipCommon = null;

                // The chip name is joined to the base path with a backslash. A missing folder
                // makes the DirectoryCatalog constructor throw, and the outer catch then returns
                // null.
                string dirName = ConstValue.CodeChipDllPath + "\\" + codeChipName;
                var directoryCatalog = new System.ComponentModel.Composition.Hosting.DirectoryCatalog(dirName, "*.dll");
                var assemblyFiles = directoryCatalog.LoadedFiles.ToList();
                // 逐一加载
                assemblyFiles.ForEach(file =>
                {
                    try
                    {
                        // Each file that reaches the assignment below replaces chipCommon, so the
                        // result comes from the last file processed.
                        Assembly assembly = Assembly.LoadFrom(file);
                        var typeAssembly = assembly.GetTypes().ToList();
                        // If a file has no type assignable to IDecodeCbbInterface, type is null
                        // and the next line throws. The inner catch only logs that file and moves
                        // on to the next one.
                        var type = typeAssembly.FirstOrDefault(m => typeof(Nova.SILayer.HardwareWrapper.IDecodeCbbInterface).IsAssignableFrom(m));
                        // The instance is cast to IDecodeChipCommon with as, so a type that does
                        // not implement it sets chipCommon back to null.
                        chipCommon = assembly.CreateInstance(type.FullName) as IDecodeChipCommon;
                    }
                    catch (Exception ex)
                    {
                        string exMsg = string.Format("ChipReverberator Composite chip data failure : {0}", ex.Message.ToString());
                        LogHelper.WriteLog(new MsgInfo { Caption = "CodeChipFactoryHelper", Content = "GetDecodeChip Exception =" + exMsg, ErrLevel = ErrLevel.Error });
                    }
                });
                return chipCommon;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "CodeChipFactoryHelper", Content = "GetDecodeChip Exception =" + ex.Message, ErrLevel = ErrLevel.Error });
                return null;
            }
        }

        /// <summary>
        /// 解码芯片---动态获取解码芯片
        /// </summary>
        /// <param name="codeChipName"></param>
        /// <returns></returns>
        public static IDecodeChipCommon GetChipByJson(string json, string codeChipName)
        {
            try
            {
                string dirName = ConstValue.CodeChipDllPath + "\\" + codeChipName;
                var dllLists = Nova.SampleFrameWork.Utilities.Helper.FileHelper.GetAllFilePath(dirName).Where(x => x.EndsWith(".dll"));
                // Only the first .dll path returned is used. An empty folder throws on index 0,
                // and the method then returns null.
                var dllPath = dllLists.ToList()[0];
                // The assembly is loaded from its bytes and cached by path. Later calls reuse the
                // cached assembly, because loading the same bytes again would create a separate
                // assembly with distinct types.
                if (!Nova.DMLayer.Object.CommonConstValue.loadedAssemblies.ContainsKey(dllPath))
                {
                    byte[] arBytes = File.ReadAllBytes(dllPath);
                    Assembly loadAssembly = Assembly.Load(arBytes);//程序集加载器
                    Nova.DMLayer.Object.CommonConstValue.loadedAssemblies[dllPath] = loadAssembly;
                }
                var assembly = Nova.DMLayer.Object.CommonConstValue.loadedAssemblies[dllPath];
                // Returns null early when no type in the assembly carries ChipPluginAttribute.
                Type typeMain = RetrunFrequency(assembly);
                if (typeMain == null)
                {
                    return null;
                }
                // The generic FromJson is bound to typeMain at run time because the plugin type is
                // only known after loading. The as cast yields null if that type does not
                // implement IDecodeChipCommon.
                var method = typeof(Nova.ProductPlatform.Common.Helper.JsonHelper).GetMethod("FromJson");
                var genericMethod = method.MakeGenericMethod(typeMain);
                var requestObject = genericMethod.Invoke(null, new object[] { json }) as IDecodeChipCommon;
                return requestObject;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "CodeChipFactoryHelper", Content = "GetChipByJson Exception =" + ex.Message, ErrLevel = ErrLevel.Error });
                return null;
            }
        }

        #region 返回芯片类型


        /// <summary>
        /// Returns the first type, in GetTypes order, that carries ChipPluginAttribute directly or
        /// through inheritance, or null when none does. GetTypes can throw for assemblies whose
        /// types fail to load; callers must handle that, as GetChipByJson does with its try block.
        /// </summary>
        public static Type RetrunFrequency(Assembly assembly)
        {
            Type[] types = assembly.GetTypes();
            foreach (Type item in types)
            {
                var attribute = item.GetCustomAttributes(typeof(ChipCommon.Attributes.ChipPluginAttribute), true).FirstOrDefault() as ChipCommon.Attributes.ChipPluginAttribute;
                if (attribute != null)
                {
                    return item;
                }
            }
            return null;
        }

        #endregion
    }
}
