using System;
using Nova.Xml;

namespace DistributeLoadProgram
{
    /// <summary>
    /// The program list of a distributor program folder (FuncCardProgram.xml): its version note
    /// and one ProgramInfo element per program, whose attributes are ProgramInfoField.
    /// </summary>
    public partial class DistributeProgramInfoFile
    {
        private const String VerTitle = "Ver";

        private static readonly String[] ProgramInfoField;

        private readonly String[] _pragramInfoName = ProgramInfoField;
        private readonly String[] _programInfoValue = new String[3];
        private readonly int[] _scaleIndex = new int[2];
        private String _ver = "";

        private readonly object lockGetProgramInfoCount = new object();
        private readonly object lockGetProgramInfo = new object();
        private readonly object lockAddProgramInfo = new object();
        private readonly object lockRemoveProgramInfo = new object();

        public DistributeProgramInfoFile(String fileName, XmlFileFlag flag, out bool isOK)
            : base(fileName, flag, new[] { "FuncCardProgram", "ProgramInfo" }, out isOK)
        {
        }
    }
}
