/*
 * Shows one firmware package's details from the selected tree node and, through either of two
 * buttons, copies that package's local file into the last download folder. The constructor fills
 * the labels and shows exactly one button, chosen by the hand-upgrade flag. Both buttons share one
 * click handler, which logs a tracking event, copies the file, sets DialogResult and closes. After
 * OK, the caller can read FirmwareSavePath.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using SyveTra.GigabitSystem.CloudServerManager;
using SyveTra.GigabitSystem.CloudServerManager.V2;
using Nova.Windows.Forms;

namespace CloudConfigManager
{
    /// <summary>
    /// 固件信息
    /// </summary>
    public partial class Frm_FirmwareInfo : Form
    {
        // 配置文件保存路径
        private readonly string LocalSavePath;
        // 主控选择节点
        private RcfgxTreeNodeV2 _clientNode;
        /// <summary>
        /// Set only after a successful copy; stays null when the dialog returns Cancel.
        /// </summary>
        public string FirmwareSavePath { get; private set; }


        /// <summary>
        /// 固件信息
        /// </summary>
        /// <param name="clickNode"></param>
        public Frm_FirmwareInfo(RcfgxTreeNodeV2 clickNode,bool isHandUpgrade = false)
        {
            InitializeComponent();
            _clientNode = clickNode;
            InitLableText(clickNode);
            // Read once per dialog, so a settings change takes effect only for dialogs opened
            // later.
            LocalSavePath =  Properties.Settings.Default.LastDownloadPath;
            if (isHandUpgrade)
            {
                crystalButton_CurrentUpgrade.Visible = true;
                crystalButton_load.Visible = false;
            }
            else
            {
                crystalButton_CurrentUpgrade.Visible = false;
                crystalButton_load.Visible = true;
            }
        }

        /// <summary>
        /// 显示固件包名，设备型号，打包日期，LCT版本，描述
        /// </summary>
        /// <param name="clickNode"></param>
        private void InitLableText(RcfgxTreeNodeV2 clickNode)
        {
            label_band.Text = clickNode.Name;
            label_Style.Text = clickNode.FileContent.Model;
            // CreateTime is used as a tick count, because new DateTime(long) takes ticks.
            label_package.Text = new DateTime(clickNode.FileContent.CreateTime).ToString("yyyy-MM-dd");
            label_LCTVersion.Text = clickNode.FileContent.LCTVersion;
            label_des.Text = clickNode.FileContent.Describe;
        }

        /// <summary>
        /// 加载本地固件包
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CrystalButton_Search_Click(object sender, EventArgs e)
        {
            Hashtable ht = new Hashtable();
            ht.Add("file_id_var", _clientNode.TreeID);
            ht.Add("file_name_var", _clientNode.FileContent.FilePath);
            //数据打点
            ShenceDataTransfer.TransferData("后门云端加载", ht);

            // An empty result means the source file was missing, so the dialog cancels.
            string savePath = CopyZipWithOverwrite(_clientNode.FileContent.LocalFilePath, LocalSavePath);
            if (string.IsNullOrEmpty(savePath))
            {
                var ccc = "文件载入失败！";
                // DialogResult is set before the message box, and Close then ends the dialog with
                // that result.
                DialogResult = DialogResult.Cancel;
                CustomMessageBox.ShowTopMostCustomMessageBox(ParentForm, ccc, "", MessageBoxButtons.OK, MessageBoxIconType.Error);
            }
            else
            {
                FirmwareSavePath = savePath;
                DialogResult = DialogResult.OK;
            }

            this.Close();
        }

        /// <summary>
        /// 复制文件
        /// </summary>
        /// <param name="sourceZipPath">源文件</param>
        /// <param name="destinationFolder">目标文件夹</param>
        public string CopyZipWithOverwrite(string sourceZipPath, string destinationFolder)
        {
            if (!File.Exists(sourceZipPath))
            {
                return string.Empty;
            }

            // CreateDirectory does nothing if the folder already exists.
            Directory.CreateDirectory(destinationFolder);
            // The node name becomes the file name as it is, with no extension added; for example,
            // folder D:\fw and node A give D:\fw\A.
            destinationFolder = destinationFolder + "\\" + _clientNode.Name;
            // The third argument makes the copy replace any existing file with that name.
            File.Copy(sourceZipPath, destinationFolder, true);
            return destinationFolder;
        }

    }
}
