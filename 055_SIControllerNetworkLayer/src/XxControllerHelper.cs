/*
 * Builds a byte array of the given length with every byte set to 0xFF; a negative length throws.
 */
namespace SI.ControllerNetworkLayer
{
    public class XxControllerHelper
    {
        public static byte[] MakeClearPrimaryData(int parametersLength)
        {
            var paraValues = new byte[parametersLength];
            for (var i = 0; i < parametersLength; i++)
            {
                paraValues[i] = 0xFF;
            }
            return paraValues;
        }
    }
}
