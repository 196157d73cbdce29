using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CloudConfigManager;
using Newtonsoft.Json;
using Nova.Controls.AdvanceTreeView.Tree;
using Stubs.Cloud;
using SyveTra.GigabitSystem.CloudServerManager;
using SyveTra.GigabitSystem.CloudServerManager.Service;
using SyveTra.GigabitSystem.UI;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// A small cloud (three manufacturers, four configurations, one firmware package) on the stand-in
    /// server, and the dialogs' settings files pointing at it.
    /// </summary>
    public sealed class CloudFixture : IDisposable
    {
        /// <summary>
        /// Taken first and released last in Dispose, so it spans everything the fixture creates and
        /// removes.
        /// </summary>
        private readonly IDisposable _machine = MachineWide.Hold();
        /// <summary>
        /// A fresh folder for each fixture; CloudServer serves it, and every catalogue file lives
        /// under its rcfgx subfolder.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "cloud-" + Guid.NewGuid().ToString("N"));
        public readonly string Url;
        private readonly CloudServer _server;
        private readonly string _config = Path.Combine(Application.StartupPath, "Config");
        /// <summary>
        /// Dispose removes the Config folder itself only when this fixture created it; a folder
        /// that was already there is kept.
        /// </summary>
        private readonly bool _configExisted;

        public CloudFixture()
        {
            // Five entries over three manufacturers: four configurations and one firmware package
            // under Acme/Firmware. The JSON beside each holds what the dialogs search and show,
            // such as the lamp numbers a keyword search matches and the chip names returned after
            // a download.
            Put("Acme/P10 Indoor/P10-A.rcfgx", new { Lamp_Number_List = new[] { "MOD-1001" }, Parsed_Driver_Ic = "ICN2153" });
            Put("Acme/P10 Indoor/P10-B.rcfgx", new { Lamp_Number_List = new[] { "MOD-2002" }, Parsed_Decode_Ic = "ICN2018", Parsed_Driver_Ic = "MBI5264" });
            Put("Acme/Firmware/A8s_V4.6.nfpkg", new { Model = "A8s", LCTVersion = "5.4", Describe = "A8s receiving card" });
            Put("北京光电/Q/Q-1.rcfgx", new { Lamp_Number_List = new[] { "MOD-3003" } });
            Put("Zeta/Outdoor/Z-1.rcfgx", new { Lamp_Number_List = new[] { "MOD-4004" } });
            // Port 0 lets the system pick a free loopback port; the listener is stopped again so
            // the server can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            _server = new CloudServer(Url, Root);
            _configExisted = Directory.Exists(_config);
            Directory.CreateDirectory(_config);
            // One file per dialog family, each with a root element of its own name holding the
            // server URL.
            foreach (string name in new[] { "CloudServerConfig", "CloudServerConfigNew" })
                File.WriteAllText(Path.Combine(_config, name + ".xml"), $"<{name}><RcfgxHost>{Url}</RcfgxHost></{name}>");
        }

        /// <summary>A catalogue file whose content is its name, with its description beside it.</summary>
        private void Put(string path, object about)
        {
            // For "Acme/P10 Indoor/P10-B.rcfgx" this writes Root/rcfgx/Acme/P10 Indoor/P10-B.rcfgx
            // with the content "P10-B.rcfgx", plus P10-B.rcfgx.json beside it; the tests compare a
            // downloaded file's content with its name to prove the right file came down.
            string file = Path.Combine(Root, "rcfgx", path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, Path.GetFileName(file));
            File.WriteAllText(file + ".json", JsonConvert.SerializeObject(about));
        }

        public void Dispose()
        {
            _server.Dispose();
            foreach (string name in new[] { "CloudServerConfig", "CloudServerConfigNew" })
                File.Delete(Path.Combine(_config, name + ".xml"));
            if (!_configExisted)
                Directory.Delete(_config, true);
            // Downloads land in the service's download folder, which all the tests share, so it is
            // cleared once here.
            if (Directory.Exists(RcfgxManagerService.DownloadFolder))
                Directory.Delete(RcfgxManagerService.DownloadFolder, true);
            Directory.Delete(Root, true);
            _machine.Dispose();
        }
    }

    [Collection("Device")]
    public class CloudConfigManagerTests : IClassFixture<CloudFixture>
    {
        private readonly CloudFixture _cloud;

        public CloudConfigManagerTests(CloudFixture cloud)
        {
            _cloud = cloud;
        }

        /// <summary>
        /// Only a field declared on the owner's runtime type is found; a missing name makes
        /// GetField return null and GetValue then throws.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Waits up to 30 s for done (a UI read that fails while windows come and go counts as not yet).</summary>
        private static bool Until(Func<bool> done)
        {
            // 300 checks 100 ms apart give the 30 s limit; the sleep sits in the increment clause,
            // so it only follows a check that failed.
            for (int i = 0; i < 300; i++, Thread.Sleep(100))
            {
                try
                {
                    if (done())
                        return true;
                }
                catch (InvalidOperationException)
                {
                }
            }
            return false;
        }

        private static T On<T>(Control control, Func<T> read)
        {
            // Invoke blocks until read has run on the thread that owns the window, which is where
            // WinForms state has to be read.
            return (T)(control.TopLevelControl ?? control).Invoke(read);
        }

        /// <summary>Clicks on the control's UI thread without waiting: the click may open a modal dialog.</summary>
        private static void Click(Control control, string handler = "OnClick", EventArgs e = null)
        {
            (control.TopLevelControl ?? control).BeginInvoke((Action)(() => typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { e ?? EventArgs.Empty })));
        }

        /// <summary>The open window that which picks: a dialog the test awaits.</summary>
        private static Form Shown(Func<Form, bool> which)
        {
            Form found = null;
            // found is set inside the lambda; the first visible window with a handle that matches,
            // in Application.OpenForms order, wins, so the predicate must single out the window
            // wanted.
            Assert.True(Until(() => (found = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.IsHandleCreated && which(f))) != null));
            return found;
        }

        /// <summary>
        /// Shows the dialog as its host does (ShowDialog on a UI thread of its own), runs the test
        /// on it and returns how it closed; whatever is still open at the end is closed.
        /// </summary>
        private static DialogResult Host<T>(Func<T> create, Action<T> test) where T : Form
        {
            T form = null;
            DialogResult result = DialogResult.None;
            Exception error = null;
            // form, result and error are written on the UI thread and read here; result is read
            // only after the thread has been joined.
            Thread ui = UiThread.Start(() =>
            {
                try
                {
                    form = create();
                    result = form.ShowDialog();
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            try
            {
                // Waits until the dialog is on screen or its creation failed, so a constructor
                // exception fails the test with its cause instead of timing out.
                Assert.True(Until(() => error != null || form != null && form.IsHandleCreated && form.Visible));
                Assert.Null(error);
                test(form);
            }
            finally
            {
                // If the test left the dialog open, every open window is closed, the most recently
                // opened first so that nested modal boxes end before their owners; the thread then
                // gets 20 s to leave ShowDialog.
                if (!ui.Join(500))
                    foreach (Form open in Application.OpenForms.Cast<Form>().Reverse().ToList())
                        open.BeginInvoke((Action)open.Close);
                ui.Join(20000);
            }
            // A thread still alive here means some window could not be closed.
            Assert.False(ui.IsAlive);
            return result;
        }

        /// <summary>The tree's rows, "level name" each, top to bottom, with where each lies.</summary>
        private static List<KeyValuePair<string, Point>> Rows(TreeViewAdv tree)
        {
            return On(tree, () =>
            {
                var rows = new List<KeyValuePair<string, Point>>();
                // Probes the client area every 2 pixels at x = 60. A row covers several probes, so
                // a row equal to the one before is dropped and the first y of each row is kept as
                // the point to click. Manufacturers show at level 1, folders at 2 and files at 3.
                for (int y = 0; y < tree.ClientSize.Height; y += 2)
                {
                    TreeNodeAdv node = tree.GetNodeAt(new Point(60, y));
                    string row = node == null ? null : node.Level + " " + ((NodeItem)node.Tag).Name;
                    if (row != null && (rows.Count == 0 || rows.Last().Key != row))
                        rows.Add(new KeyValuePair<string, Point>(row, new Point(60, y)));
                }
                return rows;
            });
        }

        private static bool RowsAre(TreeViewAdv tree, params string[] expected)
        {
            // With no expected rows, this checks that the tree shows nothing.
            return Rows(tree).Select(r => r.Key).SequenceEqual(expected);
        }

        private static void DoubleClick(TreeViewAdv tree, string row)
        {
            // First throws when the row is not on screen; the row's point and a click count of 2
            // go to the tree's double-click handler.
            Point at = Rows(tree).First(r => r.Key == row).Value;
            Click(tree, "OnDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, at.X, at.Y, 0));
        }

        /// <summary>Searches as the user does, who can act again once the progress window has gone.</summary>
        private static void Search(Form form, string keyword)
        {
            form.Invoke((Action)(() => Field<TextBox>(form, "textBox_Keyword").Text = keyword));
            Click(Field<Control>(form, "crystalButton_Search"));
            // Gives the progress window time to open; without the pause, the wait below could pass
            // before the search has started.
            Thread.Sleep(500);
            Assert.True(Until(() => !Application.OpenForms.OfType<Form_ProcessingEx>().Any()));
        }

        [Fact]
        public void Browse_EachDialog_ListsManufacturersByPinyinAndFiltersByBrandAndKeyword()
        {
            // The Chinese name sorts between the two Latin ones by its pinyin reading, as the test
            // name states.
            string[] manufacturers = { "1 Acme", "1 北京光电", "1 Zeta" };
            Host(() => new Frm_ScanboardConfig(TreeNodeType.RcfgxFile), form =>
            {
                TreeViewAdv tree = Field<TreeViewAdv>(form, "treeView");
                Assert.True(Until(() => RowsAre(tree, manufacturers)));
                // Lowercase "p10-b" still finds P10-B.rcfgx, with only its manufacturer and folder
                // above it.
                Search(form, "p10-b");
                Assert.True(Until(() => RowsAre(tree, "1 Acme", "2 P10 Indoor", "3 P10-B.rcfgx")));
                // Clicking the Acme brand box filters that brand; P10-B, the only match, is under
                // Acme, so the tree is left empty.
                CheckBox acme = On(form, () => Field<FlowLayoutPanel>(form, "flowLayoutPanel").Controls.OfType<CheckBox>().Single(c => c.Text == "Acme"));
                Click(acme);
                Assert.True(Until(() => RowsAre(tree)));
            });
            Host(() => new Frm_ScanboardConfigNew(TreeNodeType.RcfgxFile), form =>
            {
                TreeViewAdv tree = Field<TreeViewAdv>(form, "treeView");
                Assert.True(Until(() => RowsAre(tree, manufacturers)));
                // A folder name matches too: Outdoor brings up Zeta's only configuration, which
                // sits under that folder.
                Search(form, "Outdoor");
                Assert.True(Until(() => RowsAre(tree, "1 Zeta", "2 Outdoor", "3 Z-1.rcfgx")));
            });
            Host(() => new Frm_ScanboardCloudBased(TreeNodeType.RcfgxFile), form =>
            {
                TreeViewAdv tree = Field<TreeViewAdv>(form, "treeView");
                Assert.True(Until(() => RowsAre(tree, manufacturers)));
                // MOD-2002 appears only in P10-B's lamp number list in its JSON, so this dialog
                // also matches the descriptions; its grid then lists that single match.
                Search(form, "MOD-2002");
                Assert.True(Until(() => RowsAre(tree, "1 Acme", "2 P10 Indoor", "3 P10-B.rcfgx")));
                DataGridView grid = Field<DataGridView>(form, "dataGridView_RcfgxList");
                Assert.True(Until(() => On(grid, () => grid.Visible && grid.Rows.Count == 1 && (string)grid.Rows[0].Cells["RcfgxName"].Value == "P10-B.rcfgx")));
            });
        }

        [Fact]
        public void Download_DoubleClickOnAConfiguration_ReturnsItsDownloadedPathAndChips()
        {
            Frm_ScanboardCloudBased dialog = null;
            DialogResult result = Host(() => dialog = new Frm_ScanboardCloudBased(TreeNodeType.RcfgxFile), form =>
            {
                TreeViewAdv tree = Field<TreeViewAdv>(form, "treeView");
                Assert.True(Until(() => Rows(tree).Count == 3));
                Search(form, "MOD-2002");
                // Still three rows after the search, now manufacturer, folder and file.
                Assert.True(Until(() => Rows(tree).Count == 3 && Rows(tree)[2].Key == "3 P10-B.rcfgx"));
                DoubleClick(tree, "3 P10-B.rcfgx");
                // The double-click downloads the file and closes the dialog; the result is checked
                // after Host has joined its thread.
                Assert.True(Until(() => !form.Visible));
            });
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("P10-B.rcfgx", File.ReadAllText(dialog.RcfgxFilePath));
            // Both chip names come from P10-B's JSON description, Parsed_Driver_Ic and
            // Parsed_Decode_Ic.
            Assert.Equal("MBI5264", dialog.CloudInterParam.DriverIC);
            Assert.Equal("ICN2018", dialog.CloudInterParam.DecodingIC);
        }

        [Fact]
        public void Download_ScanboardConfig_DoubleClickOnAConfigurationEndsWithOKAndItsPath()
        {
            // The settings class is reached by name through reflection; LastDownloadPath is
            // pointed at the fixture root, a folder that exists, before the dialog is built.
            object settings = typeof(Frm_FirmwareInfo).Assembly.GetType("CloudConfigManager.Properties.Settings").GetProperty("Default").GetValue(null);
            settings.GetType().GetProperty("LastDownloadPath").SetValue(settings, _cloud.Root);
            Frm_ScanboardConfig dialog = null;
            DialogResult result = Host(() => dialog = new Frm_ScanboardConfig(TreeNodeType.RcfgxFile), form =>
            {
                TreeViewAdv tree = Field<TreeViewAdv>(form, "treeView");
                Assert.True(Until(() => Rows(tree).Count == 3));
                Search(form, "p10-b");
                Assert.True(Until(() => RowsAre(tree, "1 Acme", "2 P10 Indoor", "3 P10-B.rcfgx")));
                DoubleClick(tree, "3 P10-B.rcfgx");
                // The first other visible window is the folder picker; its accept button takes the
                // folder it shows, and the detail window's Load then ends the dialog.
                Form folders = Shown(f => f != form);
                folders.Invoke((Action)(() => ((Button)folders.AcceptButton).PerformClick()));
                Form info = Shown(f => f is Frm_ConfigDetailInfo);
                Click(Field<Control>(info, "crystalButton_Load"));
                Assert.True(Until(() => !form.Visible));
            });
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("P10-B.rcfgx", File.ReadAllText(dialog.RcfgxFilePath));
        }

        [Fact]
        public void Firmware_LoadCopiesThePackageToTheDownloadFolder()
        {
            // Not created here; the test expects the package to be copied there after Load.
            string folder = Path.Combine(_cloud.Root, "download");
            object settings = typeof(Frm_FirmwareInfo).Assembly.GetType("CloudConfigManager.Properties.Settings").GetProperty("Default").GetValue(null);
            settings.GetType().GetProperty("LastDownloadPath").SetValue(settings, folder);
            Frm_ScanboardConfigNew dialog = null;
            DialogResult result = Host(() => dialog = new Frm_ScanboardConfigNew(TreeNodeType.Firmware), form =>
            {
                TreeViewAdv tree = Field<TreeViewAdv>(form, "treeView");
                Assert.True(Until(() => Rows(tree).Count == 3));
                // The Firmware type lists the package under Acme/Firmware instead of the
                // configurations.
                Search(form, "A8s");
                Assert.True(Until(() => RowsAre(tree, "1 Acme", "2 Firmware", "3 A8s_V4.6.nfpkg")));
                DoubleClick(tree, "3 A8s_V4.6.nfpkg");
                Form info = Shown(f => f is Frm_FirmwareInfo);
                // The model shown comes from the package's JSON description.
                Assert.Equal("A8s", On(info, () => Field<Label>(info, "label_Style").Text));
                Click(Field<Button>(info, "crystalButton_load"));
                Assert.True(Until(() => !form.Visible));
            });
            Assert.Equal(DialogResult.OK, result);
            // Backslashes are turned into the platform separator before comparing, so a path built
            // with Windows separators still matches under Mono.
            Assert.Equal(Path.Combine(folder, "A8s_V4.6.nfpkg"), dialog.RcfgxFilePath.Replace('\\', Path.DirectorySeparatorChar));
            Assert.Equal("A8s_V4.6.nfpkg", File.ReadAllText(Path.Combine(folder, "A8s_V4.6.nfpkg")));
        }

        [Fact]
        public void LoadLocal_CancelKeepsTheDialogOpen_AChosenFileIsReturned()
        {
            string local = Path.Combine(_cloud.Root, "local.rcfgx");
            File.WriteAllText(local, "local");
            Frm_ScanboardConfigNew dialog = null;
            DialogResult result = Host(() => dialog = new Frm_ScanboardConfigNew(TreeNodeType.RcfgxFile), form =>
            {
                Assert.True(Until(() => Rows(Field<TreeViewAdv>(form, "treeView")).Count == 3));
                Control load = Field<Control>(form, "crystalButton_LoadFromLocation");
                Click(load);
                Form files = Shown(f => f != form);
                // Cancel on the file dialog must leave the host dialog open; the half-second pause
                // lets any close take effect before visibility is checked.
                files.Invoke((Action)(() => files.Controls.OfType<Button>().First(b => b.Text == "Cancel").PerformClick()));
                Assert.True(Until(() => !files.Visible));
                Thread.Sleep(500);
                Assert.True(form.Visible);

                Click(load);
                files = Shown(f => f != form);
                // The folder first, as a user would: Mono's dialog refuses any name while the folder it
                // shows (the one it last remembered) is missing. Not awaited: a refusal is a modal box.
                foreach (string typed in new[] { _cloud.Root, local })
                    files.BeginInvoke((Action)(() =>
                    {
                        // Both posts run in order on the dialog's thread: the first moves it into
                        // the root folder and the second picks the file. The combo box is found by
                        // its exact type and editable style.
                        files.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = typed;
                        ((Button)files.AcceptButton).PerformClick();
                    }));
                Assert.True(Until(() => !form.Visible));
            });
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(local, dialog.RcfgxFilePath);
        }

        [Fact]
        public void BulkDownload_AllCheckedFilesComeDown()
        {
            // A service of its own, on the fixture's URL, is handed to the bulk download window.
            var service = new RcfgxManagerService(_cloud.Url);
            Host(() => new Frm_DownloadFile(service, null, TreeNodeType.RcfgxFile, false, ""), form =>
            {
                TreeViewAdv tree = Field<TreeViewAdv>(form, "treeView");
                Assert.True(Until(() => Rows(tree).Count == 3));
                form.Invoke((Action)(() => Field<Button>(form, "crystalButton_All").PerformClick()));
                // All ticks the four configurations; the firmware package is not counted under the
                // RcfgxFile type.
                Assert.Equal(4, form.DownloadTreeNode.Count);
                Click(Field<Button>(form, "crystalButton_Download"));
                // The box that reports the end of the download; closing it lets the test return
                // and Host close the window.
                Form message = Shown(f => f != form && !(f is Form_ProcessingEx));
                message.Invoke((Action)message.Close);
            });
            string[] files = Directory.GetFiles(RcfgxManagerService.DownloadFolder, "*.rcfgx", SearchOption.AllDirectories);
            // Ordinal order makes the comparison independent of directory listing order; each
            // file's content equals its name, so each is the file the server holds.
            Assert.Equal(new[] { "P10-A.rcfgx", "P10-B.rcfgx", "Q-1.rcfgx", "Z-1.rcfgx" }, files.Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
            Assert.All(files, f => Assert.Equal(Path.GetFileName(f), File.ReadAllText(f)));
        }
    }
}
