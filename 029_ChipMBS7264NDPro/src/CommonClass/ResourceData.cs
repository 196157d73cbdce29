namespace Chip_MBS7264_ND_Pro.CommonClass
{
    /// <summary>
    /// 用于资源文件的数据结构和加载的抽象类。
    /// </summary>
    abstract class ResourceData
    {
        /// <summary>
        /// 从资源文件加载数据。成功加载返回true，否则返回false。
        /// </summary>
        /// <returns></returns>
        public abstract bool LoadData();
    }
}
