/*
 * Subclasses ColorTempretureCollect without adding or overriding any members.
 */
using Common.ImageQuality;
using ProtocalLibComomon;
using SI.ControllerMode;
namespace ImageQualityEngine.Collection
{
    public class ColorTempretureCollect_Advance : ColorTempretureCollect
    {
        /// <summary>
        /// The empty body only runs the base class's parameterless constructor.
        /// </summary>
        public ColorTempretureCollect_Advance()
        { }
    }
}
