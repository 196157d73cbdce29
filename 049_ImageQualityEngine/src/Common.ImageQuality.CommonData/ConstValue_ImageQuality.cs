using System;

namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// The image-quality panel's link to its host. RetrurnResult is called with (1, frame rate,
    /// result) when a collection has a result, (2, frame rate, null) when a result is cleared and
    /// (3, frame rate, null) to import one; a subscriber answers (handled, the result it holds).
    /// </summary>
    public static class ConstValue_ImageQuality
    {
        public static Func<Tuple<int, object, ImageEngineCollectInfo>, Tuple<bool, object>> RetrurnResult;
    }
}
