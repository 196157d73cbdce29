using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DistributeLoadProgram;
using Nova.Equipment.Protocol.TGProtocol;
using Stubs.Device;
using SyveTra.GigabitSystem.Common;
using SyveTra.Message.Client;
using SyveTra.Message.Server;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// The distributor program page in its window, on the stand-in device: one link with one
    /// sending card, distributors on its ports 0 and 1 (two ports configured on the link).
    /// </summary>
    [Collection("Device")]
    public class DistributeLoadProgramTests
    {
        // Where the page's requests land on a distributor, as TGProtocolParser addresses them.
        private static readonly uint VersionAddr = TGProtocolParser.Distribute_ReadFuncCardFPGAVersion("", 0, 0, 0, 0, "", null, null).Address;
        private static readonly uint DescriptionAddr = TGProtocolParser.Distribute_ReadDistributeFPGADescription("", 0, 0, 0, 0, "", null, null).Address;
        private static readonly uint GoldenVersionAddr = TGProtocolParser.Distribute_ReadGoldenFPGAVersion("", 0, 0, 0, 0, "", null, null).Address;
        /// <summary>
        /// The write addresses are used to read back from the store what the page sent.
        /// </summary>
        private static readonly uint ProgramAddr = TGProtocolParser.Distribute_SetDistributeFPGAData("", 0, 0, 0, 0, "", false, "", 0, null, null).Address;
        private static readonly uint StoreAppAddr = TGProtocolParser.Distribute_SetStoreFpgaAppProgram("", 0, 0, 0, 0, "", false, 0, null, null).Address;
        private static readonly uint StoreBootAddr = TGProtocolParser.Distribute_SetStoreFpgaBootProgram("", 0, 0, 0, 0, "", false, 0, null, null).Address;

        /// <summary>
        /// Key of the one link, in the proxy's equipment table and in the modulation map.
        /// </summary>
        private const string Link = "COM1";

        private static readonly DeviceStore Store = DeviceStore.Instance;

        private static T Field<T>(object owner, string name)
        {
            // Only non-public instance fields declared on the owner's own type are found.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static T WaitFor<T>(Func<T> probe, int seconds = 20) where T : class
        {
            // seconds × 10 probes, 100 ms apart; null on timeout, so callers turn a bool into a
            // non-null marker such as "done".
            for (int i = 0; i < seconds * 10; i++)
            {
                T found = probe();
                if (found != null)
                    return found;
                Thread.Sleep(100);
            }
            return null;
        }

        /// <summary>
        /// Answers the next message box with the button given and returns its text (Mono's box
        /// keeps it in msgbox_text) once the box has gone: the next box looked for is not this one,
        /// and the page's window is not closed while the box's modal loop still runs.
        /// </summary>
        private static string Answer(DialogResult button)
        {
            // Any other visible window except the progress window is taken as the box; 40 s allows
            // for a slow load.
            Form box = WaitFor(() => UiThread.OpenForms().FirstOrDefault(f => f.Visible
                && !(f is Frm_LoadProgram) && !(f is Nova.Windows.Forms.Frm_Processing)), 40);
            Assert.NotNull(box);
            string text = (string)box.Invoke((Func<string>)(() =>
            {
                string shown = Field<string>(box, "msgbox_text");
                // Setting DialogResult on the modal box closes it, as clicking that button would.
                box.DialogResult = button;
                return shown;
            }));
            // Waits for the box to leave the open-forms list, so the next Answer cannot find the
            // same box.
            Assert.NotNull(WaitFor(() => UiThread.OpenForms().Contains(box) ? null : "gone"));
            return text;
        }

        private static void ResetDevice()
        {
            Store.Clear();
            Store.AddDevice(DeviceKind.SendingCard, 0);
            for (byte port = 0; port < 2; port++)
            {
                Store.AddDevice(DeviceKind.Distributor, 0, port, 0);
                Store.Write(DeviceKind.Distributor, 0, port, 0, VersionAddr, new byte[] { 1, 2, 3, 0x1A });
                Store.Write(DeviceKind.Distributor, 0, port, 0, DescriptionAddr, Encoding.UTF8.GetBytes("Hub A\0"));
            }
        }

        /// <summary>
        /// A program folder: its list (entry 0 names hub.bin for model ID modelHex) and the program
        /// file. The program's own Temp (ConstValue.TEMP_FOLDER) is not there yet, as in the program as built.
        /// </summary>
        private static string ProgramFolder(string modelHex, byte[] program)
        {
            // Removed every time, so each load has to create the folder itself.
            if (Directory.Exists(ConstValue.TEMP_FOLDER))
                Directory.Delete(ConstValue.TEMP_FOLDER, true);
            string dir = Path.Combine(Path.GetTempPath(), "distribute-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // modelHex goes into FuncCardModel as written; one test passes ZZ, which is not
            // hexadecimal.
            File.WriteAllText(Path.Combine(dir, "FuncCardProgram.xml"), "<FuncCardProgram><Ver field=\"2.0\" />"
                + "<ProgramInfo Name=\"Hub\" FuncCardFPGA=\"hub.bin\" FuncCardModel=\"" + modelHex + "\" /></FuncCardProgram>");
            File.WriteAllBytes(Path.Combine(dir, "hub.bin"), program);
            return dir;
        }

        /// <summary>
        /// Opens the page's window on a UI thread of its own, hands its page to the test once the
        /// window has been shown (under Mono it is Visible with its handle before the page's and
        /// its own Load have run), then closes it.
        /// </summary>
        private static void RunPage(Action<Frm_LoadProgram, UC_LoadProgram> test)
        {
            var proxy = new LCTServerMessageProxy();
            // EquipTypeCount 1 gives the link a device; one test sets it to 0 to cut the refresh
            // short.
            proxy.EquipmentTable[Link] = new EquipmentInfo { EquipTypeCount = 1 };
            var modulation = new Dictionary<string, List<SenderModulationInfo>>
            {
                { Link, new List<SenderModulationInfo> { new SenderModulationInfo { PortIndex = 2 } } }
            };
            Frm_LoadProgram form = null;
            var shown = new ManualResetEventSlim();
            Thread ui = UiThread.Start(() =>
            {
                var window = new Frm_LoadProgram(proxy, modulation);
                window.Shown += (sender, e) => shown.Set();
                form = window;
                // Modal: its loop ends when the window has closed. Mono's Application.Run waits
                // for a quit message, which is posted to the window and lost when the window is
                // gone first.
                window.ShowDialog();
            });
            try
            {
                // Waits up to 20 s for the Shown event; a failure here means the window never got
                // that far.
                Assert.True(shown.Wait(TimeSpan.FromSeconds(20)));
                test(form, Field<UC_LoadProgram>(form, "_ucLoadProgram"));
            }
            finally
            {
                // Posted because the test thread does not own the window; the join then lets
                // ShowDialog return.
                form?.BeginInvoke((Action)form.Close);
                ui.Join(10000);
            }
        }

        private static void Click(Form form, object page, string button)
        {
            // Posted, not invoked: the click may open a modal box, which Answer then handles.
            form.BeginInvoke((Action)Field<Button>(page, button).PerformClick);
        }

        private static string[] InfoLines(Form form, UC_LoadProgram page)
        {
            ListView list = Field<ListView>(Field<UC_OperInfoDisplay>(page, "InfoDisplay_Info"), "_list");
            return (string[])form.Invoke((Func<string[]>)(() => list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray()));
        }

        [Fact]
        public void RefreshAll_ListsEachVersionWithItsPositionsAndRemark()
        {
            ResetDevice();
            // Port 1 now reports another version, so two version nodes appear, each with one
            // position.
            Store.Write(DeviceKind.Distributor, 0, 1, 0, VersionAddr, new byte[] { 1, 2, 4, 0 });
            RunPage((form, page) =>
            {
                // One link in the equipment table gives one entry in the link box.
                Assert.Equal(1, (int)form.Invoke((Func<int>)(() => Field<ComboBox>(page, "comboBox_ComPort").Items.Count)));
                Button refresh = Field<Button>(page, "button_Refresh");
                Click(form, page, "button_Refresh");
                // The refresh button is enabled again once the refresh has ended.
                Assert.NotNull(WaitFor(() => (bool)form.Invoke((Func<bool>)(() => refresh.Enabled)) ? "done" : null));

                TreeView tree = Field<TreeView>(page, "TreeView_DistributeFPGAVer");
                string[] nodes = (string[])form.Invoke((Func<string[]>)(() => tree.Nodes.Cast<TreeNode>()
                    .Select(n => n.Text + " | " + string.Join(" | ", n.Nodes.Cast<TreeNode>().Select(c => c.Text))).ToArray()));
                // Positions count from 1: sending card 0, ports 0 and 1, and distributor 0 show as
                // 1, 1 or 2, and 1.
                Assert.Equal(new[]
                {
                    "V1.2.3.1A.共1, 备注:Hub A | 位置发送卡1-网口1-分线器1",
                    "V1.2.4.0.共1, 备注:Hub A | 位置发送卡1-网口2-分线器1",
                }, nodes);
            });
        }

        [Fact]
        public void RefreshSingle_ShowsTheDistributorAsked_AndEndsTheRefresh()
        {
            ResetDevice();
            // A distributor at sending card index 2, port 1; the page's fields take 3 and 2,
            // one-based.
            Store.AddDevice(DeviceKind.Distributor, 2, 1, 0);
            Store.Write(DeviceKind.Distributor, 2, 1, 0, VersionAddr, new byte[] { 9, 9, 9, 9 });
            RunPage((form, page) =>
            {
                form.Invoke((Action)(() =>
                {
                    Field<RadioButton>(page, "radioButton_RefreshSingle").Checked = true;
                    Field<NumericUpDown>(page, "numericUpDown_SenderBo").Value = 3;
                    Field<NumericUpDown>(page, "numericUpDown_Port").Value = 2;
                }));
                Button refresh = Field<Button>(page, "button_Refresh");
                Click(form, page, "button_Refresh");
                Assert.NotNull(WaitFor(() => (bool)form.Invoke((Func<bool>)(() => refresh.Enabled)) ? "done" : null));

                TreeView tree = Field<TreeView>(page, "TreeView_DistributeFPGAVer");
                Assert.Equal("位置发送卡3-网口2-分线器1", (string)form.Invoke((Func<string>)(() => tree.Nodes[0].Nodes[0].Text)));
                Assert.False(Field<bool>(page, "_bRefreshing"));

                // With no device left on the link the read is not sent, and the refresh ends at once.
                Field<LCTServerMessageProxy>(page, "_serverProxy").EquipmentTable[Link].EquipTypeCount = 0;
                Click(form, page, "button_Refresh");
                // 3 s instead of 20: the refresh is expected to end without waiting on any device.
                Assert.NotNull(WaitFor(() => (bool)form.Invoke((Func<bool>)(() => refresh.Enabled)) ? "done" : null, 3));
                Assert.False((bool)form.Invoke((Func<bool>)(() => Field<ProgressBar>(page, "progressBar_down").Visible)));
                Assert.False(Field<bool>(page, "_bRefreshing"));
            });
        }

        [Fact]
        public void LoadProgram_BroadcastsTheDecryptedFile_SavesItForItsModel_AndReadsTheVersionBack()
        {
            ResetDevice();
            // 3000 varying bytes, so a partial or shifted write would not match.
            byte[] program = Enumerable.Range(0, 3000).Select(i => (byte)(i * 13)).ToArray();
            string dir = ProgramFolder("1A", program);
            RunPage((form, page) =>
            {
                form.Invoke((Action)(() => page.ProgramPath = dir));
                Click(form, page, "crystalButton_Update");
                // The first box asks for confirmation and the second reports the result.
                Assert.Contains("确认需要更改分线器的程序吗?", Answer(DialogResult.Yes));
                Assert.Contains("程序加载成功!", Answer(DialogResult.OK));

                for (byte port = 0; port < 2; port++)
                {
                    // Each distributor holds the whole file, and the model 0x1A is stored as two
                    // bytes, low byte first.
                    Assert.Equal(program, Store.Read(DeviceKind.Distributor, 0, port, 0, ProgramAddr, program.Length));
                    Assert.Equal(new byte[] { 0x1A, 0 }, Store.Read(DeviceKind.Distributor, 0, port, 0, StoreAppAddr, 2));
                }
                Assert.Contains("程序加载成功!", InfoLines(form, page));
                // The version shown is the Ver field of the program list.
                Assert.Equal("2.0", Field<Label>(page, "label_VersionNo").Text);
            });
        }

        [Fact]
        public void LoadProgram_WhenNoDistributorTakesTheFile_EndsTheLoad()
        {
            // No distributor is added, so nothing takes the file.
            Store.Clear();
            Store.AddDevice(DeviceKind.SendingCard, 0);
            string dir = ProgramFolder("1A", new byte[] { 1, 2, 3 });
            RunPage((form, page) =>
            {
                form.Invoke((Action)(() => page.ProgramPath = dir));
                Click(form, page, "crystalButton_Update");
                Answer(DialogResult.Yes);
                Assert.Contains("发送FPGA程序文件失败!", Answer(DialogResult.OK));
                // The bar goes down (the load's last step), and a later load is not refused.
                Assert.NotNull(WaitFor(() => (bool)form.Invoke((Func<bool>)(() => Field<ProgressBar>(page, "progressBar_down").Visible)) ? null : "down"));
                Click(form, page, "crystalButton_Update");
                // The confirmation appears again, so the failed load does not block a new one;
                // answering No ends it there.
                Assert.Contains("确认需要更改分线器的程序吗?", Answer(DialogResult.No));
            });
        }

        [Fact]
        public void LoadProgram_WithABadModelInTheList_SendsNothing()
        {
            ResetDevice();
            // ZZ is not hexadecimal, so the model ID cannot be parsed.
            string dir = ProgramFolder("ZZ", new byte[] { 1, 2, 3 });
            RunPage((form, page) =>
            {
                form.Invoke((Action)(() => page.ProgramPath = dir));
                Click(form, page, "crystalButton_Update");
                Answer(DialogResult.Yes);
                Assert.Contains("程序清单文件解析失败!", Answer(DialogResult.OK));
                Assert.Contains("程序清单文件中存储的分线器ModleID不正确!", InfoLines(form, page));

                // A list whose entry 0 cannot be read fails too, not with the file name parsed before.
                File.WriteAllText(Path.Combine(dir, "FuncCardProgram.xml"), "<FuncCardProgram><Ver field=\"2.0\" /><ProgramInfo Name=\"Hub\" /></FuncCardProgram>");
                Click(form, page, "crystalButton_Update");
                Answer(DialogResult.Yes);
                Assert.Contains("程序清单文件解析失败!", Answer(DialogResult.OK));
                // Port 0's program area is still zero after both failed attempts.
                Assert.Equal(new byte[3], Store.Read(DeviceKind.Distributor, 0, 0, 0, ProgramAddr, 3));
            });
        }

        [Fact]
        public void SaveToGolden_OpenedByItsKeys_SavesForTheModel_AndShowsTheGoldenVersion()
        {
            ResetDevice();
            // Port 0's golden version is read back and shown as four two-digit hex bytes,
            // 050607A8.
            Store.Write(DeviceKind.Distributor, 0, 0, 0, GoldenVersionAddr, new byte[] { 5, 6, 7, 0xA8 });
            string dir = ProgramFolder("2b", new byte[] { 1 });
            RunPage((form, page) =>
            {
                MethodInfo keyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
                form.Invoke((Action)(() =>
                {
                    page.ProgramPath = dir;
                    // Typing nova on the window reveals the golden group box; the key presses go
                    // straight to the form's OnKeyPress.
                    foreach (char key in "nova")
                        keyPress.Invoke(form, new object[] { new KeyPressEventArgs(key) });
                }));
                Assert.True(Field<GroupBox>(page, "groupBox_Golden").Visible);

                Click(form, page, "crystalButton_SaveToGolden");
                Assert.Contains("确认需要将程序保存到Gloden区吗?", Answer(DialogResult.Yes));
                Assert.Contains("程序保存到Gloden区成功!", Answer(DialogResult.OK));

                // Model 2b is stored as 0x2B, 0, and port 1 receives it as well.
                Assert.Equal(new byte[] { 0x2B, 0 }, Store.Read(DeviceKind.Distributor, 0, 1, 0, StoreBootAddr, 2));
                Assert.Equal("050607A8", (string)form.Invoke((Func<string>)(() => Field<Label>(page, "label_GlodenVer").Text)));
            });
        }
    }
}
