/*
 * Runs the lightspot correction form against the in-memory device store and checks where its
 * results end up. Cards builds a two-card screen whose brightness and gamma bytes are known.
 * V4Database writes a SQLite coefficient file with predictable values. Open shows the form and
 * records each brightness level it sets. Tests reach the form's private handlers and fields by
 * reflection, simulate LED clicks and slider moves, and check the cards, the database or the
 * form's coefficient array. Answerer closes the message boxes the form raises, and Until pumps
 * window messages while the form's asynchronous work finishes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LightspotCorrectionTool;
using Microsoft.Data.Sqlite;
using Stubs.Device;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.SupperDisplayConstruct;
using SyveTra.Message.Client;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// xUnit does not run tests of one collection in parallel, which matters because every test
    /// here clears and refills the single DeviceStore.Instance.
    /// </summary>
    [Collection("Device")]
    public class LightspotCorrectionToolTests
    {
        private const string Link = "COM1";
        /// <summary>
        /// The database screens' LED grid; V4Database stores 9 ushort coefficients per LED, so one
        /// row holds Cols * 9 = 144 values and the whole screen 1152.
        /// </summary>
        private const int Cols = 16, Rows = 8;

        /// <summary>Sending card 0 with two 8 × 8 cabinets on port 0 (cards 0 and 1), each at brightness 200 and gamma 2.2.</summary>
        private static LEDDisplayInfo Cards()
        {
            // The store is cleared before any device is added, so this screen does not start from
            // bytes an earlier test wrote.
            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.SendingCard, 0);
            var screen = new LEDDisplayInfo { UUID = "s" };
            for (ushort card = 0; card < 2; card++)
            {
                DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0, 0, card);
                // Per the summary, offset 1 is brightness 200 and offset 2 is gamma 22; the first
                // test waits for exactly these bytes to come back after the form closes.
                DeviceStore.Instance.Write(DeviceKind.ReceivingCard, 0, 0, card, 0x02000000, new byte[] { 0, 200, 22, 16, 16 });
                // Card 0 covers columns 0–7 and card 1 columns 8–15, together the 16 × 8 LEDs of
                // the database screens.
                screen.ScanBoards.Add(new ScanBoardRegionInfo { ConnectIndex = card, X = card * 8, Width = 8, Height = 8 });
            }
            return screen;
        }

        /// <summary>
        /// Reads one byte from a receiving card on sending card 0, port 0.
        /// </summary>
        private static byte Card(ushort card, uint address) => DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, card, address, 1)[0];

        /// <summary>Pumps the window messages until done.</summary>
        private static void Until(Func<bool> done)
        {
            // DoEvents lets handlers, timers and Invoke calls queued for this thread run between
            // polls. After 20 seconds the loop stops and the final assert fails the test instead
            // of letting it hang.
            var clock = Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < 20000)
            {
                Application.DoEvents();
            }
            Assert.True(done());
        }

        /// <summary>
        /// The tick runs only while messages are pumped, either by Until or by the modal box's own
        /// loop. Setting DialogResult closes the box with the given answer. The default is No; the
        /// save-to-all test passes Yes.
        /// </summary>
        private static Timer Answerer(DialogResult answer = DialogResult.No)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // ToList copies the matches first because closing a box changes
                // Application.OpenForms while the loop runs.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    box.DialogResult = answer;
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Field, Set and Call look up private instance members by name. A renamed member makes the
        /// lookup return null, and the call then throws a NullReferenceException.
        /// </summary>
        private static object Field(object o, string name) => o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        private static void Set(object o, string name, object value) => o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);

        private static void Call(object o, string name, params object[] args) =>
            o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);

        /// <summary>
        /// Searches nested controls too; Single throws unless exactly one control has that name.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>
        /// The form gets one link, COM1, holding the single screen. setScreenLum is replaced so
        /// that each brightness level the form sets is appended to lum and 0 is returned.
        /// </summary>
        private static Form_LightspotCorrection Open(LEDDisplayInfo screen, List<int> lum)
        {
            var displays = new Dictionary<string, List<ILEDDisplayInfo>> { { Link, new List<ILEDDisplayInfo> { screen } } };
            var form = new Form_LightspotCorrection(new LCTServerMessageProxy(), displays, new List<PhysicalDisplayInfo>(), Link);
            form.setScreenLum = (index, level) => { lum.Add(level); return 0; };
            // Under Mono a worker sees InvokeRequired false while the window loads unless its handle
            // came first: the tool closes its "working" windows from workers during Load.
            IntPtr handle = form.Handle;
            form.Show();
            return form;
        }

        /// <summary>A V4 database of the screens A and B (16 × 8 LEDs); B's coefficient k of LED i is 1000 + i + k.</summary>
        private static string V4Database()
        {
            // The file is deleted and rebuilt on each call. Pooling=False makes disposing the
            // connection really close the file, so the form can open it afterwards.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "lightspot.db");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Delete(path);
            using (var db = new SqliteConnection("Data Source=" + path + ";Pooling=False"))
            {
                db.Open();
                var command = db.CreateCommand();
                // V4ScreenInfo holds one row per screen; V4Coefs holds one blob per screen row,
                // keyed by screen name and row index.
                command.CommandText = "CREATE TABLE V4ScreenInfo (ScreenName TEXT PRIMARY KEY, Width INTEGER, Height INTEGER, CoefType INTEGER);"
                    + "CREATE TABLE V4Coefs (ScreenName TEXT, RowIndex INTEGER, Data BLOB, PRIMARY KEY (ScreenName, RowIndex))";
                command.ExecuteNonQuery();
                // A and B receive identical values. The save-to-all test relies on this when it
                // compares A with B's averages.
                foreach (string name in new[] { "A", "B" })
                {
                    Exec(db, "INSERT INTO V4ScreenInfo VALUES ($n, $w, $h, 0)", ("$n", name), ("$w", Cols), ("$h", Rows));
                    for (int row = 0; row < Rows; row++)
                    {
                        // Index k of a row picks LED i = row * Cols + k / 9 and slot k % 9, with
                        // the value 1000 + i + slot. Example: row 1, k = 19 is LED 18, slot 1, so
                        // the value is 1019, which the slider test expects to stay unchanged.
                        ushort[] coefs = Enumerable.Range(0, Cols * 9).Select(k => (ushort)(1000 + (row * Cols + k / 9) + k % 9)).ToArray();
                        byte[] data = new byte[coefs.Length * 2];
                        // Copies each ushort's two bytes in machine byte order, giving 288 bytes
                        // per row blob.
                        Buffer.BlockCopy(coefs, 0, data, 0, data.Length);
                        Exec(db, "INSERT INTO V4Coefs VALUES ($n, $r, $d)", ("$n", name), ("$r", row), ("$d", data));
                    }
                }
            }
            return path;
        }

        /// <summary>
        /// Binds each (name, value) pair to the $-placeholder of the same name before running the
        /// statement.
        /// </summary>
        private static void Exec(SqliteConnection db, string sql, params (string, object)[] values)
        {
            var command = db.CreateCommand();
            command.CommandText = sql;
            foreach (var (name, value) in values)
            {
                command.Parameters.AddWithValue(name, value);
            }
            command.ExecuteNonQuery();
        }

        /// <summary>Loads cabinet B of the database the way "read cabinet" does after a V4 file was opened.</summary>
        private static void LoadB(Form_LightspotCorrection form, string path)
        {
            // Sets the path box and the private fields that opening a V4 file would fill. It then
            // lists A and B, selects B (index 1) and calls the read handler directly.
            Find<TextBox>(form, "textBox_DbPath").Text = path;
            Set(form, "_isV4DB", true);
            Set(form, "m_iCols", Cols);
            Set(form, "m_iRows", Rows);
            var cabinets = Find<ComboBox>(form, "comboBox_CabinetSelect");
            cabinets.Items.AddRange(new object[] { "A", "B" });
            cabinets.SelectedIndex = 1;
            Call(form, "button_ReadCabinetCoef_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void OpeningPushesTheCorrectionGammaAndClosingRestoresIt()
        {
            var lum = new List<int>();
            using (Answerer())
            {
            LEDDisplayInfo screen = Cards();
            // The cards' own red and green gamma tables: closing puts each back from its own file.
            byte[] red = Enumerable.Range(0, 1024).Select(i => (byte)(i * 3 + 2)).ToArray();
            byte[] green = Enumerable.Range(0, 1024).Select(i => (byte)(i * 7 + 1)).ToArray();
            DeviceStore.Instance.Write(DeviceKind.ReceivingCard, 0, 0, DeviceStore.AllCards, 0x03000000, red);
            DeviceStore.Instance.Write(DeviceKind.ReceivingCard, 0, 0, DeviceStore.AllCards, 0x03010000, green);
            var form = Open(screen, lum);
            // Opening pushes its values asynchronously, so the test waits for card 1 to show 10 at
            // offset 2 and 255 at offset 1.
            Until(() => Card(1, 0x02000002) == 10 && Card(1, 0x02000001) == 255);
            Assert.Equal(5, Card(0, 0x02000030));   // correction on, 18-bit
            form.Close();
            Until(() => Card(0, 0x02000002) == 22 && Card(1, 0x02000002) == 22);
            // lum must hold exactly two levels. The first is 30 while the form is open. The second
            // is the cards' brightness 200 out of 255 as a percentage: 20000 / 255 = 78 in integer
            // arithmetic.
            Assert.Equal(new[] { 30, 200 * 100 / 255 }, lum);
            // The green table is polled separately because the restore ends after the gamma byte
            // comes back.
            Until(() => DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 1, 0x03010000, green.Length).SequenceEqual(green));
            form.Dispose();
            }
        }

        [Fact]
        public void ReadingACabinetShowsItsCoefficients()
        {
            using (Answerer())
            using (var form = Open(Cards(), new List<int>()))
            {
                LoadB(form, V4Database());
                ushort[] coefs = (ushort[])Field(form, "_coefsNew");
                // There are 9 values per LED in row-major order. Index 17 * 9 + 4 is LED 17, slot
                // 4, so 1000 + 17 + 4 = 1021. Red slots run from 1000 to 1127, whose mean 1063.5
                // is shown as 1063.
                Assert.Equal(Cols * Rows * 9, coefs.Length);
                Assert.Equal(1000 + 17 + 4, coefs[17 * 9 + 4]);
                // Red of LED i is 1000 + i: the average of 1000 … 1127.
                Assert.Equal("R:1063", Find<Label>(form, "label_AvgCoefRed").Text);
            }
        }

        [Fact]
        public void AClickedLedTakesTheSliderAndResetTakesTheDatabaseBack()
        {
            using (Answerer())
            using (var form = Open(Cards(), new List<int>()))
            {
                LoadB(form, V4Database());
                var picture = Find<PictureBox>(form, "pictureBox_Simulate");
                // The point (7, 4) is expected to pick LED (2, 1), the index checked below, which
                // means each LED takes 3 picture pixels.
                var click = new MouseEventArgs(MouseButtons.Left, 1, 2 * 3 + 1, 1 * 3 + 1, 0);
                Call(form, "pictureBox_Simulate_MouseClick", picture, click);
                var grid = Find<DataGridView>(form, "dataGridView_SelectedPoint");
                Assert.Equal(1, grid.Rows.Count);
                Call(form, "button_Revocation_Click", null, EventArgs.Empty);   // undo the pick
                Assert.Equal(0, grid.Rows.Count);
                Call(form, "pictureBox_Simulate_MouseClick", picture, click);
                // LED 18 = 1 * 16 + 2, so its slot 0 sits at index 162.
                int led = (1 * Cols + 2) * 9;
                Find<MB.Controls.ColorSlider>(form, "colorSlider_coef").Value = 70;   // 120 % of the averages
                ushort[] coefs = (ushort[])Field(form, "_coefsNew");
                // 1.2 * 1063 = 1275.6, and the cast truncates it to 1275.
                Assert.Equal((ushort)(1.2 * 1063), coefs[led]);
                Assert.Equal(1000 + 18 + 1, coefs[led + 1]);   // off the diagonal: unchanged
                Call(form, "button_Reset_Click", null, EventArgs.Empty);
                // Reset reloads the database value of LED 18, slot 0, which is 1018.
                Assert.Equal(1000 + 18, ((ushort[])Field(form, "_coefsNew"))[led]);
            }
        }

        [Fact]
        public void OnAScreenOffTheDesktopOriginTheSliderEditsTheClickedLed()
        {
            using (Answerer())
            {
                LEDDisplayInfo screen = Cards();
                // The screen is moved off the desktop origin, yet the same picture point must
                // still edit LED (2, 1). If the offset were applied wrongly, a neighbouring LED
                // would change instead.
                screen.X = 1;
                using (var form = Open(screen, new List<int>()))
                {
                    LoadB(form, V4Database());
                    Call(form, "pictureBox_Simulate_MouseClick", Find<PictureBox>(form, "pictureBox_Simulate"),
                        new MouseEventArgs(MouseButtons.Left, 1, 2 * 3 + 1, 1 * 3 + 1, 0));
                    Find<MB.Controls.ColorSlider>(form, "colorSlider_coef").Value = 70;
                    ushort[] coefs = (ushort[])Field(form, "_coefsNew");
                    Assert.Equal((ushort)(1.2 * 1063), coefs[(1 * Cols + 2) * 9]);
                    // LED (1, 1), slot 0, keeps its database value 1000 + 17.
                    Assert.Equal(1000 + 17, coefs[(1 * Cols + 1) * 9]);   // its left neighbour: unchanged
                }
            }
        }

        [Fact]
        public void EditedCoefficientsGoToTheCardsTheDatabaseAndTheFlash()
        {
            using (Answerer())
            using (var form = Open(Cards(), new List<int>()))
            {
                string path = V4Database();
                LoadB(form, path);
                // The point (28, 1) lies in LED column 9, which is in card 1's half of the screen.
                Call(form, "pictureBox_Simulate_MouseClick", Find<PictureBox>(form, "pictureBox_Simulate"),
                    new MouseEventArgs(MouseButtons.Left, 1, 9 * 3 + 1, 1, 0));
                Set(form, "_iSelectedScanBoard", 1);
                Call(form, "pictureBox_Simulate_MouseClick", Find<PictureBox>(form, "pictureBox_Simulate"),
                    new MouseEventArgs(MouseButtons.Left, 1, 1 * 3 + 1, 1, 0));
                Find<MB.Controls.ColorSlider>(form, "colorSlider_coef").Value = 60;
                // The value the test compares after upload and save is at index 81, which is LED
                // 9, slot 0.
                ushort edited = ((ushort[])Field(form, "_coefsNew"))[9 * 9];

                Call(form, "button_UpLoad_Click", null, EventArgs.Empty);
                // LED (9, 0) is LED (1, 0) of card 1.
                byte[] uploaded = DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 1, 0x04000000 + 9 * 2, 2);
                // BitConverter reads the two uploaded bytes in machine order, the same order in
                // which the form's array is compared.
                Assert.Equal(edited, BitConverter.ToUInt16(uploaded, 0));

                Call(form, "button_Save_Click", null, EventArgs.Empty);   // "No": this cabinet only
                Assert.True(CorrectionCoefAnalysis.CorrectionV4DBOperation.OpenDB(path));
                // Reads the single LED at (9, 0), with width and height 1, from each screen.
                // Because "No" limited the save to B, A keeps 1000 + 9.
                CorrectionCoefAnalysis.CorrectionV4DBOperation.ReadCoefs("B", SyveTra.CorrectionProtocol.CoefType2.TwoLight, 9, 0, 1, 1, out ushort[] saved);
                CorrectionCoefAnalysis.CorrectionV4DBOperation.ReadCoefs("A", SyveTra.CorrectionProtocol.CoefType2.TwoLight, 9, 0, 1, 1, out ushort[] other);
                CorrectionCoefAnalysis.CorrectionV4DBOperation.CloseDB();
                Assert.Equal(edited, saved[0]);
                Assert.Equal(1000 + 9, other[0]);

                Call(form, "button_Solidify_Click", null, EventArgs.Empty);
                // Solidifying ends with these two bytes at 0x02000040 of card 1.
                Assert.Equal(new byte[] { 1, 0 }, DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 1, 0x02000040, 2));
            }
        }

        [Fact]
        public void SavingToAllCabinetsScalesEachCabinetsOwnCoefficients()
        {
            // "Yes" is used here so the save covers every cabinet in the list.
            using (Answerer(DialogResult.Yes))
            using (var form = Open(Cards(), new List<int>()))
            {
                string path = V4Database();
                LoadB(form, path);
                Call(form, "pictureBox_Simulate_MouseClick", Find<PictureBox>(form, "pictureBox_Simulate"),
                    new MouseEventArgs(MouseButtons.Left, 1, 2 * 3 + 1, 1 * 3 + 1, 0));
                Find<MB.Controls.ColorSlider>(form, "colorSlider_coef").Value = 70;
                Call(form, "button_Save_Click", null, EventArgs.Empty);   // "Yes": every cabinet in the list

                // LED (2, 1) of cabinet A (1000 + 18 + k, as B's) takes B's ratio on its R, G, B slots.
                Assert.True(CorrectionCoefAnalysis.CorrectionV4DBOperation.OpenDB(path));
                CorrectionCoefAnalysis.CorrectionV4DBOperation.ReadCoefs("A", SyveTra.CorrectionProtocol.CoefType2.TwoLight, 0, 1, Cols, 1, out ushort[] row);
                CorrectionCoefAnalysis.CorrectionV4DBOperation.CloseDB();
                // A's own value 1018 is scaled by B's ratio 1275 / 1018 in floating point, which
                // can land just under 1275 and truncate to 1274, so one step lower is allowed.
                Assert.InRange(row[2 * 9], (ushort)(1.2 * 1063) - 1, (ushort)(1.2 * 1063));
                // Slot 1 of LED 18 is not a colour slot the edit touches, so it keeps 1019.
                Assert.Equal(1000 + 18 + 1, row[2 * 9 + 1]);
            }
        }
    }
}
