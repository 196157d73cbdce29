/*
 * One decoded packet: its raw bytes, plus whether it went out or came in.
 */
namespace AnalysisThirdGeneration
{
    enum PhaseType
    {
        In,
        Out
    }

    class OneGroupData
    {
        public int DeviceIndex { set; get; }
        public PhaseType PType { set; get; }
        public byte[] DataContent { set; get; }
    }
}
