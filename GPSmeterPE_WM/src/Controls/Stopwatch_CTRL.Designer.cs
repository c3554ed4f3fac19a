namespace GPSmeterPE_WM.Controls {
    partial class Stopwatch_CTRL {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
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
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Stopwatch_CTRL));
            this.BTN_start = new OpenNETCF.Windows.Forms.Button2();
            this.BTN_pause = new OpenNETCF.Windows.Forms.Button2();
            this.BTN_stop = new OpenNETCF.Windows.Forms.Button2();
            this.BTN_reset = new OpenNETCF.Windows.Forms.Button2();
            this.LBL_T = new System.Windows.Forms.Label();
            this.LBL_MS = new System.Windows.Forms.Label();
            this.PNL_border_top = new System.Windows.Forms.Panel();
            this.PNL_border_bottom = new System.Windows.Forms.Panel();
            this.PNL_border_left = new System.Windows.Forms.Panel();
            this.PNL_border_right = new System.Windows.Forms.Panel();
            this.myTimer = new System.Windows.Forms.Timer();
            this.LBL_full = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // BTN_start
            // 
            this.BTN_start.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_start.BackgroundImage")));
            this.BTN_start.DisabledBackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_start.DisabledBackgroundImage")));
            this.BTN_start.ForeColor = System.Drawing.SystemColors.ControlText;
            this.BTN_start.ImageIndex = -1;
            this.BTN_start.ImageList = null;
            this.BTN_start.Location = new System.Drawing.Point(153, 2);
            this.BTN_start.Name = "BTN_start";
            this.BTN_start.Size = new System.Drawing.Size(32, 32);
            this.BTN_start.TabIndex = 0;
            this.BTN_start.Click += new System.EventHandler(this.BTN_start_Click);
            // 
            // BTN_pause
            // 
            this.BTN_pause.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_pause.BackgroundImage")));
            this.BTN_pause.DisabledBackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_pause.DisabledBackgroundImage")));
            this.BTN_pause.ForeColor = System.Drawing.SystemColors.ControlText;
            this.BTN_pause.ImageIndex = -1;
            this.BTN_pause.ImageList = null;
            this.BTN_pause.Location = new System.Drawing.Point(186, 2);
            this.BTN_pause.Name = "BTN_pause";
            this.BTN_pause.Size = new System.Drawing.Size(32, 32);
            this.BTN_pause.TabIndex = 1;
            this.BTN_pause.Click += new System.EventHandler(this.BTN_pause_Click);
            // 
            // BTN_stop
            // 
            this.BTN_stop.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_stop.BackgroundImage")));
            this.BTN_stop.DisabledBackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_stop.DisabledBackgroundImage")));
            this.BTN_stop.ForeColor = System.Drawing.SystemColors.ControlText;
            this.BTN_stop.ImageIndex = -1;
            this.BTN_stop.ImageList = null;
            this.BTN_stop.Location = new System.Drawing.Point(153, 35);
            this.BTN_stop.Name = "BTN_stop";
            this.BTN_stop.Size = new System.Drawing.Size(32, 32);
            this.BTN_stop.TabIndex = 2;
            this.BTN_stop.Click += new System.EventHandler(this.BTN_stop_Click);
            // 
            // BTN_reset
            // 
            this.BTN_reset.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_reset.BackgroundImage")));
            this.BTN_reset.DisabledBackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_reset.DisabledBackgroundImage")));
            this.BTN_reset.ForeColor = System.Drawing.SystemColors.ControlText;
            this.BTN_reset.ImageIndex = -1;
            this.BTN_reset.ImageList = null;
            this.BTN_reset.Location = new System.Drawing.Point(186, 35);
            this.BTN_reset.Name = "BTN_reset";
            this.BTN_reset.Size = new System.Drawing.Size(32, 32);
            this.BTN_reset.TabIndex = 3;
            this.BTN_reset.Click += new System.EventHandler(this.BTN_reset_Click);
            // 
            // LBL_T
            // 
            this.LBL_T.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Bold);
            this.LBL_T.Location = new System.Drawing.Point(3, 3);
            this.LBL_T.Name = "LBL_T";
            this.LBL_T.Size = new System.Drawing.Size(143, 25);
            this.LBL_T.Text = "00:23:12s";
            this.LBL_T.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // LBL_MS
            // 
            this.LBL_MS.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.LBL_MS.Location = new System.Drawing.Point(3, 26);
            this.LBL_MS.Name = "LBL_MS";
            this.LBL_MS.Size = new System.Drawing.Size(143, 24);
            this.LBL_MS.Text = "123ms";
            this.LBL_MS.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // PNL_border_top
            // 
            this.PNL_border_top.BackColor = System.Drawing.Color.Black;
            this.PNL_border_top.Dock = System.Windows.Forms.DockStyle.Top;
            this.PNL_border_top.Location = new System.Drawing.Point(0, 0);
            this.PNL_border_top.Name = "PNL_border_top";
            this.PNL_border_top.Size = new System.Drawing.Size(220, 1);
            // 
            // PNL_border_bottom
            // 
            this.PNL_border_bottom.BackColor = System.Drawing.Color.Black;
            this.PNL_border_bottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PNL_border_bottom.Location = new System.Drawing.Point(0, 68);
            this.PNL_border_bottom.Name = "PNL_border_bottom";
            this.PNL_border_bottom.Size = new System.Drawing.Size(220, 1);
            // 
            // PNL_border_left
            // 
            this.PNL_border_left.BackColor = System.Drawing.Color.Black;
            this.PNL_border_left.Dock = System.Windows.Forms.DockStyle.Left;
            this.PNL_border_left.Location = new System.Drawing.Point(0, 1);
            this.PNL_border_left.Name = "PNL_border_left";
            this.PNL_border_left.Size = new System.Drawing.Size(1, 67);
            // 
            // PNL_border_right
            // 
            this.PNL_border_right.BackColor = System.Drawing.Color.Black;
            this.PNL_border_right.Dock = System.Windows.Forms.DockStyle.Right;
            this.PNL_border_right.Location = new System.Drawing.Point(219, 1);
            this.PNL_border_right.Name = "PNL_border_right";
            this.PNL_border_right.Size = new System.Drawing.Size(1, 67);
            // 
            // myTimer
            // 
            this.myTimer.Interval = 1;
            this.myTimer.Tick += new System.EventHandler(this.myTimer_Tick);
            // 
            // LBL_full
            // 
            this.LBL_full.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.LBL_full.Location = new System.Drawing.Point(3, 50);
            this.LBL_full.Name = "LBL_full";
            this.LBL_full.Size = new System.Drawing.Size(143, 16);
            this.LBL_full.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // Stopwatch_CTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(175)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.Controls.Add(this.LBL_full);
            this.Controls.Add(this.LBL_T);
            this.Controls.Add(this.PNL_border_right);
            this.Controls.Add(this.PNL_border_left);
            this.Controls.Add(this.PNL_border_bottom);
            this.Controls.Add(this.PNL_border_top);
            this.Controls.Add(this.LBL_MS);
            this.Controls.Add(this.BTN_reset);
            this.Controls.Add(this.BTN_stop);
            this.Controls.Add(this.BTN_pause);
            this.Controls.Add(this.BTN_start);
            this.Name = "Stopwatch_CTRL";
            this.Size = new System.Drawing.Size(220, 69);
            this.ResumeLayout(false);

        }

        #endregion

        private OpenNETCF.Windows.Forms.Button2 BTN_start;
        private OpenNETCF.Windows.Forms.Button2 BTN_pause;
        private OpenNETCF.Windows.Forms.Button2 BTN_stop;
        private OpenNETCF.Windows.Forms.Button2 BTN_reset;
        private System.Windows.Forms.Label LBL_T;
        private System.Windows.Forms.Label LBL_MS;
        private System.Windows.Forms.Panel PNL_border_top;
        private System.Windows.Forms.Panel PNL_border_bottom;
        private System.Windows.Forms.Panel PNL_border_left;
        private System.Windows.Forms.Panel PNL_border_right;
        private System.Windows.Forms.Timer myTimer;
        private System.Windows.Forms.Label LBL_full;
    }
}
