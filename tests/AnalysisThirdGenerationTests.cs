/*
 * Runs the AnalysisThirdGeneration program's Main in process, through reflection, on a small
 * capture text and checks the report it writes. Each test writes its capture beside the test
 * binaries, makes that folder current and reads back the report. Two tests pass a source and a
 * report path; one passes only the source and expects the default temp.txt.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    public class AnalysisThirdGenerationTests
    {
        /// <summary>
        /// Two packets in the capture's table layout, each spanning two lines: an OUT request and
        /// an IN reply.
        /// </summary>
        const string Capture =
"Device  Length    Phase  Data                                                Description       Delta  Cmd.Phase.Ofs(rep)\n" +
"------  --------  -----  --------------------------------------------------  ----------------  -----  ------------------\n" +
"26.2          20  OUT    55 aa 00 01  fe 00 01 00  00 00 00 00  8e 01 00 02  U...............  1.0ms  1.1.0\n" +
"26.2              OUT    01 00 a7 56                                         ...V\n" +
"26.1          21  IN     aa 55 00 01  00 fe 01 00  00 00 00 00  8e 01 00 02  U...............  1.0ms  1.1.0\n" +
"                         01 00 05 b8  57                                     ...W                     1.1.16\n";

        [Fact]
        public void DecodesRequestAndReplyWithHexLetterAddress()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Main's default report is the relative temp.txt (see the last test), so the current
            // folder must be the one the test reads from.
            Directory.SetCurrentDirectory(dir);
            string src = Path.Combine(dir, "capture_042.txt");
            File.WriteAllText(src, Capture);
            string report = Path.Combine(dir, "report_042.txt");

            // Main is non-public and static and takes the argument array as its one parameter,
            // hence the array wrapped in an object array.
            Type program = Assembly.Load("AnalysisThirdGeneration").GetType("AnalysisThirdGeneration.Program");
            program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new[] { src, report } });

            // Blank lines are dropped so that each remaining row is one packet: 2 here, the
            // request and then the reply.
            string[] rows = Array.FindAll(File.ReadAllLines(report), l => l.Length > 0);
            Assert.Equal(2, rows.Length);
            Assert.Contains("请求包", rows[0]);
            Assert.Contains("响应包", rows[1]);
            Assert.All(rows, r => Assert.EndsWith("Decodechipsettings", r));
        }

        [Fact]
        public void ContinuationLineHoldingMarkerAndFeStaysInItsPacket()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            Directory.SetCurrentDirectory(dir);
            string src = Path.Combine(dir, "capture_042c.txt");
            // Keeps Capture's two header lines and puts in one OUT packet whose second line
            // repeats the bytes that open a packet (55 aa, then fe); the report must still show
            // one request row.
            File.WriteAllText(src, Capture.Substring(0, Capture.IndexOf("26.2")) +
"26.2          36  OUT    55 aa 00 01  fe 00 01 00  00 00 01 00  8e 01 00 02  U...............  1.0ms  1.1.0\n" +
"                         10 00 55 aa  fe 00 00 00  00 00 00 00  00 00 00 00  ..U.............         1.1.16\n" +
"                         00 00 a7 56                                         ...V                     1.1.32\n");
            string report = Path.Combine(dir, "report_042c.txt");

            Type program = Assembly.Load("AnalysisThirdGeneration").GetType("AnalysisThirdGeneration.Program");
            program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new[] { src, report } });

            string[] rows = Array.FindAll(File.ReadAllLines(report), l => l.Length > 0);
            Assert.Single(rows);
            Assert.EndsWith("请求包----写入----Decodechipsettings", rows[0]);
        }

        [Fact]
        public void OneArgumentWritesTheDefaultReport()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            Directory.SetCurrentDirectory(dir);
            string src = Path.Combine(dir, "capture_042b.txt");
            File.WriteAllText(src, Capture);
            // Removes a temp.txt left by an earlier run, so the assertion can only pass on this
            // run's output.
            File.Delete(Path.Combine(dir, "temp.txt"));

            Type program = Assembly.Load("AnalysisThirdGeneration").GetType("AnalysisThirdGeneration.Program");
            program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new[] { src } });

            Assert.Contains("接收卡", File.ReadAllText(Path.Combine(dir, "temp.txt")));
        }
    }
}
