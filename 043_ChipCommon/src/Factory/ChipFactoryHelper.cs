/*
 * Loads chip plugin assemblies from a per-chip folder under the chip DLL path. It picks a plugin
 * type by field-frequency version or by frequency-support flag, then builds a chip object either
 * by creating an instance or by deserializing JSON into that type. Loaded assemblies are cached in
 * CommonConstValue.loadedAssemblies, keyed by dll path; every loader here shares this cache, and
 * ClearDicDll removes entries from it. GetChipByJson also rebuilds code-chip lists, copies card
 * parameters and registers from an older chip held in CommonConstValue, and refreshes the BP data
 * group extensions for the chosen version. Other helpers work out which versions a chip and a
 * lamp-board config file support, converting driver chip ids through
 * ModuleChipType.ConvertGroupChipId before looking them up in ArrayChipMarker's chip list.
 */
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Instances;
using ChipCommon.Model;
using Common.Public.Enums;
using Nova.DMLayer.Common;
using Newtonsoft.Json;
using Nova.SampleFrameWork.Utilities;
using Nova.SampleFrameWork.Utilities.Helper;
using Newtonsoft.Json.Linq;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.ProductPlatform.Common.Helper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using ChipCommon.Interfaces;
using Common.Log;
using Common.Public;
using Nova.SampleFrameWork.Common;
using Controls.MessageBox;
using Nova.SampleFrameWork.Log;
using LangStrResource;
using Window = System.Windows.Window;
using Common.Params;

namespace ChipCommon.Factory
{
    /// <summary>
    /// 芯片帮助类
    /// </summary>
    public class ChipFactoryHelper
    {
        /// <summary>
        /// 创建某个芯片的界面
        /// </summary>
        /// <param name="transferState"></param>
        /// <param name="chipName"></param>
        public static IChipUserControl CreateUserControl(string chipName, string codeChipName, TransferState transferState, out bool isLoadSucceed,bool isLCT=false)
        {
            // isLoadSucceed starts false, so when the control cannot be created (null below) the
            // caller sees a failure and Init is never called.
            isLoadSucceed = false;
            // The control is built from a host that may not have started WPF, so an Application is
            // created first; its constructor sets Application.Current for the rest of the process.
            if (Application.Current == null)
            {
                new Application();
            }
            // Resets the shared virtual-R column visibility before each chip is built; GetChip,
            // GetChipByJson, GetOldChipByJson and this method all set it to Collapsed.
            CommonConstValue.Instance.IsShowVirtualRColunm = Visibility.Collapsed;

            // LoadFrom loads the common UI plugin from the base path; both type names below must
            // exist in this assembly, or CreateInstance returns null.
            Assembly chipAssembly = Assembly.LoadFrom(ConstValue.BasePath + "\\Nova.PDLayer.Plugins.ChipCommonUI.dll");
            IChipUserControl chipUserControl;
            // isLCT only chooses which of the two frequency controls in the same assembly is
            // instantiated.
            if (isLCT)
            {
                chipUserControl = chipAssembly.CreateInstance("Nova.PDLayer.Plugins.ChipCommon.UC_FrequencyCommon_LCT") as IChipUserControl;

            }
            else
            {
                chipUserControl = chipAssembly.CreateInstance("Nova.PDLayer.Plugins.ChipCommon.UC_FrequencyCommon") as IChipUserControl;

            }

            // The `as` cast yields null when the type is missing or does not implement
            // IChipUserControl; the method then returns null with isLoadSucceed still false.
            if (chipUserControl != null)
            {
                // Init's result alone decides isLoadSucceed; a created control whose Init fails is
                // still returned.
                isLoadSucceed = chipUserControl.Init(chipName, codeChipName, transferState);
            }
            LogHelper.WriteLog(new MsgInfo { Caption = "创建IC控件界面阶段完成" });
            return chipUserControl;
        }

        /// <summary>
        /// 获取芯片类（缺省芯片的场频默认V1）
        /// </summary>
        /// <param name="chipType">芯片名称</param>
        /// <param name="freVerionEnum">场频版本</param>
        /// <returns>芯片类</returns>
        public static IChipCommon GetChip(string chipType, FreVerionEnum freVerionEnum)
        {
            // Plugins for a logical chip name live in the folder "<ChipDllPath>\<chipType>_Dic",
            // for example ...\Chip_ICND2055_Dic for "Chip_ICND2055".
            CommonConstValue.Instance.IsShowVirtualRColunm = Visibility.Collapsed;
            // 去掉ICND2110_L120、ICND2110_L140末尾的_L120、_L140
            chipType = ChipNameHelper.ChipRealNameToLogicalName(chipType);

            // The name is normalised first, so real names that map to one logical name share this
            // folder.
            string path = ConstValue.ChipDllPath + "\\" + chipType + "_Dic";
            IEnumerable<string> allGenericTypename =
                FileHelper.GetAllFilePath(path).Where(x => x.EndsWith(".dll"));
            // An empty folder shows a message box and returns null, so every caller has to handle
            // a null chip.
            if (!allGenericTypename.Any())
            {
                NovaMessageBox.Show(ModeBase.GetLangStrEx("提示", "CabinetStr_Tip"), ModeBase.GetLangStrEx("芯片不存在，请检查芯片列表", "Cabinet_ChipNotExist"), MessageBoxButton.OKCancel);
                return null;
            }

            // The dll used is the entry at the index ReturnNewVersionIndex gives for this file
            // list.
            var item = allGenericTypename.ToArray()[ReturnNewVersionIndex(allGenericTypename.ToArray())];
            byte[] data = null;
            Assembly assembly;
            // The cache is keyed by full path. Assembly.Load(byte[]) does not keep the file open,
            // but each call creates a distinct assembly, so reusing the cached one keeps the
            // plugin types identical across calls.
            if (!CommonConstValue.loadedAssemblies.ContainsKey(item))
            {
                data = File.ReadAllBytes(item);
                assembly = System.Reflection.Assembly.Load(data);
                CommonConstValue.loadedAssemblies[item] = assembly;
            }
            // Whether it was just loaded or already cached, the assembly is read back from the
            // dictionary.
            assembly = CommonConstValue.loadedAssemblies[item];

            // 获得服务端的芯片
            var type = RetrunFrequency(assembly, freVerionEnum, null);

            // RetrunFrequency returns null when no attributed type has the requested
            // VsFreqVersion. With NotActive, it returns the first attributed type.
            if (type == null)
            {
                return null;
            }

            // The chip is created with its parameterless constructor, using the full name of the
            // type that was found.
            var ichipCommon = assembly.CreateInstance(type.FullName) as IChipCommon;
            // Indexing [0] relies on RetrunFrequency, which only returns types that carry
            // ChipPluginAttribute.
            ichipCommon.ChipPlugin = ichipCommon.GetType().GetCustomAttributes(typeof(ChipPluginAttribute), false)[0] as ChipPluginAttribute;
            // MainFrmDllFullName has the form "file,type": the dll file name under BasePath, then
            // the full name of the UserControl type to create as the chip's main window.
            var array = ichipCommon.ChipPlugin.MainFrmDllFullName.Split(',');
            ichipCommon.MainWindow =
            Assembly.LoadFrom(ConstValue.BasePath + "\\" + array[0]).CreateInstance(array[1]) as UserControl;
            return ichipCommon;
        }

