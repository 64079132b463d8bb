/*
 * Main window that holds the imported waveform's sample rate, sample count, samples and ready
 * flag; its load button opens an IBPFileLoad window whose MF points back here.
 */
using System;
using System.Windows.Forms;

namespace IBPSApplication
{
    public partial class IBPSMainForm : Form
    {
        // Filled by IBPFileLoad when a waveform is imported
        public int IBPSR;
        public int IBPSN;
        public double[] IBPWaveArray;
        public bool IBPDataReady = false;

        public IBPSMainForm()
        {
            InitializeComponent();
        }

        private void PhysionetFileLoad_Click(object sender, EventArgs e)
        {
            IBPFileLoad FL = new IBPFileLoad();
            FL.MF = this;
            FL.Show();
        }
    }
}
