/*
 * Runs one piece of work on a BackgroundWorker thread and calls a follow-up handler when it ends.
 * The constructor subscribes both handlers supplied by the caller, Start launches the work, and
 * Stop removes the same delegate instances kept in the fields.
 */
using System.ComponentModel;

namespace CloudConfigManager
{
    /// <summary>
    /// 异步线程工作类
    /// </summary>
    class AsyncWork
    {
        BackgroundWorker bWorker = null;
        DoWorkEventHandler DWEH = null;
        RunWorkerCompletedEventHandler RWCEH = null;

        /// <summary>
        /// 构造异步线程工作类的实例
        /// </summary>
        /// <param name="bWorker_DoWork">线程执行内容</param>
        /// <param name="bWorker_RunWorkerCompleted">线程完成后执行的内容</param>
        internal AsyncWork(DoWorkEventHandler bWorker_DoWork, RunWorkerCompletedEventHandler bWorker_RunWorkerCompleted)
        {
            this.bWorker = new BackgroundWorker();
            this.DWEH = new DoWorkEventHandler(bWorker_DoWork);
            this.bWorker.DoWork += this.DWEH;
            this.RWCEH = new RunWorkerCompletedEventHandler(bWorker_RunWorkerCompleted);
            this.bWorker.RunWorkerCompleted += this.RWCEH;
        }

        /// <summary>
        /// 开始异步工作
        /// </summary>
        internal void Start()
        {
            // BackgroundWorker throws InvalidOperationException if this is called while an earlier
            // run is still busy.
            this.bWorker.RunWorkerAsync();
        }

        /// <summary>
        /// 停止异步工作
        /// </summary>
        internal void Stop()
        {
            // Only unsubscribes the handlers. It does not request cancellation, so a run already
            // in progress keeps going without its completion handler.
            this.bWorker.DoWork -= this.DWEH;
            this.bWorker.RunWorkerCompleted -= this.RWCEH;
        }
    }
}