        /// <summary>
        /// 根据jsonStr获取芯片（缺省芯片的场频默认V1）
        /// </summary>
        /// <param name="chipType">芯片名称</param>
        /// <param name="json">JsonStr</param>
        /// <returns>芯片类</returns>
        public static IChipCommon GetChipByJson(string json, string chipType, string codeChipType, bool allowTip = true)
        {
            // Same folder lookup as GetChip. The dll index comes from RetrurnIndexByVersion, using
            // the receiver card's ChipVersion.
            CommonConstValue.Instance.IsShowVirtualRColunm = Visibility.Collapsed;
            // 去掉ICND2110_L120、ICND2110_L140末尾的_L120、_L140
            chipType = ChipNameHelper.ChipRealNameToLogicalName(chipType);
            // 加载芯片dll
            string path = ConstValue.ChipDllPath + "\\" + chipType + "_Dic";
            IEnumerable<string> allChips =
                FileHelper.GetAllFilePath(path).Where(x => x.EndsWith(".dll"));
            // allowTip only suppresses the message box; a missing folder still returns null.
            if (!allChips.Any())
            {
                if (allowTip)
                {
                    NovaMessageBox.Show(ModeBase.GetLangStrEx("芯片不存在，请检查芯片列表", "Cabinet_ChipNotExist"), NovaMessageBoxImage.Error);
                }
                return null;
            }

            // The shared receiver card's ChipVersion is passed in, so this must be set before the
            // call when a particular version is wanted.
            var item = allChips.ToArray()[RetrurnIndexByVersion(allChips.ToArray(), CommonConstValue.Instance.ReceiverCardInstance.ChipVersion)];
            Assembly assembly;
            byte[] data;
            // Shares the same path-keyed assembly cache as the other loaders here.
            if (!CommonConstValue.loadedAssemblies.ContainsKey(item))
            {
                data = File.ReadAllBytes(item);
                assembly = System.Reflection.Assembly.Load(data);
                CommonConstValue.loadedAssemblies[item] = assembly;
            }
            assembly = CommonConstValue.loadedAssemblies[item];


            // 获得服务端的芯片
            Type type = null;
            // The plugin type is chosen in this order. First, an explicit FreqVersion on the
            // receiver card. Second, when only IsVsFreqMode is set, the version parsed from its
            // first ChipList entry. Last, the fallback below.
            if (CommonConstValue.Instance.ReceiverCardInstance.FreqVersion.HasValue)
                type = RetrunFrequency(assembly, CommonConstValue.Instance.ReceiverCardInstance.FreqVersion.Value, null);
            else if (CommonConstValue.Instance.ReceiverCardInstance.IsVsFreqMode.HasValue)
            {
                // Reads VsFreqVersion out of the raw JSON of the card's first chip entry;
                // NotActive means it was missing or unrecognised.
                var freVerEnum = GetFrequeencyVersionFromJson(CommonConstValue.Instance.ReceiverCardInstance);
                // With no recognised version, the plugin type is matched on its IsSupportFrequency
                // flag, compared with IsVsFreqMode.
                if (freVerEnum == FreVerionEnum.NotActive)
                {
                    type = RetrunFrequency(assembly, FreVerionEnum.NotActive,
                        CommonConstValue.Instance.ReceiverCardInstance.IsVsFreqMode);
                }
                else
                {
                    // Storing the parsed version on the receiver card means later loads take the
                    // first branch directly.
                    CommonConstValue.Instance.ReceiverCardInstance.FreqVersion = freVerEnum;
                    type = RetrunFrequency(assembly, CommonConstValue.Instance.ReceiverCardInstance.FreqVersion.Value, null);
                }
            }

            // Used when nothing matched, or when the card has neither FreqVersion nor
            // IsVsFreqMode: the plugin's IsSupportFrequency must equal what GetIsSupportFrequency
            // reports for this chip.
            if (type == null)
                type = RetrunFrequency(assembly, FreVerionEnum.NotActive, GetIsSupportFrequency(chipType));
            Type helperType = typeof(JsonHelper);
         
            // JsonHelper.FromJson is generic, so it is bound to the runtime type with
            // MakeGenericMethod and invoked with a null target as a static call. GetMethod by name
            // throws AmbiguousMatchException if JsonHelper has more than one FromJson.
            MethodInfo mi = helperType.GetMethod("FromJson");
            MethodInfo fmi = mi.MakeGenericMethod(new Type[] { type });
            // If deserialization gives null or a type not implementing IChipCommon, all of the
            // post-processing below is skipped and null is returned.
            var ichipCommon = fmi.Invoke(null, new object[] { json }) as IChipCommon;
            if (ichipCommon != null)
            {
                #region 箱体分组芯片数据
                // Code chips present in the JSON are re-serialized one by one and deserialized by
                // CodeChipFactoryHelper as codeChipType, which turns loose JSON objects into typed
                // code chips. Entries that fail are dropped, so the list can shrink.
                if (ichipCommon.CodeChipList?.Count > 0)
                {
                    List<object> list = new List<object>();
                    foreach (var item2 in ichipCommon.CodeChipList)
                    {
                        var ichipCommon2 = CodeChipFactoryHelper.GetChipByJson(JsonHelper.ToJson(item2), codeChipType);
                        if (ichipCommon2 != null)
                        {
                            list.Add(ichipCommon2);

                        }
                    }
                    ichipCommon.CodeChipList = list;
                }
                else
                {
                    // Without stored code chips, one fresh decode chip is created per
                    // FrequencyDefaults entry and initialised with TransferState.Add. For example,
                    // three defaults give up to three code chips.
                    List<object> list = new List<object>();
                    for (int i = 0; i < ichipCommon.FrequencyDefaults.Count; i++)
                    {
                        IDecodeChipCommon ichipCommon2 = CodeChipFactoryHelper.GetDecodeChip(codeChipType);
                        if (ichipCommon2 != null)
                        {
                            ichipCommon2.InitParam(TransferState.Add);
                            list.Add(ichipCommon2);
                        }
                    }
                    ichipCommon.CodeChipList = list;
                }
                #endregion

                // A null ChipPlugin after deserialization is handled as data without the plugin
                // attribute. The attribute is then read from the type, card parameters and
                // registers are copied from CommonConstValue.Instance.IChip, and the card's
                // FreqVersion is taken from the plugin.
                if (ichipCommon.ChipPlugin == null)
                {
                    ichipCommon.ChipPlugin = ichipCommon.GetType().GetCustomAttributes(typeof(ChipPluginAttribute), false).FirstOrDefault() as ChipPluginAttribute;

                    ChipToChipList(ichipCommon, CommonConstValue.Instance.IChip);
                    CommonConstValue.Instance.ReceiverCardInstance.FreqVersion =
                            ichipCommon.ChipPlugin.VsFreqVersion;

                }

                // This runs after ChipPlugin is filled in, because the plugin's VsFreqVersion
                // chooses between the V3 and the per-frequency BP data layout.
                UpdateChipBPDataGroupExtend(ichipCommon, ichipCommon.ChipPlugin.VsFreqVersion);

                // Same "file,type" format as in GetChip, but this path loads it with
                // Assembly.LoadFile.
                var array = ichipCommon.ChipPlugin.MainFrmDllFullName.Split(',');

                ichipCommon.MainWindow = Assembly.LoadFile(ConstValue.BasePath + "\\" + array[0])
                    .CreateInstance(array[1]) as UserControl;

                // Register entries without IndexMsg get their Index as text; for example, Index 5
                // becomes "5".
                if (ichipCommon.Register?.Count > 0)
                {
                    foreach (RegisterModel model in ichipCommon.Register)
                    {
                        model.Registers?.ForEach(item =>
                        {
                            if (string.IsNullOrEmpty(item.IndexMsg))
                                item.IndexMsg = item.Index.ToString();
                        });


                    }

                }

            }

            return ichipCommon;
        }

