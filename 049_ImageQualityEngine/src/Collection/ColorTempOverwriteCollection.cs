using Common.ImageQuality.CommonData;
using Common.ImageQuality.Enum;
using Common.ImageQuality.Interface;
using LangStrResource;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace ImageQualityEngine.Collection
{
    /// <summary>
    /// 采集类型为5 
    /// </summary>
    public class ColorTempOverwriteCollection : ICollectable
    {
        private const string Tag = "ColorTempOverwriteCollection";

        #region IProcessable 成员

        public ColorTempOverwriteCollection()
        {
            // Index 5 matches the collection type number in the class summary.
            Index = 5;
            ProcessTypeEnum = ProcessType.Commonality;
        }

        public CollectTypeEnum CollectTypeEnum { get; set; } = CollectTypeEnum.RGBWhite;

        /// <summary>
        /// 采集的界面运行状态
        /// </summary>
        public CollectStateEnum CollectState { get; set; }

        /// <summary>
        /// 装载的数据
        /// </summary>
        public object Result { get; set; }

        /// <summary>
        /// 装载的采集数据的信息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 运行的信息输出
        /// </summary>
        public Action<ProcessDataModel> CollectProgress { get; set; }

        /// <summary>
        /// 是否初始化
        /// </summary>
        /// <returns></returns>
        public bool IsInit { get; set; } = false;

        /// <summary>
        /// 重开采集
        /// </summary>
        /// <returns></returns>
        public bool ContinuedCollect()
        {
            // Pause, resume and stop only change CollectStatus; nothing in this class reads it, so
            // the hosting workflow must act on it.
            CollectStatus = CollectStatus.Ongoing;
            return true;
        }

        /// <summary>
        /// 暂停采集
        /// </summary>
        /// <returns></returns>
        public bool PauseCollect()
        {
            CollectStatus = CollectStatus.Pause;
            return true;
        }

        /// <summary>
        /// 终止采集
        /// </summary>
        /// <returns></returns>
        public bool StopCollect()
        {
            CollectStatus = CollectStatus.Halt;
            return true;
        }

        /// <summary>
        /// 采集执行器的索引
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// PGC 类型
        /// </summary>
        public ProcessType ProcessTypeEnum { get; set; }

        #endregion IProcessable 成员

        #region EngineProperty

        /// <summary>
        /// 设置信号的针对信息
        /// </summary>
        public MeasureInfo WhiteOverData { get; set; }

        /// <summary>
        /// 信号的频率数
        /// </summary>
        public float CollectHz { get; set; }

        /// <summary>
        /// 采集的状态
        /// </summary>
        public CollectStatus CollectStatus { get; set; } = CollectStatus.Halt;

        #endregion EngineProperty

        #region EngineDeal

        /// <summary>
        /// 初始化采集线程
        /// </summary>
        /// <param name="collectable"></param>
        /// <param name="pars"></param>
        public Tuple<bool, int> InitCollect(ICollectable collectable, params object[] pars)
        {
            // With null or fewer than two parameters the previous target is kept (null on a fresh
            // instance), yet initialization still reports success.
            if (pars != null && pars.Length >= 2)
            {
                WhiteOverData = new MeasureInfo()
                {
                    X = Convert.ToDouble(pars[0]),
                    Y = Convert.ToDouble(pars[1])
                };
            }

            IsInit = true;

            return new Tuple<bool, int>(true, 1);
        }

        /// <summary>
        /// 重新加载
        /// </summary>
        public void StartCollectAsync(Action<ICollectable, object, string> action, bool isAutoCollect = true, params object[] pars)
        {
            // Fire and forget: the task is not returned, so exceptions from the callback are not
            // observed by the caller.
            Task.Run(() =>
            {
                // The target is all this collector produces, so it is complete when it hands it
                // on: the colour temperature collector waits for that state.
                CollectState = CollectStateEnum.COMPLETED;

                // Runs on a thread-pool thread, so the callback must marshal to the UI thread
                // itself before touching Windows Forms controls. WhiteOverData is null here if
                // InitCollect got fewer than two parameters.
                action?.Invoke(this, this.WhiteOverData, ModeBase.GetLangStrEx("白色温复写！", "img_WhiteClrOverride"));
            });
        }

        #endregion EngineDeal
    }
}
