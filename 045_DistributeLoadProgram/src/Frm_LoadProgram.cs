using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Nova.Drawing;
using Nova.Resource.Language;
using SyveTra.GigabitSystem.Common;
using SyveTra.Message.Client;

namespace DistributeLoadProgram
{
    /// <summary>
    /// The window of the distributor program page: it holds UC_LoadProgram, hands it the link to
    /// the service and the distributors configured on each link, passes the keys typed on it to
    /// the page and asks the page before it closes. Its static tables give the page its texts.
    /// </summary>
    public class Frm_LoadProgram : Form
    {
        /// <summary>The page's texts by key; a key it lacks shows the page's own (Chinese) text.</summary>
        public static Hashtable LangHashTable = new Hashtable();

        public static FontAdjuster AdjusterFontObj = new FontAdjuster();

        public static ProtocalLangParser ProtocalLangParser = new ProtocalLangParser(LangHashTable);

        private readonly UC_LoadProgram _ucLoadProgram = new UC_LoadProgram();

        public Frm_LoadProgram(LCTServerMessageProxy serverProxy, Dictionary<string, List<SenderModulationInfo>> senderModulationInfo)
        {
            Text = "分线器程序加载";
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            KeyPreview = true;
            _ucLoadProgram.SenderModulationInfoDic = senderModulationInfo;
            _ucLoadProgram.ServerProxy = serverProxy;
            Controls.Add(_ucLoadProgram);
            AdjusterFontObj.Attach(this);
            KeyPress += _ucLoadProgram.LoadProgram_KeyPress;
            FormClosing += (sender, e) => e.Cancel = !_ucLoadProgram.IsExist();
        }
    }
}
