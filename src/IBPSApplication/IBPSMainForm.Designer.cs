namespace IBPSApplication
{
    partial class IBPSMainForm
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
            this.PhysionetFileLoad = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.IBPWaveformName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // PhysionetFileLoad
            // 
            this.PhysionetFileLoad.Location = new System.Drawing.Point(12, 12);
            this.PhysionetFileLoad.Name = "PhysionetFileLoad";
            this.PhysionetFileLoad.Size = new System.Drawing.Size(137, 23);
            this.PhysionetFileLoad.TabIndex = 0;
            this.PhysionetFileLoad.Text = "Physionet File Load";
            this.PhysionetFileLoad.UseVisualStyleBackColor = true;
            this.PhysionetFileLoad.Click += new System.EventHandler(this.PhysionetFileLoad_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Waveform:";
            // 
            // IBPWaveformName
            // 
            this.IBPWaveformName.AutoSize = true;
            this.IBPWaveformName.Location = new System.Drawing.Point(77, 48);
            this.IBPWaveformName.Name = "IBPWaveformName";
            this.IBPWaveformName.Size = new System.Drawing.Size(33, 13);
            this.IBPWaveformName.TabIndex = 2;
            this.IBPWaveformName.Text = "None";
            // 
            // IBPSMainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(300, 80);
            this.Controls.Add(this.IBPWaveformName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.PhysionetFileLoad);
            this.Name = "IBPSMainForm";
            this.Text = "IBP_Sim";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button PhysionetFileLoad;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.Label IBPWaveformName;
    }
}
