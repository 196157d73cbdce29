using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Nova.Equipment.Protocol.TGProtocol;
using Stubs.Device;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.Common.HostDataTransferWrapper;
using SyveTra.GigabitSystem.UI;
using SyveTra.GigabitSystem.VersionInformation;
using SyveTra.Message.Client;
using SyveTra.Message.Server;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// Shares the "Device" collection with the other device tests, so xUnit runs them one at a
    /// time; they all use the single DeviceStore.Instance.
    /// </summary>
    [Collection("Device")]
    public class SyveTraGigabitSystemUITests
    {
        private const string Link = "COM3";

        /// <summary>A program-info block: the version fields lowest first from byte 4, the remark from byte 8.</summary>
        private static byte[] Block(string remark, params byte[] version)
        {
            byte[] block = new byte[AddressMapping.ProgramInfoOccupancy];
            version.CopyTo(block, 4);
            Encoding.UTF8.GetBytes(remark).CopyTo(block, 8);
            return block;
        }

        private static void Card(byte sender, byte port, ushort card, byte mcu)
        {
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, sender, port, card);
            DeviceStore.Instance.Write(DeviceKind.ReceivingCard, sender, port, card, AddressMapping.Scanner_FPGAProgramInfoAddr, Block("", 4, 0, 0, 0));
            DeviceStore.Instance.Write(DeviceKind.ReceivingCard, sender, port, card, AddressMapping.Scanner_McuProgramInfoAddr, Block("", 2, mcu, 0, 0));
        }

        private static void Sender(byte sender, string remark)
        {
            DeviceStore.Instance.AddDevice(DeviceKind.SendingCard, sender);
            DeviceStore.Instance.Write(DeviceKind.SendingCard, sender, 0, 0, AddressMapping.Sender_McuProgramInfoAddr, Block(remark, 1, 2, 0, 0));
        }

        private static T Find<T>(Control panel, string name) where T : Control
        {
            // Searches nested controls too; Single throws if the name is missing or repeated.
            return (T)panel.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// The panel on a shown window, on the stand-in link service with the given sending cards
        /// on the link; run clicks, then the window's messages are pumped until the read has ended
        /// and the panel has laid out its tree, and check looks at the panel.
        /// </summary>
        private static void Refresh(int senders, string senderName, Action<UC_HWVersionInfo> run, Action<UC_HWVersionInfo> check)
        {
            var proxy = new LCTServerMessageProxy();
            proxy.EquipmentTable[Link] = new EquipmentInfo { ModuleID = (int)NSCardType.Nova_MSD300, EquipTypeCount = senders, SenderName = senderName };
            var reader = new HWVersionInfoRead(proxy);
            var panel = new UC_HWVersionInfo(Link, new ReadVisionInfo(), proxy) { HWVersionInfo = reader, IsDemoMode = false };
            using (var window = new Form())
            {
                window.Controls.Add(panel);
                // Shown so the button is visible, since PerformClick does nothing on a control
                // that cannot be selected, and so the controls have handles for messages from the
                // read.
                window.Show();
                bool done = false;
                run(panel);
                // Added after the panel's own handler (the click subscribes it), so it runs once the tree is laid out.
                reader.OnCompletedReadAllResultEvent += (s, e) => done = true;
                var clock = Stopwatch.StartNew();
                // Completion arrives through the window's message queue, so the queue is pumped
                // here. The 30-second cap makes a read that never ends fail the assert below
                // instead of hanging the run.
                while (!done && clock.ElapsedMilliseconds < 30000)
                {
                    Application.DoEvents();
                }
                // One more pass handles anything the completion handlers posted before check runs.
                Application.DoEvents();
                Assert.True(done);
                check(panel);
            }
        }

        private static TreeNode Node(TreeNode parent, string textStart)
        {
            // Matched by StartsWith because texts carry counts and remarks; Single throws when no
            // node or several nodes match.
            return parent.Nodes.Cast<TreeNode>().Single(n => n.Text.StartsWith(textStart));
        }

        private static string[] Texts(TreeNode parent)
        {
            return parent.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        private static string[] Messages(UC_HWVersionInfo panel)
        {
            return Find<ListBox>(panel, "listBoxUserMessage").Items.Cast<string>().ToArray();
        }

        [Fact]
        public void RefreshAll_GroupsEveryCardsVersionsWithCountsAndPlaces_InTheLanguageFile()
        {
            // The store is shared, so cards left by another test would show up in the tree.
            DeviceStore.Instance.Clear();
            Sender(0, "");
            Sender(1, "");
            Card(0, 0, 0, 5);
            Card(0, 0, 1, 5);
            Card(0, 1, 0, 5);
            Card(1, 0, 0, 6);
            // Emitters sit at receiving-card positions. Texts count from one, so port 0 card 1
            // shows as "Port1-3D emitter2".
            foreach (var emitter in new[] { (port: (byte)0, card: (ushort)1), (port: (byte)1, card: (ushort)0) })
            {
                DeviceStore.Instance.Write(DeviceKind.ReceivingCard, 0, emitter.port, emitter.card, AddressMapping.Sender3D_FPGAProgramInfoAddr, Block("", 1, 1));
                DeviceStore.Instance.Write(DeviceKind.ReceivingCard, 0, emitter.port, emitter.card, AddressMapping.Sender3D_McuProgramInfoAddr, Block("", 1));
            }
            byte[] modules = new byte[AddressMapping.ProgramInfoOccupancy];
            modules[0] = 2;
            modules[1] = 2;
            new byte[] { 3, 0, 0, 0, 3, 0, 0, 0, 3, 0, 0, 0, 3, 0, 1, 0 }.CopyTo(modules, 4);
            DeviceStore.Instance.Write(DeviceKind.ReceivingCard, 0, 0, 0, AddressMapping.Scanner_ModuleMcuInfoAddr, modules);

            // Two sending cards, matching the two added above.
            Refresh(2, "", p =>
            {
                // Switches the texts to English; the other tests check the panel's default texts.
                p.UpdateLanguage(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lang", "en.xml"), "");
                Find<CheckBox>(p, "checkBox_ModuleBoardMCU1").Checked = true;
                Find<Button>(p, "button_RefreshVer1").PerformClick();
            }, panel =>
            {
                TreeNode root = Find<TreeView>(panel, "TreeView_HWVersionInfo").Nodes.Cast<TreeNode>().Single();
                Assert.Equal("Hardware versions", root.Text);
                Assert.Equal(new[] { "Sending card", "Receiving card", "3D emitter", "Module MCU" }, Texts(root));
                TreeNode senders = Node(root, "Sending card");
                Assert.Equal(new[] { "V1.2.0.0 Total2,Remark: " }, Texts(senders));
                Assert.Equal(new[] { "Position: sending card1", "Position: sending card2" }, Texts(senders.Nodes[0]));
                TreeNode mcu = Node(Node(root, "Receiving card"), "Receiving card MCU");
                Assert.Equal(new[] { "V2.5.0.0 Total3,Remark: ", "V2.6.0.0 Total1,Remark: " }, Texts(mcu));
                Assert.Equal(new[] { "Position: sending card1-Port1-Receiving card1", "Position: sending card1-Port1-Receiving card2",
                    "Position: sending card1-Port2-Receiving card1" }, Texts(mcu.Nodes[0]));
                Assert.Equal(new[] { "V4.0.0.0 Total4,Remark: " }, Texts(Node(Node(root, "Receiving card"), "Receiving card FPGA")));
                TreeNode emitters = Node(root, "3D emitter");
                Assert.Equal(new[] { "3D emitter FPGA", "3D emitter MCU" }, Texts(emitters));
                Assert.Equal(new[] { "V1.0.0.0 Total2,Remark: " }, Texts(Node(emitters, "3D emitter MCU")));
                Assert.Equal(new[] { "Position: sending card1-Port1-3D emitter2", "Position: sending card1-Port2-3D emitter1" },
                    Texts(Node(emitters, "3D emitter MCU").Nodes[0]));
                TreeNode moduleMcu = Node(root, "Module MCU");
                Assert.Equal(new[] { "V3.0.0.0 Total3,Remark: ", "V3.0.1.0 Total1,Remark: " }, Texts(moduleMcu));
                Assert.Equal(new[] { "Position: sending card1-Port1-Receiving card1 - BUS 2 - 2" }, Texts(moduleMcu.Nodes[1]));
                Assert.Contains(Messages(panel), m => m.EndsWith("--Sending card1 Port1 3D emitter2 read 3D emitter MCU program version succeeded"));
                // The button is enabled again once the read has ended.
                Assert.True(Find<Button>(panel, "button_RefreshVer1").Enabled);
            });
        }

        [Fact]
        public void RefreshOne_ReadsOnlyTheChosenCard()
        {
            DeviceStore.Instance.Clear();
            Sender(0, "");
            Card(0, 0, 0, 5);
            Card(0, 1, 1, 6);

            Refresh(1, "", p =>
            {
                Find<RadioButton>(p, "radioButton_RefreshSingle1").Checked = true;
                // These values count from one. 2 and 2 pick port index 1 and card index 1, which
                // is the card added as Card(0, 1, 1, 6), and no other card is read.
                Find<NumericUpDown>(p, "numericUpDown_Port").Value = 2;
                Find<NumericUpDown>(p, "numericUpDown_ScanerBo").Value = 2;
                Find<Button>(p, "button_RefreshVer1").PerformClick();
            }, panel =>
            {
                TreeNode mcu = Node(Node(Find<TreeView>(panel, "TreeView_HWVersionInfo").Nodes[0], "接收卡"), "接收卡MCU");
                Assert.Equal(new[] { "V2.6.0.0 Total1,备注： " }, Texts(mcu));
                Assert.Equal(new[] { "位置：发送卡1-输出口2-接收卡2" }, Texts(mcu.Nodes[0]));
            });
        }

        [Fact]
        public void RefreshOne_ReportsACardThatDoesNotAnswer_AndShowsTheSendingCardAlone()
        {
            DeviceStore.Instance.Clear();
            Sender(0, "");

            // No receiving card is added, so the FPGA read fails and is reported, and only the
            // sending card branch is built.
            Refresh(1, "", p => p.menurefresh(), panel =>
            {
                Assert.Equal(new[] { "发送卡" }, Texts(Find<TreeView>(panel, "TreeView_HWVersionInfo").Nodes[0]));
                Assert.Contains(Messages(panel), m => m.EndsWith("--发送卡1 输出口1 接收卡1 读接收卡FPGA程序版本 失败"));
            });
        }

        [Fact]
        public void SenderRemark_TakesTheNameGivenOnTheLink()
        {
            DeviceStore.Instance.Clear();
            Sender(0, "MCTRL Old Name V4.6");

            // The name on the link replaces the remark's middle words: "MCTRL Old Name V4.6" with
            // "Hall A" shows as "MCTRL Hall A V4.6".
            Refresh(1, "Hall A", p => p.menurefresh(), panel =>
                Assert.Equal(new[] { "V1.2.0.0 Total1,备注： MCTRL Hall A V4.6" },
                    Texts(Find<TreeView>(panel, "TreeView_HWVersionInfo").Nodes[0].Nodes[0])));
        }
    }
}
