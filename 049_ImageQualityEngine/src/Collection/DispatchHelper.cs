/*
 * Builds and runs a set of image-quality collectors, one per test type. CreateCollect adds
 * collectors to a list that every other method shares, picking a variant from the speed-up list,
 * the equipment connection mode or a config flag. InitCollect links the Gamma collector to the
 * ColorTemperature one, and that one to the overwrite collector, then initializes the rest and
 * sets their frequency and progress callback. StartCollect runs the collect-type items one at a
 * time in Index order and waits for each to report back. SetCollectStatus passes cancel, pause and
 * continue to every item.
 */
using Common.ImageQuality.Enum;
using Common.ImageQuality.Interface;
using Common.Log;
using Common.ImageQuality.CommonData;
using Common.Params;
using Nova.DMLayer.Object;
using Nova.SampleFrameWork.Utilities;
using SI.ControllerMode.Equipment;
using SI.ControllerMode;
using Singleton;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ImageQualityEngine.Collection
{
    /// <summary>
    /// 采集任务调度器
    /// </summary>
    public class DispatchHelper
    {
        /// <summary>
        /// Stays null when the constructor gets null, which the ColorTemperature branch checks
        /// before using it.
        /// </summary>
        private List<Tuple<CollectTypeEnum, bool>> _speedUpList = null;

        /// <summary>
        /// Items are added in the order CreateCollect is called and duplicates are allowed, but
        /// runs and initialization go by Index, not by insertion order.
        /// </summary>
        private List<ICollectable> Collectables = new List<ICollectable>();
        /// <summary>
        /// 采集调度
        /// </summary>
        /// <param name="speedUpList">测试项是否加速的List</param>
        public DispatchHelper(List<Tuple<CollectTypeEnum, bool>> speedUpList = null)
        {
            if (speedUpList != null)
            {
                _speedUpList = speedUpList;
            }
        }
        /// <summary>
        /// 创建采集对象
        /// </summary>
        /// <param name="collectTypeEnum">采集枚举类型</param>
        /// <param name="pars">可变参数</param>
        /// <returns></returns>
        public bool CreateCollect(CollectTypeEnum collectTypeEnum, params object[] pars)
        {
            switch (collectTypeEnum)
            {
                case CollectTypeEnum.BrightnessUniformity:
                    Collectables.Add(new BrightnessCollect());
                    break;
                case CollectTypeEnum.ColorTemperature:
                    // The speed-up collector is chosen only when the first ColorTemperature entry
                    // in the list is true and the mode is Adjust_IT6500 or TestMode. A missing
                    // entry gives null, which is not true, so the normal collector is used.
                    if (_speedUpList != null && _speedUpList?.FirstOrDefault(x => x.Item1 == CollectTypeEnum.ColorTemperature)?.Item2 == true && (SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode == EquipmentConnectionMode.Adjust_IT6500 || SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode == EquipmentConnectionMode.TestMode))
                    {
                        Collectables.Add(new ColorTempretureCollect_SpeedUp());
                    }
                    else
                    {
                        Collectables.Add(new ColorTempretureCollect());
                    }
                    break;
                case CollectTypeEnum.ColorTempretureOverWrite:
                    ColorTempOverwriteCollection colorTempOverwriteCollection = new ColorTempOverwriteCollection();
                    // Needs at least two arguments that convert to double, read as X then Y; fewer
                    // arguments throw before anything is added.
                    colorTempOverwriteCollection.WhiteOverData = new MeasureInfo() { X = Convert.ToDouble(pars[0]), Y = Convert.ToDouble(pars[1]) };
                    Collectables.Add(colorTempOverwriteCollection);
                    break;
                case CollectTypeEnum.ColorGamut:
                    ColorGamutCollect colorGamutCollect = new ColorGamutCollect();
                    // The gamut argument is optional. A first argument that is not a ColorGamut is
                    // assigned as null through the as cast.
                    if (pars != null && pars.Length != 0)
                        colorGamutCollect._colorGamutInfo.LEDColorGamnut = pars[0] as ColorGamut;
                    Collectables.Add(colorGamutCollect);
                    break;
                case CollectTypeEnum.Gamma:
                    if (ConstFunctionList.Instance.IsMultiModeHighBitGamma)
                    {
                        Collectables.Add(new GrayCollect_Advance());
                        LogHelper.WriteLog(new MsgInfo { Content = "TBS采集策略", FileNamePath = PathEnum.Temp, ErrLevel = Common.Log.ErrLevel.Info });
                    }
                    else
                    {
                        Collectables.Add(new GrayCollect());
                        LogHelper.WriteLog(new MsgInfo { Content = string.Format("默认采集策略,是否开启加速：{0}", ImageQualityConstConfigValue.Instance.IsSpeedUp), FileNamePath = PathEnum.Temp, ErrLevel = Common.Log.ErrLevel.Info });
                    }
                    // Gamma and MG return directly, with the same true result that the break path
                    // reaches.
                    return true;
                case CollectTypeEnum.MGCollect:
                    Collectables.Add(new MGCollect());
                    LogHelper.WriteLog(new MsgInfo {Content = "TBS5367低灰（MG）标定", FileNamePath = PathEnum.Temp, ErrLevel = Common.Log.ErrLevel.Info});
                    return true;
                default:
                    // Unknown types add nothing and report false.
                    return false;
            }
            return true;
        }

        public bool SetCollectStatus(CollectStatus collectStatus)
        {
            if (Collectables != null && Collectables.Count > 0)
            {
                foreach (ICollectable item in Collectables)
                {
                    // Cancel skips items already cancelled, so StopCollect is not repeated. Any
                    // other status does nothing, and an empty list still returns true.
                    if (collectStatus == CollectStatus.Cancel && item.CollectStatus != CollectStatus.Cancel)
                    {
                        item.StopCollect();
                    }
                    else if (collectStatus == CollectStatus.Pause)
                    {
                        item.PauseCollect();
                    }
                    else if (collectStatus == CollectStatus.Continued)
                    {
                        item.ContinuedCollect();
                    }
                }
                return true;
            }
            else
            {
                return true;
            }
        }

        public void StartCollect(Action<ICollectable, Object,string> action, Action<bool> itemPro, bool isAutoCollect = true)
        {
            // Deferred query, evaluated by the foreach: only Collect-type items, in ascending
            // Index.
            var iOrderedCollect = Collectables.Where(x => x.ProcessTypeEnum == ProcessType.Collect).OrderBy(x => x.Index);
            bool res = true;
            var isAllow = false;
            try
            {
                foreach (ICollectable item in iOrderedCollect)
                {
                    // Stops after the first failure. With Index 1, 2 and 3, if item 1 ends not OK,
                    // items 2 and 3 never start.
                    if (!res)
                        break;

                    // Each pass appends a handler to the same local delegate, so later items
                    // receive the caller's action plus every handler added so far. Each handler
                    // checks the state of the item it captured, and any invocation sets isAllow.
                    action += (a, b, c) => { if (!(item.CollectState==CollectStateEnum.OK)) { res = false; } isAllow = true; };
                    item.CollectStatus = CollectStatus.Start;
                    item.StartCollectAsync(action, isAutoCollect);

                    // Blocks the calling thread, polling until some invocation of the callback
                    // sets isAllow.
                    while (!isAllow)
                    {
                        ThreadUtils.Delay(100, 50);
                    }
                    // Reset so that the next item waits for its own callback.
                    isAllow = false;
                    // Pauses between items for the configured switch time.
                    ThreadUtils.Delay(ImageQualityConstConfigValue.Instance.SwitchItemCollectTime, 50);
                }
            }
            catch (Exception ex)
            {
                // An exception ends the loop and makes the overall result false.
                res = false;
                isAllow = false;
                LogHelper.WriteLog("DispatchHelper.StartCollect",ex, ErrLevel.Error, PathEnum.Temp);
            }
            // Reports the overall result once, after all items or after the first failure.
            itemPro?.Invoke(res);
        }

        public List<Tuple<CollectTypeEnum, bool,int>> InitCollect(Action<ProcessDataModel> CollectProgress, float collectHz)
        {
            List<Tuple<CollectTypeEnum, bool,int>> res = new List<Tuple<CollectTypeEnum, bool,int>>();
            var iOrderedCollect = Collectables.Where(x => x.ProcessTypeEnum == ProcessType.Collect).OrderBy(x => x.Index);
            // The linked initialization happens only when both a Gamma and a ColorTemperature
            // collector exist.
            var x8Collector = Collectables.FirstOrDefault(x => x.CollectTypeEnum == CollectTypeEnum.Gamma);
            if (x8Collector!=null)
            {
                var iccCollect = Collectables.FirstOrDefault(x => x.CollectTypeEnum == CollectTypeEnum.ColorTemperature);
                if (iccCollect != null)
                {
                    var black1024 = x8Collector.InitCollect(iccCollect);
                    res.Add(new Tuple<CollectTypeEnum, bool, int>(x8Collector.CollectTypeEnum, black1024.Item1,black1024.Item2));
                    //同时初始化白偏采集对象
                    var whiteOverWrite = Collectables.FirstOrDefault(x => x.CollectTypeEnum == CollectTypeEnum.ColorTempretureOverWrite);
                    if (whiteOverWrite != null)
                    {
                        // The overwrite collector is linked only inside the Gamma branch, so it is
                        // skipped when no Gamma collector exists.
                        var whiteInit = iccCollect.InitCollect(whiteOverWrite, null);
                        res.Add(new Tuple<CollectTypeEnum, bool, int>(iccCollect.CollectTypeEnum, whiteInit.Item1,whiteInit.Item2));
                    }
                }
            }
            foreach (var item in iOrderedCollect)
            {
                // Only items not yet reporting IsInit get a plain InitCollect(null, null) and a
                // result entry.
                if (!item.IsInit)
                {
                    var initStatus = item.InitCollect(null, null);
                    res.Add(new Tuple<CollectTypeEnum, bool, int>(item.CollectTypeEnum, initStatus.Item1,initStatus.Item2));
                }
                // Every collect-type item gets the frequency, whether or not it was initialized
                // here.
                item.CollectHz = collectHz;
            }
            // The progress callback is set on all items, including those that are not of Collect
            // type.
            Collectables.ForEach(x => { x.CollectProgress = CollectProgress; });
            // Can be empty when every item was already initialized and nothing was linked.
            return res;
        }
    }
}