        /// <summary>
        /// 使用场景：用于移动端，默认返回老版本的dll文件
        /// </summary>
        /// <param name="json"></param>
        /// <param name="chipType"></param>
        /// <returns></returns>
        public static IChipCommon GetOldChipByJson(string json, string chipType = "Chip_ICND2055")
        {
            // Follows the GetChipByJson selection but stops after deserialization: no code chips,
            // plugin attribute, BP data or main window are set up.
            CommonConstValue.Instance.IsShowVirtualRColunm = Visibility.Collapsed;
            // 去掉ICND2110_L120、ICND2110_L140末尾的_L120、_L140
            chipType = ChipNameHelper.ChipRealNameToLogicalName(chipType);
            // 加载芯片dll
            string path = ConstValue.ChipDllPath + "\\" + chipType + "_Dic";
            IEnumerable<string> allGenericTypename =
                FileHelper.GetAllFilePath(path).Where(x => x.EndsWith(".dll"));
            if (!allGenericTypename.Any())
            {
                NovaMessageBox.Show(ModeBase.GetLangStrEx("芯片不存在，请检查芯片列表", "Cabinet_ChipNotExist"), NovaMessageBoxImage.Error);
                return null;
            }

            var item = allGenericTypename.ToArray()[RetrurnIndexByVersion(allGenericTypename.ToArray(), CommonConstValue.Instance.ReceiverCardInstance.ChipVersion)];
            Assembly assembly;
            byte[] data;
            if (!CommonConstValue.loadedAssemblies.ContainsKey(item))
            {
                data = File.ReadAllBytes(item);
                assembly = System.Reflection.Assembly.Load(data);
                CommonConstValue.loadedAssemblies[item] = assembly;
            }
            assembly = CommonConstValue.loadedAssemblies[item];


            // 获得服务端的芯片
            Type type;
            // Unlike GetChipByJson, IsVsFreqMode is passed straight to RetrunFrequency without
            // parsing the chip list JSON, and FreqVersion on the card is never written.
            if (CommonConstValue.Instance.ReceiverCardInstance.FreqVersion.HasValue)
                type = RetrunFrequency(assembly, CommonConstValue.Instance.ReceiverCardInstance.FreqVersion.Value, null);
            else if (CommonConstValue.Instance.ReceiverCardInstance.IsVsFreqMode.HasValue)
            {
                type = RetrunFrequency(assembly, FreVerionEnum.NotActive, CommonConstValue.Instance.ReceiverCardInstance.IsVsFreqMode);
            }
            else
                type = RetrunFrequency(assembly, FreVerionEnum.NotActive, GetIsSupportFrequency(chipType));

            Type helperType = typeof(JsonHelper);

            MethodInfo mi = helperType.GetMethod("FromJson");
            MethodInfo fmi = mi.MakeGenericMethod(new Type[] { type });
            // The raw deserialized chip is returned, or null when the JSON does not produce an
            // IChipCommon.
            var ichipCommon = fmi.Invoke(null, new object[] { json }) as IChipCommon;
            return ichipCommon;
        }

        /// <summary>
        /// 场频版本根据芯片获取
        /// </summary>
        /// <param name="chipConfig"></param>
        /// <returns></returns>
        public static List<FreVerionEnum> GetFrameByChipName(ChipConfig chipConfig)
        {
            // ChipCode is an int and DriverTypePro a byte, so this calls the overload that checks
            // ArrayChipMarker's chip list, not the dll folder; an unknown chip returns null.
            bool isExist = IsChipExists(chipConfig.ChipCode, chipConfig.DriverTypePro);
            if (!isExist)
                return null;

            List<FreVerionEnum> list = new List<FreVerionEnum>();

            // The explicit string conversion of ModuleChipType gives the chip name. Each check
            // loads or reuses that chip's plugin assembly, and matches come out in the fixed order
            // 5120, V2, 3580, 7680, JumpLine.
            if (IsSupportFreVersion((string)new ModuleChipType(chipConfig.ChipCode), FreVerionEnum.Frequent_5120, false))
            {
                list.Add(FreVerionEnum.Frequent_5120);
            }
            if (IsSupportFreVersion((string)new ModuleChipType(chipConfig.ChipCode), FreVerionEnum.V2, false))
            {
                list.Add(FreVerionEnum.V2);
            }
            if (IsSupportFreVersion((string)new ModuleChipType(chipConfig.ChipCode), FreVerionEnum.Frequent_3580, false))
            {
                list.Add(FreVerionEnum.Frequent_3580);
            }
            if (IsSupportFreVersion((string)new ModuleChipType(chipConfig.ChipCode), FreVerionEnum.Frequent_7680, false))
            {
                list.Add(FreVerionEnum.Frequent_7680);
            }
            if (IsSupportFreVersion((string)new ModuleChipType(chipConfig.ChipCode), FreVerionEnum.JumpLine, false))
            {
                list.Add(FreVerionEnum.JumpLine);
            }

            return list;
        }


        /// <summary>
        /// 支持的场频版本如下【智灯盒的场景和能扫描到的灯板支持的场景要一致】
        /// 获取屏幕中芯片的场频版本、灯板支持的芯片场频版本
        /// </summary>
        /// <returns>返回值：</returns>
        public static List<FreVerionEnum> GetChipAndFrame(ModuleChipType chipType, byte driverTypePro, string path, out string tip)
        {
            // An empty tip means no mismatch was found; callers show a non-empty tip to the user.
            tip = "";
            List<FreVerionEnum> chipFrames = null;
            try
            {
                // Versions the lamp-board config file at path claims for this chip; null when the
                // file is missing or cannot be parsed.
                chipFrames = ChipFactoryHelper.GetFrameRateList(chipType.ChipCode, driverTypePro, path);
                // 读取程序包支持的芯片出错
                if (chipFrames == null || chipFrames.Any() == false)
                {
                    // A null or empty list is returned unchanged, together with a mismatch tip.
                    tip = ModeBase.GetLangStrEx("程序包支持的芯片与灯板中的芯片不匹配，请重新选择", "proNo");
                    return chipFrames;
                }
                // 获取当前芯片不支持的场频
                List<FreVerionEnum> chipFrameNots = new();
                List<FreVerionEnum> chipSupportFrames = new();
                // Collects the file's versions that the chip's plugin assembly has no type for;
                // they are removed only after the overlap tip is built.
                for (int i = 0; i < chipFrames?.Count; i++)
                {
                    if (!IsSupportFreVersion((string)chipType, chipFrames[i], false))
                    {
                        chipFrameNots.Add(chipFrames[i]);
                    }
                }
                // 根据软件配置的支持芯片场频，得到当前芯片支持芯片场频
                foreach (var item in Enum.GetValues(typeof(FreVerionEnum)))
                {
                    // NotActive is skipped so only concrete versions count; for NotActive,
                    // IsSupportFreVersion would be true for any plugin.
                    if ((FreVerionEnum)item == FreVerionEnum.NotActive)
                        continue;
                    if (IsSupportFreVersion((string)chipType, (FreVerionEnum)item, false))
                    {
                        chipSupportFrames.Add((FreVerionEnum)item);
                    }
                }
                // If nothing overlaps, the tip lists both sets with enum names joined by
                // full-width commas. For example, file {V2} and chip {Frequent_5120} produce a
                // tip.
                if (chipFrames.Intersect(chipSupportFrames).Any() == false)
                {
                    tip = ModeBase.GetLangStrEx("程序包中的芯片支持的场频为", "proNo2") + string.Join("，", chipFrames) + "，" + ModeBase.GetLangStrEx("灯板中的芯片支持场频为", "proNo3") + string.Join("，", chipSupportFrames) + "，" + ModeBase.GetLangStrEx("无法匹配，请重新选择", "proNo4");
                }

                // The result keeps the file's order minus unsupported versions. For example, file
                // [Frequent_5120, V2, Frequent_7680] with chip support [Frequent_5120,
                // Frequent_7680] returns [Frequent_5120, Frequent_7680].
                for (int i = 0; i < chipFrameNots?.Count; i++)
                {
                    chipFrames.Remove(chipFrameNots[i]);
                }
            }
            catch (Exception ex)
            {
                // On an exception the list is returned as far as it got; it can be null or only
                // partly filtered.
                LogHelper.WriteLog(new MsgInfo { Caption = "获取芯片支持的场频版本失败", Content = ex.Message });
            }
            return chipFrames;
        }

