namespace Nova.SILayer.HardwareWrapper
{
    /// <summary>
    /// A driver chip that patches the receiving card's 1K cbb block and sets its bad-point
    /// detection registers.
    /// </summary>
    public interface ICommonCbbInterface
    {
        void IReplacecbbAddress(byte[] data, bool isSmartMode = false);

        void SetRegisterBadPoint(bool isSmartMode = false);
    }
}
