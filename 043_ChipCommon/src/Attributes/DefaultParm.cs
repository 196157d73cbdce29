/*
 * Holds one shared constant, 5000, matching FrequencyAttribute's default maxValue.
 */
namespace ChipCommon.Attributes
{
    public struct DefaultParm
    {
        public const double MaxValue = 5000;
    }

}
