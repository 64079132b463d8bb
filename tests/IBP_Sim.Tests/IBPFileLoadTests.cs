/*
 * Drives the Physionet load window from the main window's button and reads its controls by
 * reflection. The tests check the database and record lists, header reading and pressure channel
 * decoding, download through a local HTTP stub, and cancel. xUnit builds a new instance for each
 * test, so every test gets fresh windows. Dispose closes both windows and deletes the mgh001 and
 * mgh002 files from the local folder. WriteRecord writes records in format 212 or 16, so the
 * expected samples are known exactly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IBPSApplication;
using Xunit;

// Forms and the working folder (where IBPFileLoad keeps downloaded records) are shared
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IBP_Sim.Tests
{
    public class IBPFileLoadTests : IDisposable
    {
        // IBPFileLoad's PNetLocal; on Linux the record files are plain file names in the working folder
        private const String Local = "c:\\Physionet\\";

        private readonly IBPSMainForm MF = new IBPSMainForm();
        private readonly IBPFileLoad FL;

        public IBPFileLoadTests()
        {
            MF.Show();
            Get<Button>(MF, "PhysionetFileLoad").PerformClick();
            // Single() fails unless the click opened exactly one load window, which is why Dispose
            // must close each test's window.
            FL = Application.OpenForms.OfType<IBPFileLoad>().Single();
        }

        public void Dispose()
        {
            FL.Dispose();
            MF.Dispose();
            // File.Delete does not throw for a missing file, so tests that never wrote a record
            // can share this cleanup.
            foreach (String record in new[] { "mgh001", "mgh002" })
            {
                File.Delete(Local + record + ".hea");
                File.Delete(Local + record + ".dat");
            }
        }

        [Fact]
        public void MainWindowOpensFileLoadWithDatabaseListAndCloseClosesIt()
        {
            Assert.Same(MF, FL.MF);
            Assert.Equal("MGH/MF Waveform Database", Get<ListBox>(FL, "PNetDatabases").Items[0]);
            Assert.Equal(4, Get<ListBox>(FL, "PNetDatabases").Items.Count);

            Get<Button>(FL, "CloseECGLoadForm").PerformClick();

            Assert.True(FL.IsDisposed);
        }

        [Fact]
        public void DatabaseSelectionListsItsRecordsAndRecordSelectionEnablesDownload()
        {
            ListBox databases = Get<ListBox>(FL, "PNetDatabases");
            ListBox waves = Get<ListBox>(FL, "PNetWave");
            Button download = Get<Button>(FL, "PNetDownLoad");

            // Selecting the last database lists no records at all.
            databases.SelectedIndex = databases.Items.Count - 1;
            Assert.Empty(waves.Items);

            databases.SelectedIndex = 0;
            Assert.Equal(250, waves.Items.Count);
            Assert.Equal("mgh001", waves.Items[0]);
            // Download stays disabled until a record is picked.
            Assert.False(download.Enabled);

            waves.SelectedIndex = 1;
            Assert.True(download.Enabled);

            // Switching database replaces the record list and drops the record selection, so
            // download is disabled again.
            databases.SelectedIndex = 2;
            Assert.Equal("f1o01", waves.Items[0]);
            Assert.False(download.Enabled);
        }

        [Theory]
        [InlineData("212")]
        [InlineData("16")]
        public void ReadListsChannelsAndAcceptDecodesThePreselectedPressure(String format)
        {
            // 212: ABP, ECG, CVP, 27 samples, so the last group ends in a filler. 16: ECG, ART, CVP,
            // and a channel in another file that is left out. Only the first pressure channel is
            // preselected; its line has a baseline and a description of many words.
            String[] names = format == "212" ? new[] { "ABP", "ECG", "CVP" } : new[] { "ECG", "ART", "CVP" };
            // Index of the pressure channel: ABP at 0 in the 212 record, ART at 1 in the 16
            // record.
            int p = format == "212" ? 0 : 1;
            // Span of a 12-bit or 16-bit sample; the values below fall in [-range/2, range/2).
            int range = format == "212" ? 4096 : 65536;
            // Example: for 212, i=1 and c=1 give 1*997*2 = 1994, then 1994 % 4096 - 2048 = -54.
            int[][] frames = Enumerable.Range(0, 9).Select(i => names.Select((n, c) => (i * 997 * (c + 1)) % range - range / 2).ToArray()).ToArray();
            List<String> signals = names.Select(n => Signal("mgh002", format, 4, n)).ToList();
            // Baseline 100 replaces 0, so the decoded value is (raw - 100) / 4.
            signals[p] = signals[p].Replace("(0)", "(100)") + " from a radial artery line with a fluid-filled catheter";
            if (format == "16")
                signals.Add("mgh002_2.dat 16 200 12 0 0 0 0 PAP");
            WriteRecord(Local, "mgh002", format, signals, frames);

            DownloadOrRead("mgh002");

            ListBox channels = Get<ListBox>(FL, "SelectedWaveformList");
            Assert.Equal(names, channels.Items.Cast<String>());
            Assert.Equal(p, channels.SelectedIndex);
            Assert.Equal("mgh002", MF.IBPWaveformName.Text);
            Assert.Equal(250, MF.IBPSR);
            Assert.Equal(9, MF.IBPSN);

            Get<Button>(FL, "AcceptLeads").PerformClick();

            // Example for 212: raw (997 % 4096) - 2048 = -1051 gives (-1051 - 100) / 4 = -287.75.
            Assert.Equal(frames.Select(f => (f[p] - 100) / 4.0), MF.IBPWaveArray);
            Assert.Contains(MF.IBPWaveArray, v => v < 0);
            Assert.True(MF.IBPDataReady);
        }

        [Fact]
        public void HeaderWithOtherFormatIsRefusedAndOneWithoutPressureHasNoPreselection()
        {
            WriteRecord(Local, "mgh001", "80", new[] { Signal("mgh001", "80", 200, "ABP") }, new[] { new[] { 1 } });
            WriteRecord(Local, "mgh002", "16", new[] { "mgh002.dat 16 200 12 0 0 0 0" }, new[] { new[] { 1 } });
            // Loading mgh002 first makes Accept visible, so the check below shows that the refused
            // header hides it again.
            DownloadOrRead("mgh002"); // shows Accept

            DownloadOrRead("mgh001");

            Assert.Contains("Format 80 is not recognized", Get<TextBox>(FL, "LoadMessage").Text);
            Assert.False(Get<Button>(FL, "AcceptLeads").Visible);

            // Nothing of mgh001's header is left for mgh002's signal, which has no description
            DownloadOrRead("mgh002");

            Assert.Equal(-1, Get<ListBox>(FL, "SelectedWaveformList").SelectedIndex);
            Assert.Contains("No suitable waveform found", Get<TextBox>(FL, "LoadMessage").Text);
        }

        [Fact]
        public void DownloadFetchesTheRecordFromPhysionetAndReadsItLocallyAfterwards()
        {
            String served = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The expected downloaded bytes are these files, read through the stub from
            // files/mghdb/1.0.0 under the served root.
            String folder = Path.Combine(served, "files", "mghdb", "1.0.0") + Path.DirectorySeparatorChar;
            WriteRecord(folder, "mgh001", "16", new[] { Signal("mgh001", "16", 1, "ECG"), Signal("mgh001", "16", 1, "ABP") },
                new[] { new[] { 1, -2 }, new[] { 3, -4 } });
            ListBox channels = Get<ListBox>(FL, "SelectedWaveformList");

            int port = FreePort();
            // The default proxy is saved for restoring; pointing it at the stub routes the
            // window's web requests to the local port.
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            using (Process stub = StartStub(served, port))
            {
                try
                {
                    WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
                    DownloadOrRead("mgh001");
                    Stopwatch time = Stopwatch.StartNew();
                    // The download completes asynchronously, so the message loop is pumped for up
                    // to 30 seconds until channels appear.
                    while (channels.Items.Count == 0 && time.Elapsed.TotalSeconds < 30)
                    {
                        Application.DoEvents();
                        Thread.Sleep(10);
                    }
                }
                finally
                {
                    // The proxy is restored and the stub killed even if the download fails.
                    WebRequest.DefaultWebProxy = proxy;
                    stub.Kill();
                }
            }

            Assert.Equal(File.ReadAllBytes(folder + "mgh001.hea"), File.ReadAllBytes(Local + "mgh001.hea"));
            Assert.Equal(File.ReadAllBytes(folder + "mgh001.dat"), File.ReadAllBytes(Local + "mgh001.dat"));
            Assert.Equal(new[] { "ECG", "ABP" }, channels.Items.Cast<String>());
            // Removing the served files means the second press can only read the local copies.
            Directory.Delete(served, true);

            // The server is gone: pressed again, Download/Read reads the local files
            channels.Items.Clear();
            Get<Button>(FL, "PNetDownLoad").PerformClick();

            Assert.Contains("Data file already found on local PC", Get<TextBox>(FL, "LoadMessage").Text);
            Assert.Equal(2, channels.Items.Count);
        }

        [Fact]
        public void CancelDownloadDeletesThePartialFilesAndDisablesItself()
        {
            WriteRecord(Local, "mgh002", "16", new[] { Signal("mgh002", "16", 200, "ABP") }, new[] { new[] { 1 } });
            SelectRecord("mgh002");
            Button cancel = Get<Button>(FL, "CancelWebDownload");
            // The button is enabled by hand because no download is actually running.
            cancel.Enabled = true; // as while the data file downloads

            cancel.PerformClick();

            Assert.False(File.Exists(Local + "mgh002.hea"));
            Assert.False(File.Exists(Local + "mgh002.dat"));
            Assert.False(cancel.Enabled);
        }

        //----------------------------------------------------
        private static T Get<T>(object form, String name)
        {
            // A misspelt field name makes GetField return null and this line throw.
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
        }

        private void SelectRecord(String record)
        {
            Get<ListBox>(FL, "PNetDatabases").SelectedIndex = 0;
            Get<ListBox>(FL, "PNetWave").SelectedItem = record;
        }

        private void DownloadOrRead(String record)
        {
            SelectRecord(record);
            Get<Button>(FL, "PNetDownLoad").PerformClick();
        }

        private static String Signal(String record, String format, int gain, String name)
        {
            // Example: Signal("mgh002", "16", 4, "ABP") gives "mgh002.dat 16 4(0)/mmHg 12 0 0 0 0
            // ABP", with baseline 0 inside the parentheses.
            return record + ".dat " + format + " " + gain + "(0)/mmHg 12 0 0 0 0 " + name;
        }

        /// <summary>
        /// Writes folder + record + .hea and .dat: 250 Hz, frames[i][c] is sample i of channel c.
        /// A 212 file with an odd sample count is filled up to a whole group with a zero sample.
        /// </summary>
        private static void WriteRecord(String folder, String record, String format, IList<String> signals, int[][] frames)
        {
            Directory.CreateDirectory(folder);
            // The record line holds the name, the signal count, 250 Hz and the frame count; each
            // signal line follows it.
            File.WriteAllText(folder + record + ".hea", "# test record\n" + record + " " + signals.Count + " 250 " + frames.Length + "\n" + String.Join("\n", signals) + "\n");

            // Samples are interleaved frame by frame, channel by channel.
            List<int> s = frames.SelectMany(f => f).ToList();
            if (format == "212" && s.Count % 2 == 1)
                s.Add(0); // the last group's filler
            List<byte> data = new List<byte>();
            if (format == "212")
                for (int i = 0; i < s.Count; i += 2)
                    data.AddRange(new[] { (byte)s[i], (byte)(((s[i] >> 8) & 15) | ((s[i + 1] >> 4) & 240)), (byte)s[i + 1] });
            else
                foreach (int v in s)
                    data.AddRange(new[] { (byte)v, (byte)(v >> 8) });
            File.WriteAllBytes(folder + record + ".dat", data.ToArray());
        }

        private static int FreePort()
        {
            // Port 0 makes the system pick a free port; the listener stops so the stub can bind to
            // it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static Process StartStub(String served, int port)
        {
            // The search walks up from the test output folder until stubs/physionet.py is found.
            DirectoryInfo root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(root.FullName, "stubs", "physionet.py")))
                root = root.Parent;
            Process stub = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(root.FullName, "stubs", "physionet.py") + "\" \"" + served + "\" " + port) { UseShellExecute = false });
            // The port is polled up to 100 times, 100 ms apart, until it accepts a connection; the
            // stub is returned even if it never does.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", port).Close();
                    break;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            return stub;
        }
    }
}
