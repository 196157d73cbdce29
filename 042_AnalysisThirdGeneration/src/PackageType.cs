/*
 * Tells request packets apart from response packets.
 */
namespace AnalysisThirdGeneration
{
    public enum PackageType
    {
        Request,    //请求包
        Responce  // 响应包
    }
}