        /// <summary>
        /// 芯片支持的场频版本
        /// </summary>
        /// <param name="chipType">芯片的名称--老的模组列表的名称</param>
        /// <param name="freVerionEnum">场频枚举</param>
        /// <param name="isTip">是否提示芯片找不到</param>
        public static bool IsSupportFreVersion(string chipType, FreVerionEnum freVerionEnum, bool isTip = true)
        {
            // Returns false, with an optional message box, when the chip folder has no dll.
            chipType = ChipNameHelper.ChipRealNameToLogicalName(chipType);
            // 加载芯片dll
            string path = ConstValue.ChipDllPath + "\\" + chipType + "_Dic";
            IEnumerable<string> allGenericTypename =
                FileHelper.GetAllFilePath(path).Where(x => x.EndsWith(".dll"));
            if (!allGenericTypename.Any())
            {
                if (isTip)
                {
                    NovaMessageBox.Show(ModeBase.GetLangStrEx("提示", "CabinetStr_Tip"), ModeBase.GetLangStrEx("芯片不存在，请检查芯片列表", "Cabinet_ChipNotExist"), MessageBoxButton.OKCancel);
                }

                return false;
            }

            var chipName = allGenericTypename.ToArray()[ReturnNewVersionIndex(allGenericTypename.ToArray())];
            byte[] data = null;
            Assembly assembly;
            // TryGetValue reads the cache and fills it on a miss, so later lookups of this path
            // reuse the same assembly.
            if (!CommonConstValue.loadedAssemblies.TryGetValue(chipName, out assembly))
            {
                data = File.ReadAllBytes(chipName);
                assembly = System.Reflection.Assembly.Load(data);
                CommonConstValue.loadedAssemblies[chipName] = assembly;
            }

            // 获得服务端的芯片
            var type = RetrunFrequency(assembly, freVerionEnum, null);
            // A null type means no attributed type has this VsFreqVersion. With NotActive, any
            // attributed type matches, so the result is true whenever the plugin has at least one.
            if (type == null)
            {
                if (isTip)
                    NovaMessageBox.Show(ModeBase.GetLangStrEx("提示", "CabinetStr_Tip"), string.Format(ModeBase.GetLangStrEx("该芯片不支持场频自适应{0}版本,请在箱体信息界面重新选择场频版本!", "Cabinet_VersionNotMatch"), freVerionEnum.Description()), MessageBoxButton.OK);

                return false;
            }
            return true;
        }

