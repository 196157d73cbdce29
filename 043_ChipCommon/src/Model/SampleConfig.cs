namespace ChipCommon.Model
{
    /// <summary>
    /// SampleConfig
    /// </summary>
    public class SampleConfig
    {
        /// <summary>
        /// M1
        /// </summary>
        public int M1{ get;set; }
        /// <summary>
        /// M2
        /// </summary>
        public int M2{ get;set; }
        /// <summary>
        /// N1
        /// </summary>
        public int N1{ get;set; }
        /// <summary>
        /// N2
        /// </summary>
        public int N2{ get;set; }

        /// <summary>
        /// 没有Dclk分频时的Dclk(Dclk=125/DclkUnitcycle)
        /// </summary>
        public int DclkUnitcycle{ get;set; }

        /// <summary>
        /// Dclk
        /// </summary>
        public float Dclk{ get;set; }

        /// <summary>
        /// 误差
        /// </summary>
        public float ErrorLevel{ get;set; }

        /// <summary>
        /// Gclk
        /// </summary>
        public float Gclk{ get;set; }

        /// <summary>
        /// IdealGclk
        /// </summary>
        public float IdealGclk{ get;set; }//最终理想的Gclk

        /// <summary>
        /// 一场内刷新次数(1,2,4)
        /// </summary>
        public int RefNumPerVs{ get;set; }
        /// <summary>
        /// 实际灰度深度
        /// </summary>
        public int GrayDepth{ get;set; }

        /// <summary>
        /// 成Gclk慢倍
        /// </summary>
        public int Fullrefresh{ get;set; }

    }
}
