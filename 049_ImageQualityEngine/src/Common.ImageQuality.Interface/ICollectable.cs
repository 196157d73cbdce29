using System;
using Common.ImageQuality.CommonData;
using Common.ImageQuality.Enum;

namespace Common.ImageQuality.Interface
{
    /// <summary>
    /// A calibration collector: DispatchHelper creates it, initialises it (with a follow-on
    /// collector where it has one) and runs it; the panels pause, resume and stop it.
    /// </summary>
    public interface ICollectable
    {
        CollectStateEnum CollectState { get; set; }

        bool IsInit { get; set; }

        CollectTypeEnum CollectTypeEnum { get; set; }

        object Result { get; set; }

        string Message { get; set; }

        /// <summary>Progress and chart points as the collector runs.</summary>
        Action<ProcessDataModel> CollectProgress { get; set; }

        /// <summary>Run order among the collectors the dispatcher runs.</summary>
        int Index { get; set; }

        ProcessType ProcessTypeEnum { get; set; }

        float CollectHz { get; set; }

        CollectStatus CollectStatus { get; set; }

        /// <summary>Takes the follow-on collector and the collector's parameters; returns
        /// whether it is ready and its share of the progress.</summary>
        Tuple<bool, int> InitCollect(ICollectable collectable, params object[] pars);

        /// <summary>Runs on a worker thread and calls action with the result when done.</summary>
        void StartCollectAsync(Action<ICollectable, object, string> action, bool isAutoCollect = true, params object[] pars);

        bool StopCollect();

        bool PauseCollect();

        bool ContinuedCollect();
    }
}