        /// <summary>
        /// 检查芯片及加载芯片
        /// </summary>
        /// <returns></returns>
        public static bool IsChipExists(string chipName, bool isTip = true)
        {
            LogHelper.WriteLog(new MsgInfo { Caption = "根据IC DLL检查是否支持该IC" });
            // Only the presence of a dll is checked; nothing is loaded here.
            chipName = ChipNameHelper.ChipRealNameToLogicalName(chipName);

            string path = ConstValue.ChipDllPath + "\\" + chipName + "_Dic";
            IEnumerable<string> allGenericTypename =
                FileHelper.GetAllFilePath(path).Where(x => x.EndsWith(".dll"));
            if (!allGenericTypename.Any())
            {
                if (isTip)
                {
                    NovaMessageBox.Show(ModeBase.GetLangStrEx("芯片不存在，请检查芯片列表", "Cabinet_ChipNotExist"), NovaMessageBoxImage.Error);
                }
                return false;
            }

            // Guards an empty path string in the list; an empty folder has already returned false
            // above.
            var item = allGenericTypename.ToList()[ReturnNewVersionIndex(allGenericTypename.ToArray())];
            if (string.IsNullOrEmpty(item))
            {
                if (isTip)
                {
                    NovaMessageBox.Show(ModeBase.GetLangStrEx("芯片不存在，请检查芯片列表", "Cabinet_ChipNotExist"), NovaMessageBoxImage.Error);
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// 检查芯片是否支持
        /// </summary>
        /// <param name="driverChipType">灯板要转换的芯片id</param>
        /// <param name="driverTypePro">灯板要转换的芯片分组编号</param>
        /// <returns>芯片是否支持</returns>
        public static bool IsChipExists(int driverChipType, byte driverTypePro)
        {
            int newDriverChipType;
            byte newDriverTypePro; //采集到的是灯板上的真实芯片，支持的芯片采集结果理论上都为0（因为理论上所有的智灯盒都是支持的，但是实际上智灯盒中的芯片id跟灯板基本上不符，所以需要转换过去之后进行判断）
            ArrayChipMarker arrayChipMarker = ArrayChipMarker.Instance;
            List<ChipConfig> list = arrayChipMarker.GetChipInfo();
            // Board-read ids are first converted to grouped ids; a match needs both the converted
            // ChipCode and the converted DriverTypePro.
            ModuleChipType.ConvertGroupChipId(driverChipType, driverTypePro, out newDriverChipType, out newDriverTypePro);
            return list.Exists(item => item.ChipCode == newDriverChipType && item.DriverTypePro == newDriverTypePro); //加载新转换之后的芯片配置信息（上述转换之后的芯片配置）
        }
        /// <summary>
        /// 获取芯片是否支持智能设置
        /// </summary>
        /// <param name="driverChipType"></param>
        /// <param name="driverTypePro"></param>
        public static bool IsChipSupportSmartSetting(int driverChipType, byte driverTypePro)
        {
            int newDriverChipType;
            byte newDriverTypePro; //采集到的是灯板上的真实芯片，支持的芯片采集结果理论上都为0（因为理论上所有的智灯盒都是支持的，但是实际上智灯盒中的芯片id跟灯板基本上不符，所以需要转换过去之后进行判断）
            ArrayChipMarker arrayChipMarker = ArrayChipMarker.Instance;
            List<ChipConfig> list = arrayChipMarker.GetChipInfo();
            ModuleChipType.ConvertGroupChipId(driverChipType, driverTypePro, out newDriverChipType, out newDriverTypePro);
            // An id pair not in the chip list reports no smart-setting support.
            var chipConfig = list.Find(item => item.ChipCode == newDriverChipType && item.DriverTypePro == newDriverTypePro);
            if (chipConfig == null)
            {
                return false;
            }
            return chipConfig.IsSupportSmartSetting;
        }

        /// <summary>
        /// 获取分组芯片的子类
        /// </summary>
        /// <param name="driverChipType"></param>
        /// <param name="driverTypePro"></param>
        public static IEnumerable<ChipConfig> GetSubChipsConfigFromMain(int driverChipType, byte driverTypePro)
        {
            int newDriverChipType;
            byte newDriverTypePro;
            ArrayChipMarker arrayChipMarker = ArrayChipMarker.Instance;
            List<ChipConfig> list = arrayChipMarker.GetChipInfo();
            ModuleChipType.ConvertGroupChipId(driverChipType, driverTypePro, out newDriverChipType, out newDriverTypePro);
            // Matches on the converted ChipCode only, keeping entries with a non-zero GroupCode;
            // driverTypePro only affects the conversion. The query is deferred and runs on
            // enumeration.
            return list.Where(item => item.ChipCode == newDriverChipType && item.GroupCode!=0);
        }

        /// <summary>
        /// 获得分组芯片的子类中的主芯片
        /// </summary>
        /// <param name="driverChipType"></param>
        /// <param name="driverTypePro"></param>
        public static ChipConfig GetMainChipConfigFromSubs(int driverChipType, byte driverTypePro)
        {
            int newDriverChipType;
            byte newDriverTypePro;
            ArrayChipMarker arrayChipMarker = ArrayChipMarker.Instance;
            List<ChipConfig> list = arrayChipMarker.GetChipInfo();
            ModuleChipType.ConvertGroupChipId(driverChipType, driverTypePro, out newDriverChipType, out newDriverTypePro);
            // Returns null when no entry matches both converted values; GetFrameRateList then
            // gives up on grouped chips.
            return list.Find(item => item.ChipCode == newDriverChipType && item.DriverTypePro == newDriverTypePro);
        }

        /// <summary>
        /// 清空之前加载到字典中的Dll文件
        /// </summary>
        /// <param name="paths"></param>
        public static void ClearDicDll(string[] paths)
        {
            foreach (string item in paths)
            {
                // Doubled backslashes are folded to single ones so the key matches the cache
                // paths; for example `dir\\x.dll` becomes `dir\x.dll`. Removing an entry only
                // forgets it, and a later load reads the file into a new assembly.
                string path = item.Replace(@"\\", @"\");
                //清理加载到字典中的程序集
                if (CommonConstValue.loadedAssemblies.ContainsKey(path))
                    CommonConstValue.loadedAssemblies.Remove(path);

            }
        }

        /// <summary>
        /// Json反序列化
        /// </summary>
        /// <param name="json"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public static object GetValueByJson(string json, Type t)
        {
            // Same reflective call of the generic JsonHelper.FromJson as in GetChipByJson, bound
            // to type t at runtime.
            Type helperType = typeof(JsonHelper);
            MethodInfo mi = helperType.GetMethod("FromJson");
            MethodInfo fmi = mi.MakeGenericMethod(new Type[] { t });
            return fmi.Invoke(null, new object[] { json });
        }

        /// <summary>
        /// 获取所有的芯片信息
        /// </summary>
        /// <returns></returns>
        public static List<ChipModel> GetAllChipAssemblys()
        {
            var tempchipModels = new List<ChipModel>();
            // Every .dll path FileHelper.GetAllFilePath returns under ChipDllPath is described,
            // using the same path keys as the per-chip loaders.
            var fileNames = FileHelper.GetAllFilePath(ConstValue.ChipDllPath).Where(x => x.EndsWith(".dll")).ToList();

            foreach (var item in fileNames)
            {
                // Cached assemblies are reused, so a chip already loaded by GetChip and similar
                // methods is not loaded again.
                if (CommonConstValue.loadedAssemblies.ContainsKey(item))
                {
                    GetAssemblyInfo(tempchipModels, item, CommonConstValue.loadedAssemblies[item]);
                }
                else
                {
                    // Uncached files are loaded from bytes and added to the shared cache before
                    // they are read.
                    var dataB = File.ReadAllBytes(item);
                    Assembly assembly = Assembly.Load(dataB);
                    CommonConstValue.loadedAssemblies[item] = assembly;
                    if (assembly != null)
                    {
                        GetAssemblyInfo(tempchipModels, item, assembly);
                    }
                }
            }

            return tempchipModels;
        }

        /// <summary>
        /// 创建添加频率的Win
        /// </summary>
        /// <param name="chipCommon"></param>
        /// <returns></returns>
        public static Window CreateAddFrequency(IChipCommon chipCommon, FrequencyEnum frequencyEnum)
        {
            // AddFrequencyFullName has the form "file,type"; the type is looked up by name in the
            // dll loaded from BasePath.
            var arrary = chipCommon.ChipPlugin.AddFrequencyFullName.Split(',');
            var type = Assembly.LoadFile(ConstValue.BasePath + "\\" + arrary[0]).GetType(arrary[1]);
            ConstructorInfo[] infos = type.GetConstructors();
            // The constructor at index 2 of GetConstructors is called with (frequencyEnum,
            // chipCommon); a type with fewer than three public constructors gives null.
            if (infos != null && infos.Length >= 3)
            {
                var addWindow = infos[2].Invoke(new object[] { frequencyEnum, chipCommon }) as Window;
                return addWindow;
            }
            return null;
        }

        /// <summary>
        /// 获得是否支持场频
        /// </summary>
        /// <param name="chipType"></param>
        /// <returns></returns>
        public static bool GetIsSupportFrequency(string chipType)
        {
            // Unlike IsSupportFreVersion, there is no empty-folder check; an empty folder makes
            // the indexing below throw.
            chipType = ChipNameHelper.ChipRealNameToLogicalName(chipType);
            string path = ConstValue.ChipDllPath + "\\" + chipType + "_Dic";
            IEnumerable<string> allGenericTypename =
                FileHelper.GetAllFilePath(path).Where(x => x.EndsWith(".dll"));
            var item = allGenericTypename.ToList()[ReturnNewVersionIndex(allGenericTypename.ToArray())];
            // The assembly comes from the cache, and is loaded into it when no loader has read
            // this chip yet.
            if (!CommonConstValue.loadedAssemblies.TryGetValue(item, out Assembly assembly))
            {
                assembly = Assembly.Load(File.ReadAllBytes(item));
                CommonConstValue.loadedAssemblies[item] = assembly;
            }
            // An assembly without this attribute, or with an empty name, uses the name-based
            // checker.
            GetIsSupportFrequencyAttribte attribute = assembly.GetCustomAttributes(typeof(ChipCommon.Attributes.GetIsSupportFrequencyAttribte), false).FirstOrDefault() as GetIsSupportFrequencyAttribte;
            if (attribute == null || string.IsNullOrEmpty(attribute.GetIsSupportFrequencyFullName))
            {
                // The fallback checker is created by name from the assembly that holds ConstValue.
                IGetIsSupportFrequency getIsSupportFrequency = typeof(ConstValue).Assembly.CreateInstance("ChipCommon.Instances.GetIsSupportFrequencyByName") as IGetIsSupportFrequency;
                return getIsSupportFrequency.GetIsSupportFrequency(chipType);
            }
            else
            {
                // The attribute value has the form "file,type", the same split as
                // MainFrmDllFullName; the checker type is created from a dll under BasePath.
                string[] strs = attribute.GetIsSupportFrequencyFullName.Split(',');
                IGetIsSupportFrequency getIsSupportFrequency = Assembly.LoadFile(ConstValue.BasePath + "\\" + strs[0]).CreateInstance(strs[1]) as IGetIsSupportFrequency;
                return getIsSupportFrequency.GetIsSupportFrequency(chipType);
            }
        }


        /// <summary>
        /// 获得当前担当不芯片是否支持支持多场频
        /// </summary>
        /// <param name="chipName"></param>
        /// <returns></returns>
        public static bool GetChipIsSupportFrequency(string chipName)
        {
            // Always uses the name-based checker and ignores any checker named by the chip's
            // plugin assembly.
            IGetIsSupportFrequency getIsSupportFrequency = new GetIsSupportFrequencyByName();
            return getIsSupportFrequency.GetIsSupportFrequency(chipName);
        }

        /// <summary>
        /// 判断是否有继承接口
        /// </summary>
        /// <param name="classType">类的类型</param>
        /// <param name="interfaceType">接口类型</param>
        /// <returns></returns>
        public static bool HasImplementInterface(Type classType, Type interfaceType)
        {
            // A null interface type is never reported as implemented.
            if (interfaceType == null) return false; //如果接口为空.结果肯定为false;
            var requireIsGenericType = interfaceType.IsGenericType; //是否为泛型
            var requireIsEmptyGeneric = interfaceType.ContainsGenericParameters; //是否是空泛型<,>;

            var classInterfacesList = classType.GetInterfaces().ToList();
            //泛型接口用GetInterface查不到
            return classInterfacesList
                       .Where(classInterface =>
                       {
                           // An open generic interface such as typeof(IList<>) is compared with
                           // each implemented interface's generic definition, so a class
                           // implementing IList<int> matches. Closed or non-generic interfaces
                           // need exact type equality.
                           if (requireIsGenericType & requireIsEmptyGeneric) //如果是泛型的空接口直接比较定义
                           {
                               if (!classInterface.IsGenericType) return false;
                               return classInterface.GetGenericTypeDefinition() == interfaceType;
                           }
                           else
                           {
                               return classInterface == interfaceType;
                           }
                       })
                       .FirstOrDefault(x => x.Name == interfaceType.Name) != null;
        }
        
        /// <summary>
        /// 在程序集中根据场频版本号获得类类型
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="freVerionEnum"></param>
        /// <returns></returns>
        public static Type RetrunFrequency(Assembly assembly, FreVerionEnum freVerionEnum, bool? isSupportFrequency)
        {
            // Types are scanned in GetTypes order and the first match wins, so a plugin with two
            // types for the same version always yields the earlier one.
            var types = assembly.GetTypes();
            foreach (var type in types)
            {
                var chipPluginAttribute = type.GetCustomAttributes(typeof(ChipPluginAttribute), false);
                if (chipPluginAttribute == null || chipPluginAttribute.Length == 0)
                {
                    continue;
                }

                if (chipPluginAttribute[0] is ChipPluginAttribute chipPlugin)
                {
                    // A non-null isSupportFrequency takes priority and freVerionEnum is ignored;
                    // only the attribute's IsSupportFrequency flag is compared.
                    if (isSupportFrequency.HasValue)
                    {
                        if (chipPlugin.IsSupportFrequency == isSupportFrequency.Value) return type;
                    }
                    else
                    {
                        // NotActive without a flag returns the first attributed type, whatever its
                        // version.
                        if (freVerionEnum == FreVerionEnum.NotActive) return type;

                        if (chipPlugin.VsFreqVersion == freVerionEnum) return type;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 获取芯片最后支持的场频枚举
        /// </summary>
        /// <returns></returns>
        public static FreVerionEnum GetLastFrequencyVersion(ModuleChipType chipType)
        {
            // The scan order here puts Frequent_7680 before Frequent_3580, unlike
            // GetFrameByChipName; the last supported entry in this order is returned.
            var chipFrames = new List<FreVerionEnum>()
            {
                FreVerionEnum.Frequent_5120,
                FreVerionEnum.V2,
                FreVerionEnum.Frequent_7680,
                FreVerionEnum.Frequent_3580,
                FreVerionEnum.JumpLine
            };

            // 获取当前芯片支持的场频类型
            List<FreVerionEnum> chipSupportFrames = new();
            for (int i = 0; i < chipFrames?.Count; i++)
            {
                if (IsSupportFreVersion((string)chipType, chipFrames[i], false))
                {
                    chipSupportFrames.Add(chipFrames[i]);
                }
            }

            // For example, support for Frequent_5120 and Frequent_3580 returns Frequent_3580, and
            // V2 plus JumpLine returns JumpLine. With no support at all, Frequent_5120 is
            // returned.
            if (chipSupportFrames.Count > 0)
            {
                return chipSupportFrames[chipSupportFrames.Count - 1];
            }
            else
                return FreVerionEnum.Frequent_5120;
        }

        #region Private/* 获取自适应版本号 */

        /* 获取自适应版本号 */
        private static FreVerionEnum GetFrequeencyVersionFromJson(ReceiverCard receiverCard)
        {
            // A card with no chip list gives NotActive, which makes GetChipByJson match on
            // IsVsFreqMode instead.
            if (receiverCard?.ChipList == null || receiverCard.ChipList.Count <= 0)
                return FreVerionEnum.NotActive;
            try
            {
                // Only the first chip entry is read. If it is not a JObject, the null leads to an
                // exception that the catch turns into NotActive.
                var chipPlugin = (receiverCard.ChipList[0] as JObject);
                float freVersion = 0;
                // Every property named VsFreqVersion is checked, so the last one wins; without it,
                // freVersion stays 0 and maps to NotActive.
                foreach (var children in chipPlugin.Children())
                {
                    if (((JProperty)children).Name.ToString() == "VsFreqVersion")
                    {
                        freVersion = float.Parse(((JProperty)children).Value.ToString());
                    }
                }

                // Mapping: 1 → Frequent_5120, 2 → V2, 2.1 → Frequent_3580, 3 → Frequent_7680, 3.1
                // → JumpLine. The parsed float equals the 2.1f and 3.1f literals because both
                // round to the same single-precision value.
                if (freVersion == 1)
                {
                    return FreVerionEnum.Frequent_5120;
                }
                else if (freVersion == 2)
                {
                    return FreVerionEnum.V2;
                }
                else if (freVersion == 2.1f)
                {
                    return FreVerionEnum.Frequent_3580;
                }
                else if (freVersion == 3)
                {
                    return FreVerionEnum.Frequent_7680;
                }
                else if (freVersion == 3.1f)
                {
                    return FreVerionEnum.JumpLine;
                }
                else
                    return FreVerionEnum.NotActive;
            }
            catch (Exception ex)
            {
                // Parse or cast failures are logged and reported as NotActive, so loading
                // continues.
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "ChipFactoryHelper",
                    Content =
                        $"GetFrequeencyVersionFromJson Exception={ex.Message}",
                });
                return FreVerionEnum.NotActive;
            }
        }

        #endregion

        #region Private/* 芯片转换成新芯片 */

        /// <summary>
        /// 芯片转换成新芯片
        /// </summary>
        /// <param name="chipCommon">new</param>
        /// <param name="chipOld">old</param>
        private static void ChipToChipList(IChipCommon chipCommon, object chipOld)
        {
            try
            {
                // With no old chip in shared state there is nothing to convert, and the shared
                // state is left as it is.
                if (null == chipOld) return;

                // Only properties with a custom attribute named DataTypeAttribute are copied.
                var propertys = chipOld.GetType().GetProperties()
                    .Where(x =>
                    {
                        object[] attrs = x.GetCustomAttributes(false);
                        foreach (var inObj in attrs)
                        {
                            Attribute attr = (Attribute)inObj;
                            if (attr.GetType().Name == "DataTypeAttribute")
                                return true;
                        }

                        return false;
                    });
                foreach (var child in propertys)
                {
                    // Every DataType-marked property whose name contains "CardParam" goes into the
                    // new chip's CardParam. The list is round-tripped through JSON into that
                    // property's own list type, so element types can differ between the old and
                    // new chip.
                    if (child.Name.Contains("CardParam"))
                    {
                        var property = chipCommon.GetType().GetProperty("CardParam");
                        if (property != null)
                        {
                            var value = child.GetValue(chipOld, null) as IList;
                            var value1 = (IList)Activator.CreateInstance(property.PropertyType);
                            value1 = (IList)GetValueByJson(JsonHelper.ToJson(value), value1.GetType());
                            property.SetValue(chipCommon, value1, null);
                        }
                    }
                }

                // Registers are read from the old chip's JSON. Each "Register" element with a
                // RealRegisters property becomes one RegisterModel, and empty ones are skipped. A
                // missing "Register" key throws, and the catch then skips the clearing below.
                JObject obj = JObject.Parse(JsonHelper.ToJson(chipOld));
                List<RegisterModel> registerModels = new List<RegisterModel>();
                foreach (var registerListChild in obj["Register"].Children())
                {
                    var children = ((JProperty)registerListChild["RealRegisters"]?.Parent)?.Value
                        .ToString();

                    if (string.IsNullOrEmpty(children))
                    {
                        continue;
                    }

                    var registerList = JsonHelper.FromJson<List<Register>>(children);
                    if (registerList == null || registerList.Count <= 0) continue;

                    registerModels.Add(new RegisterModel()
                    {
                        Registers = registerList
                    });
                }

                // Existing registers are replaced only when at least one list was recovered.
                if (registerModels.Count > 0 && chipCommon != null)
                {
                    chipCommon.Register = registerModels;
                }

                // After a successful conversion, the old chip is cleared from shared state, so a
                // later load does not convert it again.
                CommonConstValue.Instance.IChip = null;
                CommonConstValue.Instance.ReceiverCardInstance.Chip = null;
            }
            catch (Exception ex)
            {
                DefaultLogger.Instance.Log("ChipFactoryHelper", $"ChipToChipList Exception={ex}");
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "ChipFactoryHelper",
                    Content = $"ChipToChipList Exception={ex.Message}",
                });
            }
        }

        #endregion

        #region Private/* 获取帧频 */
        private static List<FreVerionEnum> GetFrameRateList(int chipId, byte driverTypePro, string path)
        {
            // Returns null for a missing path, which GetChipAndFrame reports as a mismatch.
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return null;
            //回读灯板配置文件
            var ini = JsonHelper.FromJson<ScanCardIni>(GetJsonFile(path));

            // A file that does not parse shows an error message and returns null.
            if (ini == null)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "ChipFactoryHelper",
                    Content = "GetFrameRateList 获取的Ini为null",
                    ErrLevel = ErrLevel.Error
                });
                Controls.MessageBox.NovaMessageBox.ShowError(ModeBase.GetLangStrEx("获取帧频版本支持失败", "GetFrameVerFailTip"));
                return null;
            }

            // A config with no capability list is taken to support all five versions.
            if (ini.functions == null)
            {
                //默认返回全部场频版本
                return new List<FreVerionEnum> { FreVerionEnum.Frequent_5120, FreVerionEnum.V2, FreVerionEnum.Frequent_7680, FreVerionEnum.Frequent_3580, FreVerionEnum.JumpLine };
            }

            // Without per-chip entries, the result comes only from the capability bits.
            if (ini.ChipSupports == null || ini.ChipSupports.Count < 1)
            {
                return GetFrameByFunction(ini.functions);
            }
            List<FreVerionEnum> a = GetFrameByFunction(ini.functions);
            List<FreVerionEnum> b = new List<FreVerionEnum>();
            
            //优先根据分组编码匹配芯片是否支持的场景
            IniChipInfo iniChipInfo = null;
            // A non-zero driverTypePro marks a grouped chip. Its main config's GroupCode is
            // compared with the entries' hex ChipCode; if there is no main config, the method
            // returns null.
            if (driverTypePro > 0)
            {
                ChipConfig chipConfig= GetMainChipConfigFromSubs(chipId, driverTypePro);
                if (chipConfig == null)
                {                    
                    LogHelper.WriteLog(new MsgInfo()
                    {                        
                        Content = "导入灯板为分组管理芯片，箱体工具暂未支持"
                    });
                    return null;
                }
                // ChipCode is a hex string, for example "1A" → 26, and only GDIC entries count.
                iniChipInfo = ini.ChipSupports.Find(c => c.ChipType == (int)ChipInterfaceType.GDIC && Convert.ToInt32(c.ChipCode,16) == chipConfig.GroupCode);
            }
           
            // Falls back to matching the plain chip id when the group lookup found nothing or the
            // chip is not grouped.
            if (iniChipInfo== null)
                iniChipInfo = ini.ChipSupports.Find(c => c.ChipType == (int)ChipInterfaceType.GDIC && Convert.ToInt32(c.ChipCode, 16) == chipId);
            if (iniChipInfo != null)
            {
                // Only keys set to true count. "V3.0" adds both Frequent_7680 and JumpLine; other
                // keys are ignored.
                foreach (var item in iniChipInfo.FieldFreqAdaps)
                {
                    if (item.Key == "V1.0" && item.Value) b.Add(FreVerionEnum.Frequent_5120);
                    else if (item.Key == "V2.0" && item.Value) b.Add(FreVerionEnum.V2);
                    else if (item.Key == "V3.0" && item.Value)
                    {
                        b.Add(FreVerionEnum.Frequent_7680);
                        b.Add(FreVerionEnum.JumpLine);
                    }
                    else if (item.Key == "V2.1" && item.Value) b.Add(FreVerionEnum.Frequent_3580);
                }
                return b;
            }
            else
            {
                // With no direct entry, the true keys of all GDIC entries whose ChipCode matches a
                // sub-chip GroupCode are merged and de-duplicated.
                var subChips = GetSubChipsConfigFromMain(chipId, driverTypePro);
                var configs = ini.ChipSupports.Where(c => c.ChipType == (int)ChipInterfaceType.GDIC
                      && subChips.Any(aa =>aa.GroupCode== Convert.ToInt32(c.ChipCode,16))
                    );
                string[] frequencies = new string[] { "V1.0", "V2.0", "V3.0", "V2.1" };
                // Only the four listed keys survive the filter, so here "V3.0" adds Frequent_7680
                // alone.
                var exist = configs.SelectMany(sm => sm.FieldFreqAdaps)
                    .Where(w => frequencies.Contains(w.Key) && w.Value == true)
                    .Select(s => s.Key).Distinct();
                foreach (var item in exist)
                {
                    switch (item)
                    {
                        case "V1.0": b.Add(FreVerionEnum.Frequent_5120); break;
                        case "V2.0": b.Add(FreVerionEnum.V2); break;
                        case "V3.0": b.Add(FreVerionEnum.Frequent_7680); break;
                        case "V2.1": b.Add(FreVerionEnum.Frequent_3580); break;
                        case "V3.1": b.Add(FreVerionEnum.JumpLine); break;
                    }
                }
                return b;
            }
        }
        #endregion

        #region Private/* 根据能力集获取支持场频集合 */
        private static List<FreVerionEnum> GetFrameByFunction(List<Function> functions)
        {
            // Frequent_5120 is always first, so a missing or empty capability list gives
            // [Frequent_5120].
            List<FreVerionEnum> _List = new List<FreVerionEnum>();
            _List.Add(FreVerionEnum.Frequent_5120);
            if (!(functions?.Count > 0)) return _List;
            // Each flag is the capability entry at a given byte address and bit; a missing entry
            // counts as disabled.
            var funtionEnalbe2 = functions?.Find(c => c.Byte == "0x02000228" && c.Bit == 4);
            var funtionEnalbe3 = functions?.Find(c => c.Byte == "0x02000227" && c.Bit == 7);
            var funtionscanCard = ConstFunctionList.Instance.IsSupportScanCbb || ConstFunctionList.Instance.IsSupportScanP615;
           
            // The flag found second enables V2 and the first enables Frequent_7680. The scan-card
            // settings in ConstFunctionList enable Frequent_3580, and JumpLine needs both the
            // first flag and scan-card support. For example, both flags on and no scan card give
            // [Frequent_5120, V2, Frequent_7680].
            if ((funtionEnalbe3?.Enable ?? false))     
                _List.Add(FreVerionEnum.V2);
            if ((funtionEnalbe2?.Enable ?? false))              
                _List.Add(FreVerionEnum.Frequent_7680);         
            if (funtionscanCard)
                _List.Add(FreVerionEnum.Frequent_3580);
            if (funtionEnalbe2?.Enable == true && funtionscanCard)
                _List.Add(FreVerionEnum.JumpLine);
            return _List;
        }
        #endregion

        #region Private/* 获取Json文本 */
        /// <summary>
        /// 获取Json文本
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private static string GetJsonFile(string filePath)
        {
            string strReadLine = string.Empty;
            // The caller has already checked that the file exists. Shared ReadWrite access lets
            // the file be read while another handle has it open.
            using (var readStream = new System.IO.FileStream(filePath, System.IO.FileMode.OpenOrCreate,
                           System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite))
            {
                // The whole file is read as UTF-8 text and handed to the JSON parser.
                using (System.IO.StreamReader sReader = new StreamReader(readStream, System.Text.Encoding.UTF8))
                {
                    strReadLine = sReader.ReadToEnd().ToString();
                }
            }

            return strReadLine;
        }

        #endregion

        #region Private/* 添加一项芯片信息 */
        /// <summary>
        /// 添加一项芯片信息
        /// </summary>
        /// <param name="varTempchipModels"></param>
        /// <param name="item"></param>
        /// <param name="assembly"></param>
        private static void GetAssemblyInfo(List<ChipModel> varTempchipModels, string item, Assembly assembly)
        {
            try
            {
                // Indexing [0] throws when the assembly has no ChipAttribute. The catch logs it,
                // so such a dll is simply left out of the list.
                ChipAttribute chipModelAttr = assembly.GetCustomAttributes(typeof(ChipAttribute), false)[0] as ChipAttribute;
                if (chipModelAttr != null)
                {
                    // ChipType and ChipFactory are localised using their Description as both the
                    // resource key and the default text; FullName keeps the dll path.
                    var chipModel = new ChipModel()
                    {
                        ChipName = chipModelAttr.ChipName,//ic名称
                        ChipType = ModeBase.GetLangStrEx(chipModelAttr.ChipType.Description(), chipModelAttr.ChipType.Description())
                        ,//ic规格
                        ChipCompany = ModeBase.GetLangStrEx(chipModelAttr.ChipFactory.Description(), chipModelAttr.ChipFactory.Description()),//ic厂家
                        ChipVersion = chipModelAttr.ChipVersion,//ic版本
                        ChipUpdateTime = chipModelAttr.ChipCreateDateTime,//ic更新时间
                        ChipDesc = chipModelAttr.ChipDesc,//ic描述
                        FullName = item
                    };
                    if (chipModel != null)
                        varTempchipModels.Add(chipModel);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "ChipFactoryHelper",
                    Content = "GetAssemblyInfo Exception =" + JsonHelper.ToJson(ex),
                    ErrLevel = ErrLevel.Error
                });
            }
        }
        #endregion

