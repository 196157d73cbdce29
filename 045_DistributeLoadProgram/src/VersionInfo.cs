/*
 * Plain data holders for version statistics: an integer Cout, remarks, and a list of detail
 * entries, each given by sender, port and distribute index.
 */
using System;
using System.Collections.Generic;

namespace DistributeLoadProgram
{
    public class VersionStatisticalInfo
    {
        public Int32 Cout = 0;
        public String Remarks = "";
        public List<VersionDetailInfo> VersionDetailInfo = new List<VersionDetailInfo>();
    }

    public class VersionDetailInfo
    {
        public Byte SenderIndex = 0;
        public Byte PortIndex = 0;
        public UInt16 DistributeIndex = 0;

    }




}
