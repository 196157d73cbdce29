using System.Collections.Generic;
using System.Windows.Forms;
using SyveTra.GigabitSystem.Common;

namespace SyveTra.GigabitSystem.UI
{
    /// <summary>The online-correction page; the point-correction tool uses its upload parameters.</summary>
    public class UC_OnLineCorrection : UserControl
    {
        public enum UploadCoefsMode
        {
            /// <summary>The coefficients are written to the scan boards.</summary>
            WriteCoefMode,
        }

        /// <summary>What an upload sends: its mode and, a screen an entry, the coefficients.</summary>
        public class UploadCoefsParamsters
        {
            public UploadCoefsMode UploadCoefsModeType { get; set; }

            public List<ScreenWriteCoefInfo> WriteCoefsInfos { get; set; }
        }
    }
}
