/*
 * Holds scan board settings for automatic refresh rate adjustment, along with small types that
 * carry the outcome of writing or reading a configuration. Each of the two parameter classes has a
 * clone method that creates an instance with default values and then fills it through its own
 * CopyTo. Because of that, a property left out of CopyTo falls back to its default in every clone.
 * Every field copied is an enum, integer, byte or bool, so a copy shares no state with its source.
 */
using System;

namespace ScanBoardAccessor.CommonMode
{
    /// <summary>
    /// Marked serializable so that its private fields, not its properties, are written when the
    /// instance is serialized.
    /// </summary>
    [Serializable]
    public class AutoAdjustRefreshRateParameters : Nova.SampleFrameWork.Common.IDeepCopyReferenceType<AutoAdjustRefreshRateParameters>, Nova.SampleFrameWork.Common.IDeepCloneable<AutoAdjustRefreshRateParameters>
    {
        #region 自动调整刷新率参数
        /// <summary>
        /// These two lengths are public, static and writable, so a change made through one instance
        /// affects every instance; 16 times 8 gives 128.
        /// </summary>
        public static int  OneParameterLen=16;
        public static int AllParameterNumberLen=16*8;
        private Nova.DMLayer.Common.AutoAdjustRefreshRateType _adjustRateType = Nova.DMLayer.Common.AutoAdjustRefreshRateType.RefNumPerVs ;
        public Nova.DMLayer.Common.AutoAdjustRefreshRateType AdjustRateType
        {
            get { return _adjustRateType; }
            set { _adjustRateType = value; }
        }
        private int _totalUnitNum = 0;
        public int TotalUnitNum
        {
            get { return _totalUnitNum; }
            set { _totalUnitNum = value; }
        }
        /// <summary>
        /// Stored as UInt16, so only values from 0 to 65535 fit, whereas the int property of the
        /// same name in AutoRateParameters takes any int.
        /// </summary>
        private UInt16 _totalGclkUnitNumPerScan = 0;
        public UInt16 TotalGclkUnitNumPerScan
        {
            get { return _totalGclkUnitNumPerScan; }
            set { _totalGclkUnitNumPerScan = value; }
        }
        private int _refNumPerVs = 0;
        public int RefNumPerVs
        {
            get { return _refNumPerVs; }
            set { _refNumPerVs = value; }
        }
        /// <summary>
        /// A byte, so only 0 to 255 fit, whereas GCLKRate in AutoRateParameters is an int.
        /// </summary>
        private byte _gclkRate = 0;
        public byte GCLKRate
        {
            get { return _gclkRate; }
            set { _gclkRate = value; }
        }

        private bool _isEnableTranCntNum = false;
        public bool IsEnableTranCntNum 
        { 
            get { return _isEnableTranCntNum; }
            set { _isEnableTranCntNum = value; }
        }

        /// <summary>
        /// Both counts start at 3, so a new instance or a clone carries 3 until they are set.
        /// </summary>
        private int _m1TranCntNum = 3;
        public int M1TranCntNum 
        { 
            get { return _m1TranCntNum; }
            set { _m1TranCntNum = value; }
        }

        private int _m2TranCntNum = 3;
        public int M2TranCntNum 
        { 
            get { return _m2TranCntNum; }
            set { _m2TranCntNum = value; }
        }

        /// <summary>
        /// LightTime and LightTimeNum2 both start at 2650.
        /// </summary>
        private int _lightTime = 2650;
        public int LightTime
        {
            get { return _lightTime; }
            set { _lightTime = value; }
        }    
        private int _lightTimeMun2 = 2650;
        public int LightTimeNum2
        {
            get { return _lightTimeMun2; }
            set { _lightTimeMun2 = value; }
        }

        /// <summary>
        /// Gives back false only when the target is null; in every other case it overwrites all ten
        /// settable properties of the target and gives back true.
        /// </summary>
        public bool CopyTo(AutoAdjustRefreshRateParameters obj)
        {
            if (obj == null) return false;
            var param = obj as AutoAdjustRefreshRateParameters;
         
                param.AdjustRateType = this.AdjustRateType;
                param.GCLKRate = this.GCLKRate;
                param.RefNumPerVs = this.RefNumPerVs;
                param.TotalGclkUnitNumPerScan = this.TotalGclkUnitNumPerScan;
                param.TotalUnitNum = this.TotalUnitNum;
                param.IsEnableTranCntNum = this.IsEnableTranCntNum;
                param.M1TranCntNum = this.M1TranCntNum;
                param.M2TranCntNum = this.M2TranCntNum;
                param.LightTime = this.LightTime;
                param.LightTimeNum2 = this.LightTimeNum2;
                return true;
       
        }

        /// <summary>
        /// The new instance is never null, so CopyTo succeeds and the copy is returned.
        /// </summary>
        public AutoAdjustRefreshRateParameters Clone()
        {
            var param = new AutoAdjustRefreshRateParameters();
            if (this.CopyTo(param))
            {
                return param;
            }
            else
            {
                return null;
            }
        }
        #endregion
    }


    /// <summary>
    /// Has the same enum, rate and refresh fields as the class above, plus clock timing, blanking
    /// and M, N, DIV and G values, all stored as int.
    /// </summary>
    [Serializable]
	public class AutoRateParameters : Nova.SampleFrameWork.Common.ICopy, ICloneable
	{
        #region 自动调整刷新率参数
        public static int  OneParameterLen=16;
        public static int AllParameterNumberLen=16*8;

