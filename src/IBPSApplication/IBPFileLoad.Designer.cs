namespace IBPSApplication
{
    partial class IBPFileLoad
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IBPFileLoad));
            this.LoadMessage = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.LoadECGFile = new System.Windows.Forms.Button();
            this.CloseECGLoadForm = new System.Windows.Forms.Button();
            this.PNetDownLoad = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.CancelWebDownload = new System.Windows.Forms.Button();
            this.PNetWave = new System.Windows.Forms.ListBox();
            this.PNetDatabases = new System.Windows.Forms.ListBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.AcceptLeads = new System.Windows.Forms.Button();
            this.SelectedWaveformList = new System.Windows.Forms.ListBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // LoadMessage
            // 
            this.LoadMessage.AcceptsReturn = true;
            this.LoadMessage.AcceptsTab = true;
            this.LoadMessage.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LoadMessage.Location = new System.Drawing.Point(332, 23);
            this.LoadMessage.Multiline = true;
            this.LoadMessage.Name = "LoadMessage";
            this.LoadMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.LoadMessage.Size = new System.Drawing.Size(379, 321);
            this.LoadMessage.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(329, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(103, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Import Message Log";
            // 
            // LoadECGFile
            // 
            this.LoadECGFile.Location = new System.Drawing.Point(5, 12);
            this.LoadECGFile.Name = "LoadECGFile";
            this.LoadECGFile.Size = new System.Drawing.Size(137, 23);
            this.LoadECGFile.TabIndex = 2;
            this.LoadECGFile.Text = "Select File (Local PC)";
            this.LoadECGFile.UseVisualStyleBackColor = true;
            this.LoadECGFile.Click += new System.EventHandler(this.ECGFileImportPart1);
            // 
            // CloseECGLoadForm
            // 
            this.CloseECGLoadForm.Location = new System.Drawing.Point(12, 325);
            this.CloseECGLoadForm.Name = "CloseECGLoadForm";
            this.CloseECGLoadForm.Size = new System.Drawing.Size(75, 23);
            this.CloseECGLoadForm.TabIndex = 3;
            this.CloseECGLoadForm.Text = "Close";
            this.CloseECGLoadForm.UseVisualStyleBackColor = true;
            this.CloseECGLoadForm.Click += new System.EventHandler(this.CloseECGLoadForm_Click);
            // 
            // PNetDownLoad
            // 
            this.PNetDownLoad.Enabled = false;
            this.PNetDownLoad.Location = new System.Drawing.Point(208, 240);
            this.PNetDownLoad.Name = "PNetDownLoad";
            this.PNetDownLoad.Size = new System.Drawing.Size(101, 23);
            this.PNetDownLoad.TabIndex = 4;
            this.PNetDownLoad.Text = "Download/Read";
            this.PNetDownLoad.UseVisualStyleBackColor = true;
            this.PNetDownLoad.Click += new System.EventHandler(this.PNetDownLoad_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 137);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Waveform";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.CancelWebDownload);
            this.panel1.Controls.Add(this.PNetWave);
            this.panel1.Controls.Add(this.PNetDatabases);
            this.panel1.Controls.Add(this.PNetDownLoad);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Location = new System.Drawing.Point(2, 41);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(324, 274);
            this.panel1.TabIndex = 6;
            // 
            // CancelWebDownload
            // 
            this.CancelWebDownload.Enabled = false;
            this.CancelWebDownload.Location = new System.Drawing.Point(95, 240);
            this.CancelWebDownload.Name = "CancelWebDownload";
            this.CancelWebDownload.Size = new System.Drawing.Size(107, 23);
            this.CancelWebDownload.TabIndex = 9;
            this.CancelWebDownload.Text = "Cancel Download";
            this.CancelWebDownload.UseVisualStyleBackColor = true;
            this.CancelWebDownload.Click += new System.EventHandler(this.CancelWebDownload_Click);
            // 
            // PNetWave
            // 
            this.PNetWave.FormattingEnabled = true;
            this.PNetWave.Location = new System.Drawing.Point(95, 137);
            this.PNetWave.Name = "PNetWave";
            this.PNetWave.Size = new System.Drawing.Size(214, 95);
            this.PNetWave.TabIndex = 8;
            this.PNetWave.SelectedIndexChanged += new System.EventHandler(this.PNetWave_SelectedIndexChanged);
            // 
            // PNetDatabases
            // 
            this.PNetDatabases.FormattingEnabled = true;
            this.PNetDatabases.Location = new System.Drawing.Point(3, 32);
            this.PNetDatabases.Name = "PNetDatabases";
            this.PNetDatabases.Size = new System.Drawing.Size(318, 95);
            this.PNetDatabases.TabIndex = 7;
            this.PNetDatabases.SelectedIndexChanged += new System.EventHandler(this.PNetDatabases_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(4, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(130, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Download From Physionet";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(730, 135);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(98, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Selected waveform";
            // 
            // AcceptLeads
            // 
            this.AcceptLeads.Location = new System.Drawing.Point(513, 312);
            this.AcceptLeads.Name = "AcceptLeads";
            this.AcceptLeads.Size = new System.Drawing.Size(171, 23);
            this.AcceptLeads.TabIndex = 8;
            this.AcceptLeads.Text = "Accept Selected Waveform";
            this.AcceptLeads.UseVisualStyleBackColor = true;
            this.AcceptLeads.Visible = false;
            this.AcceptLeads.Click += new System.EventHandler(this.AcceptLeads_Click);
            // 
            // SelectedWaveformList
            // 
            this.SelectedWaveformList.FormattingEnabled = true;
            this.SelectedWaveformList.Location = new System.Drawing.Point(733, 151);
            this.SelectedWaveformList.Name = "SelectedWaveformList";
            this.SelectedWaveformList.Size = new System.Drawing.Size(172, 173);
            this.SelectedWaveformList.TabIndex = 9;
            // 
            // IBPFileLoad
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(935, 360);
            this.Controls.Add(this.SelectedWaveformList);
            this.Controls.Add(this.AcceptLeads);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.CloseECGLoadForm);
            this.Controls.Add(this.LoadECGFile);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.LoadMessage);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "IBPFileLoad";
            this.Text = "Physionet File Load";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox LoadMessage;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button LoadECGFile;
        private System.Windows.Forms.Button CloseECGLoadForm;
        private System.Windows.Forms.Button PNetDownLoad;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ListBox PNetDatabases;
        private System.Windows.Forms.ListBox PNetWave;
        private System.Windows.Forms.Button CancelWebDownload;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button AcceptLeads;
        private System.Windows.Forms.ListBox SelectedWaveformList;
    }
}
