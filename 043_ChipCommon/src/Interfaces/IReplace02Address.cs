namespace ChipCommon.Interfaces
{
    /// <summary>
    /// Method shares the interface's name, which C# allows only in an interface.
    /// </summary>
    public interface IReplace02Address
    {
        /// <summary>
        /// 替换02C1地址
        /// </summary>
        /// <param name="data"></param>
        void IReplace02Address(ref byte[] data, bool isSmartMode = false);
    }
}
