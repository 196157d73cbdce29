/*
 * Builds a fixed-size dialog in code: a two-column table of caption and value label pairs, read
 * from the tree node and its file content, then a load button and a cancel button. Load copies the
 * content's local path into RcfgxFilePath and closes with DialogResult.OK. Cancel closes without
 * setting either, so a caller should read RcfgxFilePath only after an OK result. UpdateLanguage
 * hands the whole form to the language utility and returns true in every case.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Nova.Control;
using Nova.Resource.Language;
using SyveTra.GigabitSystem.CloudServerManager.Service;
using SyveTra.GigabitSystem.CloudServerManager.V2;

namespace CloudConfigManager
{
    /// <summary>
    /// What the cloud says of a downloaded receiving-card configuration; "Load" returns its local
    /// path in RcfgxFilePath with DialogResult.OK.
    /// </summary>
    public class Frm_ConfigDetailInfo : Form
    {
        private readonly RcfgxManagerService _managerService;
        private readonly RcfgxTreeNodeV2 _node;
        /// <summary>
        /// The buttons are built in their field initializers, which run before the constructor, so
        /// the constructor only places and wires them.
        /// </summary>
        private readonly CrystalButton crystalButton_Load = new CrystalButton { Name = "crystalButton_Load", Text = "载入", Size = new Size(90, 30) };
        private readonly CrystalButton crystalButton_Cancel = new CrystalButton { Name = "crystalButton_Cancel", Text = "取消", Size = new Size(90, 30) };

        public string RcfgxFilePath { get; private set; }

        public Frm_ConfigDetailInfo(RcfgxManagerService managerService, RcfgxTreeNodeV2 node)
        {
            _managerService = managerService;
            _node = node;
            Name = "Frm_ConfigDetailInfo";
            Text = "配置文件信息";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(460, 260);

            // A node without file content gets an empty content object, so the rows below read its
            // properties without a null check. AddRow turns any null string into an empty one.
            RcfgxFileContent content = node.FileContent ?? new RcfgxFileContent();
            var table = new TableLayoutPanel { Name = "tableLayoutPanel_Info", ColumnCount = 2, Location = new Point(12, 12), Size = new Size(436, 190) };
            AddRow(table, "label_Name", "文件名", node.Name);
            AddRow(table, "label_Model", "型号", content.Model);
            AddRow(table, "label_DecodeIc", "译码芯片", content.Parsed_Decode_Ic);
            AddRow(table, "label_DriverIc", "驱动芯片", content.Parsed_Driver_Ic);
            // The lamp numbers are joined with ", ", so items A and B read "A, B". A null list
            // shows an empty value.
            AddRow(table, "label_ModuleID", "灯板唯一标识", content.Lamp_Number_List == null ? "" : string.Join(", ", content.Lamp_Number_List));
            AddRow(table, "label_Describe", "描述", content.Describe);
            Controls.Add(table);

            crystalButton_Load.Location = new Point(262, 216);
            crystalButton_Cancel.Location = new Point(358, 216);
            crystalButton_Load.Click += crystalButton_Load_Click;
            crystalButton_Cancel.Click += (sender, e) => Close();
            Controls.Add(crystalButton_Load);
            Controls.Add(crystalButton_Cancel);
            // Enter triggers load and Escape triggers cancel through these two assignments.
            AcceptButton = crystalButton_Load;
            CancelButton = crystalButton_Cancel;
        }

        /// <summary>
        /// The table has two columns, so each call adds the caption and then the value, filling one
        /// row from left to right. The value label's name is the caption label's name with "Value"
        /// appended.
        /// </summary>
        private static void AddRow(TableLayoutPanel table, string name, string caption, string value)
        {
            table.Controls.Add(new Label { Name = name, Text = caption, AutoSize = true });
            table.Controls.Add(new Label { Name = name + "Value", Text = value ?? "", AutoSize = true });
        }

        private void crystalButton_Load_Click(object sender, EventArgs e)
        {
            // With no file content the path becomes null, while the result is still OK.
            RcfgxFilePath = _node.FileContent?.LocalFilePath;
            DialogResult = DialogResult.OK;
            Close();
        }

        public bool UpdateLanguage(string langFileName)
        {
            MultiLanguageUtils.UpdateLanguage(langFileName, this);
            return true;
        }
    }
}
