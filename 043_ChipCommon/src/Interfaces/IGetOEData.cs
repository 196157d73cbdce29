/*
 * Declares producing OE data as bytes, with smart mode off by default.
 */
namespace ChipCommon.Interfaces
{
    public interface IGetOEData
    {
        byte[] GetOEData(bool isSmartMode = false);
    }
}