        #region Private/* 根据版本号获得下标 */
        private static int RetrurnIndexByVersion(string[] paths, string version)
        {
            return 0;
        }

        #endregion

        private static int ReturnNewVersionIndex(string[] paths)
        {
            return 0;
        }

        /// <summary>
        /// 根据箱体场频版本选择方式，刷新芯片BpData组合类型
        /// </summary>
        /// <param name="chipCommon"></param>
        private static void UpdateChipBPDataGroupExtend(IChipCommon chipCommon, FreVerionEnum freVerionEnum)
        {
            // Frequent_7680 and JumpLine use the single V3 extension object and clear the list;
            // every other version rebuilds the list and clears the V3 object. Only one of the two
            // is ever left set.
            if (chipCommon == null) return;
            var bPDataGroupExtends = new List<object>();
            if (freVerionEnum == FreVerionEnum.Frequent_7680 || freVerionEnum == FreVerionEnum.JumpLine)
            {
                if (chipCommon.BPDataGroupExtendV3 != null)
                {
                    // The V3 object is rebuilt as Frequent_7680 even when the version is JumpLine,
                    // with existing data re-read through JSON.
                    chipCommon.BPDataGroupExtendV3 = ChipBPExtendHelper.
                        GeChipDataGroupExtendByJson(JsonHelper.ToJson(chipCommon.BPDataGroupExtendV3), FreVerionEnum.Frequent_7680);
                }
                else
                {
                    chipCommon.BPDataGroupExtendV3 = ChipBPExtendHelper.GeChipDataGroupExtend(FreVerionEnum.Frequent_7680);
                }
                chipCommon.BPDataGroupExtend = null;
            }
            else
            {
                // Stored list entries are converted one by one for the current version; entries
                // that come back null are dropped.
                if (chipCommon.BPDataGroupExtend?.Count > 0)
                {
                    foreach (var item in chipCommon.BPDataGroupExtend)
                    {
                        var bPDataGroupExtend = ChipBPExtendHelper.GeChipDataGroupExtendByJson(JsonHelper.ToJson(item), freVerionEnum);
                        if (bPDataGroupExtend != null)
                        {
                            bPDataGroupExtends.Add(bPDataGroupExtend);
                        }
                    }
                    chipCommon.BPDataGroupExtend = bPDataGroupExtends;
                }
                else
                {
                    // Without stored entries, one default extension per FrequencyDefaults entry is
                    // created; for example, two defaults give up to two entries.
                    foreach (var frequencyEnum in chipCommon.FrequencyDefaults)
                    {
                        var bPDataGroupExtend = ChipBPExtendHelper.GeChipDataGroupExtend(freVerionEnum);
                        if (bPDataGroupExtend != null)
                        {
                            bPDataGroupExtends.Add(bPDataGroupExtend);
                        }
                    }
                    chipCommon.BPDataGroupExtend = bPDataGroupExtends;
                }
                chipCommon.BPDataGroupExtendV3 = null;
            }
        }
    }
}
