namespace GPSmeterPE_WM.Tabs
{
    partial class Precision_TAB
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
			myTimer.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.LBL_precision_vertical = new System.Windows.Forms.Label();
            this.LBL_precision_horizontal = new System.Windows.Forms.Label();
            this.LBL_maximumVDOP = new System.Windows.Forms.Label();
            this.LBL_maximumHDOP = new System.Windows.Forms.Label();
            this.LBL_current_VDOP = new System.Windows.Forms.Label();
            this.LBL_current_HDOP = new System.Windows.Forms.Label();
            this.TB_vdop = new System.Windows.Forms.TrackBar();
            this.TB_hdop = new System.Windows.Forms.TrackBar();
            this.myTimer = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // LBL_precision_vertical
            // 
            this.LBL_precision_vertical.Location = new System.Drawing.Point(3, 151);
            this.LBL_precision_vertical.Name = "LBL_precision_vertical";
            this.LBL_precision_vertical.Size = new System.Drawing.Size(234, 20);
            this.LBL_precision_vertical.Text = "label2";
            // 
            // LBL_precision_horizontal
            // 
            this.LBL_precision_horizontal.Location = new System.Drawing.Point(3, 67);
            this.LBL_precision_horizontal.Name = "LBL_precision_horizontal";
            this.LBL_precision_horizontal.Size = new System.Drawing.Size(234, 20);
            this.LBL_precision_horizontal.Text = "label1";
            // 
            // LBL_maximumVDOP
            // 
            this.LBL_maximumVDOP.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.LBL_maximumVDOP.Location = new System.Drawing.Point(3, 109);
            this.LBL_maximumVDOP.Name = "LBL_maximumVDOP";
            this.LBL_maximumVDOP.Size = new System.Drawing.Size(234, 20);
            this.LBL_maximumVDOP.Text = "Horizontal (HDOP)";
            // 
            // LBL_maximumHDOP
            // 
            this.LBL_maximumHDOP.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.LBL_maximumHDOP.Location = new System.Drawing.Point(3, 25);
            this.LBL_maximumHDOP.Name = "LBL_maximumHDOP";
            this.LBL_maximumHDOP.Size = new System.Drawing.Size(234, 20);
            this.LBL_maximumHDOP.Text = "Horizontal (HDOP)";
            // 
            // LBL_current_VDOP
            // 
            this.LBL_current_VDOP.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.LBL_current_VDOP.Location = new System.Drawing.Point(3, 88);
            this.LBL_current_VDOP.Name = "LBL_current_VDOP";
            this.LBL_current_VDOP.Size = new System.Drawing.Size(234, 20);
            this.LBL_current_VDOP.Text = "Current HDOP: 2,23 (Good)";
            // 
            // LBL_current_HDOP
            // 
            this.LBL_current_HDOP.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.LBL_current_HDOP.Location = new System.Drawing.Point(3, 4);
            this.LBL_current_HDOP.Name = "LBL_current_HDOP";
            this.LBL_current_HDOP.Size = new System.Drawing.Size(234, 20);
            this.LBL_current_HDOP.Text = "Current";
            // 
            // TB_vdop
            // 
            this.TB_vdop.Location = new System.Drawing.Point(3, 130);
            this.TB_vdop.Maximum = 8;
            this.TB_vdop.Minimum = 1;
            this.TB_vdop.Name = "TB_vdop";
            this.TB_vdop.Size = new System.Drawing.Size(234, 20);
            this.TB_vdop.TabIndex = 13;
            this.TB_vdop.TickStyle = System.Windows.Forms.TickStyle.None;
            this.TB_vdop.Value = 1;
            this.TB_vdop.ValueChanged += new System.EventHandler(this.TB_vdop_ValueChanged);
            // 
            // TB_hdop
            // 
            this.TB_hdop.Location = new System.Drawing.Point(3, 46);
			this.TB_hdop.Maximum = 8;
            this.TB_hdop.Minimum = 1;
            this.TB_hdop.Name = "TB_hdop";
            this.TB_hdop.Size = new System.Drawing.Size(234, 20);
            this.TB_hdop.TabIndex = 6;
            this.TB_hdop.TickStyle = System.Windows.Forms.TickStyle.None;
            this.TB_hdop.Value = 1;
            this.TB_hdop.ValueChanged += new System.EventHandler(this.TB_hdop_ValueChanged);
			// 
			// myTimer
			// 
			this.myTimer.Enabled = true;
			this.myTimer.Tick += new System.EventHandler(this.myTimer_Tick);
            // 
            // Precision_TAB
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(175)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.Controls.Add(this.LBL_precision_vertical);
            this.Controls.Add(this.LBL_precision_horizontal);
            this.Controls.Add(this.LBL_maximumVDOP);
            this.Controls.Add(this.LBL_maximumHDOP);
            this.Controls.Add(this.LBL_current_VDOP);
            this.Controls.Add(this.LBL_current_HDOP);
            this.Controls.Add(this.TB_vdop);
            this.Controls.Add(this.TB_hdop);
            this.Name = "Precision_TAB";
            this.Size = new System.Drawing.Size(240, 176);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label LBL_precision_vertical;
        private System.Windows.Forms.Label LBL_precision_horizontal;
        private System.Windows.Forms.Label LBL_maximumVDOP;
        private System.Windows.Forms.Label LBL_maximumHDOP;
        private System.Windows.Forms.Label LBL_current_VDOP;
        private System.Windows.Forms.Label LBL_current_HDOP;
        private System.Windows.Forms.TrackBar TB_vdop;
        private System.Windows.Forms.TrackBar TB_hdop;
        private System.Windows.Forms.Timer myTimer;
    }
}