        /// <summary>
        /// Starts as RefNumPerVs, the same default as in the first class.
        /// </summary>
        private Nova.DMLayer.Common.AutoAdjustRefreshRateType _adjustRateType = Nova.DMLayer.Common.AutoAdjustRefreshRateType.RefNumPerVs ;
        public Nova.DMLayer.Common.AutoAdjustRefreshRateType AdjustRateType
        {
            get { return _adjustRateType; }
            set { _adjustRateType = value; }
        }

        private int _totalGclkUnitNumPerScan = 0;
        public  int TotalGclkUnitNumPerScan
        {
            get { return _totalGclkUnitNumPerScan; }
            set { _totalGclkUnitNumPerScan = value; }
        }

        private int _refNumPerVs = 0;
        /// <summary>
        /// VS总的刷新次数
        /// </summary>
        public int RefNumPerVs
        {
            get { return _refNumPerVs; }
            set { _refNumPerVs = value; }
        }
        private int _gclkRate = 0;
        public int GCLKRate
        {
            get { return _gclkRate; }
            set { _gclkRate = value; }
        }
        private int _dclkUnitCycle = 0;
        public int DclkUnitCycle
        {
            get { return _dclkUnitCycle; }
            set { _dclkUnitCycle = value; }
        }

        /// <summary>
        /// DclkPhase and DclkHigh start at 3, while every other int field here starts at 0.
        /// </summary>
        private int _dclkPhase = 3;
        public int DclkPhase
        {
            get { return _dclkPhase; }
            set { _dclkPhase = value; }
        }

        private int _dclkHigh = 3;
        public int DclkHigh
        {
            get { return _dclkHigh; }
            set { _dclkHigh = value; }
        }

        private int _blankUnitTime = 0;
        public int BlankUnitTime
        {
            get { return _blankUnitTime; }
            set { _blankUnitTime = value; }
        }

        private int _rowChangePoint = 0;
        public int RowChangePoint
        {
            get { return _rowChangePoint; }
            set { _rowChangePoint = value; }
        }

        private int _ctrlEndPoint = 0;
        public int CtrlEndPoint
        {
            get { return _ctrlEndPoint; }
            set { _ctrlEndPoint = value; }
        }

        private int _syscycPerScan = 0;
        public int SyscycPerScan
        {
            get { return _syscycPerScan; }
            set { _syscycPerScan = value; }
        }
        private int _m = 0;
        public int M
        {
            get { return _m; }
            set { _m = value; }
        }
        private int _n = 0;
        public int N
        {
            get { return _n; }
            set { _n = value; }
        }
        private int _div = 0;
        public int DIV
        {
            get { return _div; }
            set { _div = value; }
        }
        private int _g = 0;
        public int G
        {
            get { return _g; }
            set { _g = value; }
        }


        /// <summary>
        /// The is test fails for null and for any other type, so either case returns false with
        /// nothing copied; otherwise all fifteen settable properties are copied.
        /// </summary>
        public bool CopyTo(object obj)
        {
            if (!(obj is AutoRateParameters))
                return false;
            AutoRateParameters param = (AutoRateParameters)obj;
            param.AdjustRateType = this.AdjustRateType;
            param.GCLKRate = this.GCLKRate;
            param.RefNumPerVs = this.RefNumPerVs;
            param.TotalGclkUnitNumPerScan = this.TotalGclkUnitNumPerScan;
            param.M = this.M;
            param.N = this.N;
            param.DIV = this.DIV;
            param.G = this.G;
            param.RowChangePoint = this.RowChangePoint;
            param.BlankUnitTime = this.BlankUnitTime;
            param.CtrlEndPoint = this.CtrlEndPoint;
            param.SyscycPerScan = this.SyscycPerScan;
            param.DclkUnitCycle = this.DclkUnitCycle;
            param.DclkPhase = this.DclkPhase;
            param.DclkHigh = this.DclkHigh;
            return true;
        }
        /// <summary>
        /// Returns object to satisfy ICloneable, so callers must cast the result back to
        /// AutoRateParameters.
        /// </summary>
        public object Clone()
        {
            AutoRateParameters param = new AutoRateParameters();
            if (this.CopyTo(param))
            {
                return param;
            }
            else
            {
                return null;
            }
        }
        #endregion	
	}

    /// <summary>
    /// Wraps a single write result so that it can be passed or replaced as one object.
    /// </summary>
    public class ThirdGenerationWriteScanBoardConfigResult
    {

        public ThirdGenerationWriteConfigResult Result { get; set; }

    }

    /// <summary>
    /// Event data for a completed send, holding the port name, the write result and an untyped Tag
    /// that the sender sets and the handler reads back.
    /// </summary>
    public class ThirdGenerationScanBoardSendCompletedEventArgs : EventArgs
    {
        public string  ComPort { get; set; }
        public ThirdGenerationWriteConfigResult ConfigResult { get; set; }
        public object Tag { get; set; }
    }

    /// <summary>
    /// An immutable carrier for the outcome of a configuration read.
    /// </summary>
    public class ReadConfigCallBackInfo
    {
        #region Private Filed

        /// <summary>
        /// Always overwritten by the constructor, the only way to create this class, so ReadResult
        /// is always the value passed in.
        /// </summary>
        ThirdGenerationReadConfigResult _readResult =
            ThirdGenerationReadConfigResult.Succeed;

        #endregion

        /// <summary>
        /// Has no setter, so the result stays fixed once the object is built.
        /// </summary>
        public ThirdGenerationReadConfigResult ReadResult
        {
            get { return _readResult; }
        }

        public ReadConfigCallBackInfo(ThirdGenerationReadConfigResult readResult)
        {
            _readResult = readResult;
        }

    }

}
