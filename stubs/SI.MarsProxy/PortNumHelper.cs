// Stand-in for the Mars link-service proxy library (SI.MarsProxy): the output ports of a
// sending-card model. The stand-in sending card has 16, whatever its model.
namespace SI.MarsProxy.Commom
{
    public static class PortNumHelper
    {
        public static int GetPortNumber(int modelId)
        {
            return 16;
        }
    }
}
