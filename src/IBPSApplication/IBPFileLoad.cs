/*
 * Imports one blood pressure signal from a header (.hea) and data (.dat) file pair into the main
 * form, taking the pair either from a file dialog or from a two-step web download. Choosing a
 * database entry fills the waveform list from an embedded resource, and choosing a waveform
 * enables download. One WebClient fetches the header and then the data file, and its completion
 * handler starts the import. ECGFileImportPart1 parses the header into WData, sets the sizes and
 * format fields and lists the signals. After the user accepts a signal, ECGFileImportPart2 reads
 * that channel from the shared fields into MF.IBPWaveArray and sets MF.IBPDataReady.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Reflection;


namespace IBPSApplication
{
    public partial class IBPFileLoad : Form
    {

        /// <summary>
        /// Receives the waveform name, sample rate, sample count, samples and ready flag; it must
        /// be assigned before any import runs, since ECGFileImportPart1 writes to it.
        /// </summary>
        public IBPSMainForm MF;

        //Private attributes -------------------------------
        private bool PNetHeaDownLoad = false;

        /// <summary>
        /// Shared by the header and data downloads, so only one of them can be in flight at a time.
        /// </summary>
        private WebClient client = new WebClient();

        /// <summary>
        /// Base URL, taken from the first line of the chosen database resource; Wave is appended to
        /// it for both downloads.
        /// </summary>
        private String PNetWeb = "";
        private String PNetLocal = "c:\\Physionet\\";
        /// <summary>
        /// Wave is the list entry used in the URL; WaveLocal is the same text with slashes removed,
        /// used as the local file name.
        /// </summary>
        private String Wave = "";
        private String WaveLocal = "";

        private String hea = ".hea";
        private String dat = ".dat";

        /// <summary>
        /// Signal descriptions that count as a standard blood pressure label when matched exactly
        /// against header column 8.
        /// </summary>
        private String[] IBPNames;

        /// <summary>
        /// One-based header row of the chosen signal, so channel slot SelectedWaveform - 1 in each
        /// frame.
        /// </summary>
        private int SelectedWaveform = 0;

        private int k = 0;

        private String ECGDatFile;
        /// <summary>
        /// Header table: row 0 is the record line (name, signal count, sample rate) and rows 1
        /// onward are signal lines (file, format, gain, column 4 ADC zero, column 8 description).
        /// Column 19 holds the value found in parentheses, and the parser keeps the fields out of
        /// it.
        /// </summary>
        private String[,] WData = new String[20, 20];
        private int WFL;
        /// <summary>
        /// Signal count after removing rows whose file name differs from row 1.
        /// </summary>
        private int WFN;
        private int X;
        private int WaveFormat;
        /// <summary>
        /// WFL is the data file length in bytes, and WFLR is the number of read units: three-byte
        /// groups for format 212 and two-byte words for format 16.
        /// </summary>
        private int WFLR;
        /// <summary>
        /// Samples per channel, capped at 2,000,000.
        /// </summary>
        private int WFS;
        private int WFSR;
        /// <summary>
        /// WFC is the channel slot of the next decoded sample and WFSC the frame it belongs to.
        /// </summary>
        private int WFC;
        private int WFSC;

        /// <summary>
        /// Sign threshold and modulus for Read2sCompliment, reset per format to the 16-bit or
        /// 12-bit range.
        /// </summary>
        private int A2CL = 32767;
        private int A2CS = 65536;

        private double DT;
        private int HT;
        private int MT;
        private String ST;
        private String PlayTime;

        private int[] TA;

        public IBPFileLoad()
        {
            InitializeComponent();

            // Load up a standard list of database names

            StreamReader r = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("IBP_Sim.Physionet.DatabaseList.txt"));
            // Holds up to 12 database names; k counts the lines actually read.
            String[] Names = new String[12];
            int k = 0;

            while (!r.EndOfStream)            
                Names[k++] = r.ReadLine();
            r.Close();

            PNetDatabases.Items.Clear();

            for (int i = 0; i < k; i++)
                PNetDatabases.Items.Add(Names[i]);

            // Progress rewrites the four-character percentage, and completion chains header, data
            // and import.
            client.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
            client.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(client_DownloadFileCompleted);

            IBPNames = new String[74];

            r = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("IBP_Sim.Physionet.BPNames.txt"));
            for (int i = 0; i < IBPNames.Length; i++)
                IBPNames[i] = r.ReadLine();
            r.Close();

        }


        //-----------------------------------------------------
        private void ECGFileImportPart1(object sender, EventArgs e)
        {
            
            OpenFileDialog OFD = new OpenFileDialog();
            OFD.Multiselect = false;
            OFD.FileName = "*.hea";

            // Only the Local PC button opens the dialog; download callers pass this, so the path
            // is built from the downloaded header's name instead.
            if (sender == LoadECGFile)
            {
                OFD.ShowDialog();
            }
            else
            {
                OFD.FileName = PNetLocal + WaveLocal + hea;
            }


            StreamReader F;
            // A cancelled dialog leaves the name as the pattern "*.hea", which does not exist as a
            // file, so it ends here too.
            if (System.IO.File.Exists(OFD.FileName))
                F = new StreamReader(OFD.FileName);
            else
            {
                System.Windows.Forms.MessageBox.Show("No file selected");
                return;
            }

            // A read that stops below leaves nothing to accept
            AcceptLeads.Visible = false;
            k = 0;

            // A usable header needs the record line plus at least one signal line; the parser also
            // returns 0 for over-long lines or too many lines.
            k = ReadHeaderFileIntoArray(F, WData, k);
            F.Close();
            if (k < 2)
            {
                AddLine("Trouble reading the header file (*.hea). Please inspect file using Notepad or a similar program to ensure typical format.");
                return;
            }

            // Swaps the last four characters (.hea) for .dat, so the data file must sit beside the
            // header with the same base name.
            ECGDatFile = OFD.FileName.Substring(0, OFD.FileName.Length - 4) + ".dat";
            if (System.IO.File.Exists(ECGDatFile))
                F = new StreamReader(ECGDatFile);
            else
            {
                System.Windows.Forms.MessageBox.Show("No *.dat file found for this header file");
                return;
            }
            WFL = (int)F.BaseStream.Length;
            F.Close();



            WFN = Convert.ToInt32(WData[0, 1]);
            X = 0;
            // Example: a header declaring 3 signals where row 3 names another file gives X = 1 and
            // WFN = 2, so only the first data file's interleave is decoded.
            for (int i = 1; i < WFN + 1; i++) // Check if all lead have same name/format
                if (WData[1, 0] != WData[i, 0])
                    X++;
            WFN -= X;

            try
            {
                // A format such as "212" followed by a suffix fails to convert and drops to 0, and
                // the next check sets it back to 212.
                WaveFormat = Convert.ToInt32(WData[1, 1]);
            }
            catch
            {
                WaveFormat = 0;
            }
            if ((WData[1, 1].Length>3) && (WData[1,1].Substring(0,3)=="212"))  // Fudge to allow over/under sampled 212
            {
                AddLine("Some waveforms include Format 212 with over / under sampling. Not currently supported by DORVORIX. However, the waveform of interest may not be affected.");
                WaveFormat = 212;
            }
            if (WaveFormat != 212 && WaveFormat !=16)
            {
                AddLine("Format " + WData[1, 1] + " is not recognized by MECG. Please convert to either Format 16 or Format 212.");
                return;
            }

            WFLR = 0;
            WFS = 0;
            WFSR = Convert.ToInt32(WData[0, 2]);

            // Format 212 packs two samples in three bytes: 1,950,000 bytes with 2 signals gives
            // WFLR = 650,000 groups and WFS = 650,000 samples. Format 16: 4,000,000 bytes with 2
            // signals gives 2,000,000 words and 1,000,000 samples.
            if (WaveFormat == 212)
            {
                WFLR = WFL / 3;
                WFS = WFLR * 2 / WFN;
            }
            if (WaveFormat == 16)
            {
                WFLR = WFL / 2;
                WFS = WFLR / WFN;
            }
            AddLine("Waveform Name: " + WData[0, 0]);
            MF.IBPWaveformName.Text = WData[0, 0];
            AddLine("Format: " + WaveFormat.ToString());
            AddLine("Sample Rate:" + WFSR.ToString());
            AddLine("Samples:    " + WFS.ToString());
            // WFLR is recomputed so the read loop stops after exactly WFS frames.
            if (WFS > 2000000)
            {
                WFS = 2000000;
                AddLine("Note: Samples will be limited to 2,000,000");
                if (WaveFormat == 212)
                {
                    WFLR = WFS * WFN / 2;
                }
                if (WaveFormat == 16)
                {
                    WFLR = WFS * WFN;
                }
            }
            if (WaveFormat == 16)
            {
                A2CL = 32767; A2CS = 65536;
            }

            if (WaveFormat == 212)
            {
                A2CL = 2047; A2CS = 4096;
            }


            MF.IBPSR = WFSR;
            // Example: 650,000 samples at 360 Hz is 1805.6 s, giving HT = 0, MT = 30 and "0h 30m
            // 5.6s".
            DT = (double)WFS / (double)WFSR;
            HT = (int)Math.Truncate(DT / 3600.0);
            DT -= HT * 3600;
            MT = (int)Math.Truncate(DT / 60.0);
            ST = (DT - MT * 60).ToString("0.0");
            PlayTime = "Duration:  " + HT + "h " + MT + "m " + ST + "s";

            AddLine(PlayTime);
            MF.IBPSN = WFS;
            AddLine();

            WFC = 0; WFSC = 0;

            AddLine("Looking for blood pressure waveforms:");

            TA = new int[WFN];// Transfer array

            SelectedWaveformList.Items.Clear();
            bool standardfound = false;
            // List index i - 1 maps to header row i; only the first signal matching a standard
            // name is preselected.
            for (int i = 1; i < WFN + 1; i++)
            {
              
                SelectedWaveformList.Items.Add(WData[i,8] ?? "");
                if (!standardfound)
                {
                    for (int j = 0; j < IBPNames.Length; j++)
                    {
                        if (WData[i, 8] == IBPNames[j])
                        {
                            standardfound = true;
                            SelectedWaveformList.SelectedIndex = i - 1;
                            break;
                        }
                    }
                }
            }
            AddLine();
            
            if (!standardfound)
            {
                AddLine("No suitable waveform found based on the standard list of waveform names. However, you may select any waveform (see list of waveforms in the box on the left)");
            }
            else
            {
                AddLine("A blood pressure has been found. However, you may select any waveform (see list of waveforms in the box on the left)");
            }
            AddLine();
            AddLine();

                // Shown only on a fully parsed header, so Part2 always runs on fields set by this
                // call.
                AcceptLeads.Visible=true;
        }

        private void AcceptLeads_Click(object sender, EventArgs e)
        {
            // With nothing selected the button stays visible for another try.
            if (SelectedWaveformList.SelectedIndex == -1) return;
            AcceptLeads.Visible = false;


            // Remove 0 from array label to match indexing within MECG

            SelectedWaveform = SelectedWaveformList.SelectedIndex + 1;

            // Uses ECGDatFile, WFLR, WFS, WFN and the format fields left by ECGFileImportPart1.
            ECGFileImportPart2();
        }
        //------------------------------------------------------
        private void ECGFileImportPart2()
        {
            StreamReader F;

            // Open ECG data file
            F = new StreamReader(ECGDatFile);

            // Sized to WFS, so frames beyond the cap are decoded but not stored.
            MF.IBPWaveArray = new double[WFS];

            // Read the waveform from the data file                    
            double G = Convert.ToDouble(WData[SelectedWaveform, 2]);
            // B is the ADC zero, subtracted before sign conversion; Z is the parenthesised
            // baseline, which Convert.ToInt32 turns to 0 when the header had none.
            int B = Convert.ToInt32(WData[SelectedWaveform, 4]);
            int Z = Convert.ToInt32(WData[SelectedWaveform, 19]);

            // Sentinels replaced by the first stored sample.
            double MU = -100000;
            double MI = 100000;

            WFC = 0;
            AddLine();
            AddLine("Reading data      ");
            int B1;
            int B2;
            int B3;
            double R = 0;
            double R1 = 0;


            // Each iteration decodes one read unit: two samples for 212, one for 16.
            for (int i = 0; i < WFLR; i++)
            {
                // Every 100,000 units the last four characters are replaced; the spaces after
                // "Reading data" give the first call something to delete.
                if (i % 100000 == 0)
                {
                    Delete4Char();
                    LoadMessage.AppendText((((100 * i) / WFLR).ToString() + "%    ").Substring(0, 4));
                }


                B1 = F.BaseStream.ReadByte(); B2 = F.BaseStream.ReadByte();

                if (WaveFormat == 212)
                {
                    B3 = F.BaseStream.ReadByte();
                    // The first sample is B1 plus the low nibble of B2 as bits 8-11; the second is
                    // the high nibble of B2 as bits 8-11 plus B3. Example: B1 = 255, B2 low nibble
                    // 15, B = 0 gives 4095, which converts to -1.
                    R = Read2sCompliment(B1 + 256 * (B2 & 15) - B) - Z;
                    R1 = Read2sCompliment((B2 & 240) * 16 + (B3) - B) - Z;
                }

                if (WaveFormat == 16)
                {
                    // Format 16 is little-endian 16-bit, one sample per two bytes, so R1 is not
                    // used on this path. The baseline Z is taken off as for 212.
                    R = Read2sCompliment(B1 + B2 * 256 - B ) - Z;
                }


                    // Samples are interleaved by channel, so only the slot of the chosen signal
                    // within each frame is kept, divided by gain G.
                    if (WFC == SelectedWaveform - 1 && WFSC < WFS)
                    {
                        MF.IBPWaveArray[WFSC] = R /  G;

                        if (MF.IBPWaveArray[WFSC] > MU) MU = MF.IBPWaveArray[WFSC];
                        if (MF.IBPWaveArray[WFSC] < MI) MI = MF.IBPWaveArray[WFSC];
                    }


                    // Example with WFN = 2: a sample in slot 0 moves WFC to 1; the next fills slot
                    // 1 and closes frame 0, resetting WFC and moving WFSC to 1.
                    WFC++;
                    if (WFC == WFN)
                    {
                        WFC = 0;
                        WFSC++;
                    }
                    // The second sample of a 212 group belongs to the next channel slot, and it
                    // can fall in the next frame if the first sample closed a frame. Samples of a
                    // frame past WFS, such as a last group's filler, are not kept.
                    if (WaveFormat == 212)
                    {
                        if (WFC == SelectedWaveform - 1 && WFSC < WFS)
                        {
                            MF.IBPWaveArray[WFSC] = R1 / G;

                            if (MF.IBPWaveArray[WFSC] > MU) MU = MF.IBPWaveArray[WFSC];
                            if (MF.IBPWaveArray[WFSC] < MI) MI = MF.IBPWaveArray[WFSC];

                            if (MF.IBPWaveArray[WFSC] < -150) MI--;
                        }
                        WFC++;
                        if (WFC == WFN)
                        {
                            WFC = 0;
                            WFSC++;
                        }

                    }
              

            }

            F.Close();
            Delete4Char();
            AddLine("100%");
            AddLine();
            AddLine("Maximum value found: " + MU.ToString("0.0"));
            AddLine("Minimum value found: " + MI.ToString("0.0"));
            AddLine("If these values exceed the system limits (-55 ~ + 340mmHg), output limits will be applied during streaming");
            AddLine();
            AddLine("Import Complete");
            MF.IBPDataReady = true;

        }
        //----------------------------------------------------
        private void Delete4Char()
        {
            // Removes the four characters before the caret, which assumes the caret sits just
            // after the last appended text.
            LoadMessage.SelectionStart = LoadMessage.SelectionStart - 4;
            LoadMessage.SelectionLength = 4;
            LoadMessage.Cut();
        }
        //----------------------------------------------------
        private void AddLine(string Line)
        {
            LoadMessage.AppendText(Line + "\r\n");
        }
        //----------------------------------------------------
        private void AddLine()
        {
            LoadMessage.AppendText("\r\n");
        }
        //----------------------------------------------------
        private int ReadHeaderFileIntoArray(StreamReader F, String[,] WData, int k)
        //----------------------------------------------------
        // Reads in the waveform properties
        {
            // Rows from an earlier header would otherwise leave stale columns, such as a baseline
            // in column 19.
            Array.Clear(WData, 0, WData.Length);
            while (!F.EndOfStream)
            {
                String L = F.ReadLine();
                if (ValidLine(L))
                {
                    // Two spare entries hold the -1 start and the end position besides one entry
                    // per space.
                    int[] Spaces = new int[L.Length + 2];
                    int K = FindSpaces(L, Spaces);
                    // More than 19 fields would reach column 19, which is reserved for the
                    // parenthesised value.
                    if (K > 19) return 0;

                    for (int i = 0; i < K; i++)
                    {
                        String S = L.Substring(Spaces[i] + 1, Spaces[i + 1] - Spaces[i] - 1);
                        // Example: "200(0)/mV" loses "/mV", stores "0" in column 19 and leaves
                        // "200".
                        if (S.LastIndexOf('/') != -1) S = S.Substring(0, S.LastIndexOf('/'));
                        if (S.LastIndexOf('(') != -1)
                        {
                            int v = S.LastIndexOf("(");
                            int v1 = S.LastIndexOf(")");
                            WData[k, 19] = S.Substring(v + 1, v1 - v - 1);
                            S = S.Substring(0, S.LastIndexOf('('));
                        }

                     
                        WData[k, i] = S;
                    }
                    k++;
                    // The twentieth valid line is rejected, so at most 19 rows are accepted.
                    if (k > 19) return 0;
                }

            }

            return k;

        }

        /// <summary>
        /// Spaces[0] is -1 and Spaces[K] is the line length, so fields are taken between successive
        /// entries. K is the field count. The array needs one entry more than the field count.
        /// </summary>
        private static int FindSpaces(String L, int[] Spaces)
        //-----------------------------------------------
        {
            Spaces[0] = -1;
            int K = 1;
            for (int i = 0; i < L.Length; i++)
                if (L[i] == ' ') Spaces[K++] = i;
            Spaces[K] = L.Length;
            return K;
        }

        private static Boolean ValidLine(String L)
        //---------------------------------------
        {
            // Blank lines and lines starting with '#' are skipped without using a row.
            return L.Length != 0 && L[0] != '#';
        }

        private int Read2sCompliment(int Raw)
        {
            // Values above A2CL wrap into the negative range: for 16-bit, 65535 becomes -1; for
            // 12-bit, 2048 becomes -2048.
            if (Raw > A2CL) Raw -= A2CS;
            return Raw;
        }


        private void CloseECGLoadForm_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void PNetDownLoad_Click(object sender, EventArgs e)
        {
            PNetHeaDownLoad = false;
            // The download target folder has to exist before DownloadFileAsync writes into it.
            Directory.CreateDirectory("c:\\Physionet");

            // A header already on disk skips straight to the data step.
            if (System.IO.File.Exists(PNetLocal + WaveLocal + hea))
            {
                AddLine("Header file already found on local PC");
                PNetDownLoadDat();
                return;
            }


            LoadMessage.AppendText("Downloading header file from the internet:   0%");
            System.Uri Uri = new System.Uri(PNetWeb + Wave + hea);
            try
            {
                // Asynchronous, so the flag is set only when the call was accepted; the completion
                // handler reads it to pick the next step.
                client.DownloadFileAsync(Uri, PNetLocal + WaveLocal + hea);
                PNetHeaDownLoad = true;
            }
            catch (System.Exception ex)
            {
                AddLine(ex.Message);
            }
        }

        private void PNetDownLoadDat()
        {
            // An existing data file goes straight to import, with this as sender so no dialog is
            // shown.
            if (System.IO.File.Exists(PNetLocal + WaveLocal + dat))
            {
                AddLine("Data file already found on local PC");
                ECGFileImportPart1(this, null);
                return;
            }

            System.Uri Uri = new System.Uri(PNetWeb + Wave + dat);

            LoadMessage.AppendText("Downloading data file from the internet:   0%");
            CancelWebDownload.Enabled = true;

            try
            {
                // Cancel is enabled first so the user can stop a long transfer; an immediate
                // failure disables it again.
                client.DownloadFileAsync(Uri, PNetLocal + WaveLocal + dat);
            }
            catch (System.Exception ex)
            {
                AddLine(ex.Message);
                CancelWebDownload.Enabled = false;
            }
        }

        /// <summary>
        /// One WebClient handles both downloads in turn. PNetHeaDownLoad tells the header
        /// completion apart from the data completion, and the data step is started only after the
        /// header has finished. A failed download is cleaned up as a cancelled one, and neither goes
        /// on to the next step.
        /// </summary>
        void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            AddLine();
            // After an error, the cancel routine deletes both local files so a retry downloads
            // them afresh.
            if (e.Error != null)
            {
                AddLine(e.Error.Message);
                CancelWebDownload_Click(this, null);
            }
            if (e.Error != null || e.Cancelled) return;
            if (PNetHeaDownLoad)
            {
                PNetHeaDownLoad = false;
                PNetDownLoadDat();
            }
            else
            {
                CancelWebDownload.Enabled = false;
                ECGFileImportPart1(this, null);
            }

        }

        void client_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            Delete4Char();
            LoadMessage.AppendText((e.ProgressPercentage.ToString() + "%    ").Substring(0, 4));
        }

        private void PNetDatabases_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The last database entry loads no waveform list.
            if (PNetDatabases.SelectedIndex == PNetDatabases.Items.Count - 1)
            {
                return;
            }

            StreamReader r;

            if (PNetDatabases.SelectedIndex == -1) return;
            // Resources are numbered from 1 in list order; line one is the base URL and the rest
            // are waveform entries.
            r = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("IBP_Sim.Physionet." + (PNetDatabases.SelectedIndex + 1) + ".txt"));
            String[] T = new String[600];

            int k = 0;
            PNetWave.Items.Clear();
            while (!r.EndOfStream)
                T[k++] = r.ReadLine();
            r.Close();
            PNetWeb = T[0];

            for (int i = 1; i < k; i++)
                PNetWave.Items.Add(T[i]);

            PNetDownLoad.Enabled = false;

        }

        private void PNetWave_SelectedIndexChanged(object sender, EventArgs e)
        {
            Wave = PNetWave.SelectedItem.ToString();
            // Example: an entry "a/b" is fetched as "a/b" but stored locally as "ab".
            WaveLocal = Wave.Replace("/", ""); //Create unique local file removing slashes

            PNetDownLoad.Enabled = true;
        }

        private void CancelWebDownload_Click(object sender, EventArgs e)
        {
            // Both local files are removed, since either may be partial once a download stops.
            client.CancelAsync();
            CancelWebDownload.Enabled = false;


            //Delete partial downloaded files
            if (System.IO.File.Exists(PNetLocal + WaveLocal + hea))
            {
                AddLine("Deleting header file");
                System.IO.File.Delete(PNetLocal + WaveLocal + hea);
            }

            if (System.IO.File.Exists(PNetLocal + WaveLocal + dat))
            {
                try
                {
                    System.IO.File.Delete(PNetLocal + WaveLocal + dat);
                    AddLine("Deleting data file (assumed to be partially downloaded only)");
                }
                catch (System.IO.IOException)
                {
                    AddLine("Attempted to delete data file but system indicates it is still in use");
                    AddLine("Please delete the partial file manually");
                }
            }

        }
    }
}
