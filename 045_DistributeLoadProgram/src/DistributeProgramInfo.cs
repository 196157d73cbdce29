using System;

namespace DistributeLoadProgram
{
    /// <summary>One program of a program list: its name, FPGA file and the distributor model (hex) it is for.</summary>
    public class DistributeProgramInfo
    {
        public String Name = "";
        public String DistributeFPGAFileName = "";
        public String DistributeModel = "";
    }
}
