/*
 * Holds one display row: a firmware name and its download path. ProgramNameString mirrors
 * ProgramName and is refreshed by both the setter and the constructor.
 */
namespace MultiProgramUpdating.Model
{

    public class ProgramInfo
    {
        private string _programName;
        public string ProgramName
        {
            get
            {
                return _programName;
            }
            set
            {
                _programName = value;
                // Keeps ProgramNameString equal to the name after every assignment.
                GetUIInfo();
            }
        }
        public string ProgramPath { get; set; }
        public string ProgramNameString { get; private set; }

        public ProgramInfo() : base()
        {
            GetUIInfo();
        }

        private void GetUIInfo()
        {
            ProgramNameString = _programName;

        }
    }
}
