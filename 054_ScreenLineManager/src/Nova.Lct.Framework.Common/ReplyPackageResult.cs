/*
 * Two reply outcomes; Success, value 0, is the default.
 */
namespace Nova.Lct.Framework.Common
{
    public enum ReplyPackageResult
    {
        Success,
        Fail,
    }
}
