// Stand-in for the Mars link-service proxy library (SI.MarsProxy): the sending-card model ids.
// The stand-in names none of them, so a model prints as its number.
namespace SI.MarsProxy.Mode
{
    public enum NSCardType
    {
    }
}
