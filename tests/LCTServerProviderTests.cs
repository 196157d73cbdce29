using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LCTServerProvider;
using Nova.IO.Port;
using Stubs.Device;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    [Collection("Device")]
    public class LCTServerProviderTests
    {
        /// <summary>
        /// GetField returns null for an unknown name, so a renamed field fails here with
        /// NullReferenceException.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Polls 100 times at 100 ms, about 10 s. It returns null on timeout, so callers assert
        /// NotNull.
        /// </summary>
        private static T WaitFor<T>(Func<T> probe) where T : class
        {
            for (int i = 0; i < 100; i++)
            {
                T found = probe();
                if (found != null)
                    return found;
                Thread.Sleep(100);
            }
            return null;
        }

        /// <summary>A window other than the program's own: the message box.</summary>
        private static Form MessageBoxShown()
        {
            // Whatever visible form is not one of the program's three windows is taken as the
            // message box.
            return WaitFor(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible
                && !(f is FrmMain) && !(f is FrmConnectInfo) && !(f is FrmDetectConfig)));
        }

        /// <summary>
        /// Starts the program (Program.Main) on a UI thread of its own with the given settings saved,
        /// hands its window to the test, then closes it and removes the settings file.
        /// </summary>
        private static void RunProvider(SysConfig config, Action<FrmMain> test)
        {
            // Saved before Main runs so the program starts from these settings. The finally
            // deletes the file.
            config.Save();
            MethodInfo main = typeof(FrmMain).Assembly.GetType("LCTServerProvider.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            // Main does not return while its window is open, so it runs on a UI thread of its own.
            Thread ui = UiThread.Start(() => main.Invoke(null, null));
            FrmMain window = null;
            try
            {
                // Waits for the handle because Invoke and BeginInvoke need one.
                window = WaitFor(() => Application.OpenForms.OfType<FrmMain>().FirstOrDefault(f => f.IsHandleCreated));
                Assert.NotNull(window);
                test(window);
            }
            finally
            {
                // Closed on its own thread. The join is capped at 10 s so a hung program does not
                // stall the run.
                window?.Invoke((Action)window.Close);
                ui.Join(10000);
                File.Delete(SysConfig.FilePath);
            }
        }

        /// <summary>The cells of the port's row in the connection list as shown (null when it has none).</summary>
        private static string[] Row(FrmMain window, string port)
        {
            DataGridView grid = Field<DataGridView>(Field<FrmConnectInfo>(window, "_frmConnectInfo"), "dataGridView_ConnectInfo");
            // Cell 1 holds the port name. Cells are read on the UI thread through Invoke.
            return (string[])window.Invoke((Func<string[]>)(() => grid.Rows.Cast<DataGridViewRow>()
                .Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.FormattedValue)).ToArray())
                .FirstOrDefault(cells => cells[1] == port)));
        }

        private static void ResetDevice(int senders)
        {
            DeviceStore.Instance.Clear();
            for (int i = 0; i < senders; i++)
                DeviceStore.Instance.AddDevice(DeviceKind.SendingCard, (byte)i);
        }

        [Fact]
        public void StartOpensTheMainWindow()
        {
            RunProvider(new SysConfig { IsAutoDetectController = false }, window =>
            {
                Assert.True(window.Visible);
                Assert.NotNull(FrmMain.CtrllerProcessor);
            });
        }

        [Fact]
        public void EachAdapterIsListedFromTheDetectionThread_AndItsLinkWarnsOfASlowAdapterAndReconnects()
        {
            ResetDevice(1);
            var nic = EthernetDeviceEnumerator.GetValidInterface().First();
            RunProvider(new SysConfig { IsAutoDetectController = false }, window =>
            {
                string[] row = WaitFor(() => Row(window, nic.Description));
                // Cell 3 is the sending-card count, 1 here and 2 after the reconnect.
                Assert.Equal(new[] { "0000", "1", "Connected", "Reconnect" }, row.Skip(2));

                ResetDevice(2);
                DataGridView grid = Field<DataGridView>(Field<FrmConnectInfo>(window, "_frmConnectInfo"), "dataGridView_ConnectInfo");
                // The protected handler is called through reflection as a click on column 5.
                // BeginInvoke is used because the handler may block on a warning box.
                MethodInfo contentClick = typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance);
                IAsyncResult click = window.BeginInvoke((Action)(() =>
                {
                    int index = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[1].Value == nic.Description).Index;
                    contentClick.Invoke(grid, new object[] { new DataGridViewCellEventArgs(5, index) });
                }));
                // Under 1,000,000,000 bit/s the reconnect warns first. A negative speed gives no
                // warning.
                if (nic.Speed >= 0 && nic.Speed < 1000000000)
                {
                    Form warning = MessageBoxShown();
                    Assert.NotNull(warning);
                    warning.Invoke((Action)warning.Close);
                }
                // Waits for the click handler to finish before the row is read.
                window.EndInvoke(click);
                Assert.Equal("2", Row(window, nic.Description)[3]);
            });
        }

        [Fact]
        public void APortUpdatedFromAnotherThreadGetsARow_AndLosesItWhenItLeavesTheTable()
        {
            ResetDevice(0);
            RunProvider(new SysConfig { IsAutoDetectController = false }, window =>
            {
                // Waits until detection has listed the adapter before adding a port of its own.
                WaitFor(() => Row(window, EthernetDeviceEnumerator.GetValidInterface().First().Description));
                // Called from the test thread. The port has no device behind it, so it answers
                // NoAnswer and shows as Disconnected.
                FrmMain.CtrllerProcessor.ConnectEquipment("Port A");
                Assert.Equal(new[] { "Port A", "0000", "0", "Disconnected" }, Row(window, "Port A").Skip(1).Take(4));
                Assert.Equal(CommResults.NoAnswer, FrmMain.CtrllerProcessor.EquipmentTable["Port A"].CommResult);

                // Detection rebuilds the table without "Port A", and its row goes.
                FrmMain.CtrllerProcessor.DetectEquipment();
                Assert.Null(Row(window, "Port A"));
            });
        }

        [Fact]
        public void DetectConfigRefusesAnIntervalUnderTenSecondsOnlyWithAutoDetect_AndSavesTheSettings()
        {
            RunProvider(new SysConfig { IsAutoDetectController = true, Detect_second = 30 }, window =>
            {
                // BeginInvoke because the dialog runs modally and would block Invoke.
                window.BeginInvoke((Action)Field<Button>(window, "button_DetectConfig").PerformClick);
                FrmDetectConfig dialog = WaitFor(() => Application.OpenForms.OfType<FrmDetectConfig>().FirstOrDefault(f => f.Visible));
                Assert.NotNull(dialog);
                var interval = Field<NumericUpDown>(dialog, "numericUpDown_ConnectInterval");
                var autoDetect = Field<CheckBox>(dialog, "checkBox_autoDetectController");
                Action ok = Field<Button>(dialog, "crystalButton_ok").PerformClick;

                dialog.Invoke((Action)(() => interval.Value = 5));
                // BeginInvoke because the refusal box blocks the OK handler until it is closed.
                dialog.BeginInvoke(ok);
                Form refusal = MessageBoxShown();
                Assert.NotNull(refusal);
                refusal.Invoke((Action)refusal.Close);
                Assert.False(dialog.IsDisposed);
                // The refused value is not saved.
                Assert.Equal(30, SysConfig.Load().Detect_second);

                dialog.Invoke((Action)(() => autoDetect.Checked = false));
                // With auto-detect off, 5 is accepted and no box appears, so Invoke returns.
                dialog.Invoke(ok);
                // The window saves the settings once the dialog has returned, then lets it go.
                Assert.NotNull(WaitFor(() => dialog.IsDisposed ? "saved" : null));
                Assert.Equal(5, SysConfig.Load().Detect_second);
                Assert.False(SysConfig.Load().IsAutoDetectController);
            });
        }
    }
}
