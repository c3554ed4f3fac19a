namespace GPSmeterPE_WM.Tabs
{
    partial class Warnings_TAB
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.TXTB_warnings_battery = new System.Windows.Forms.TextBox();
            this.TB_warnings_battery = new System.Windows.Forms.TrackBar();
            this.CB_warnings_battery = new System.Windows.Forms.CheckBox();
            this.BTN_warnings_minus_1_topalt = new System.Windows.Forms.Button();
            this.BTN_warnings_minus_10_topalt = new System.Windows.Forms.Button();
            this.BTN_warnings_plus_10_topalt = new System.Windows.Forms.Button();
            this.BTN_warnings_plus_1_topalt = new System.Windows.Forms.Button();
            this.TB_warnings_topalt = new System.Windows.Forms.TextBox();
            this.CB_warnings_topalt = new System.Windows.Forms.CheckBox();
            this.BTN_warnings_minus_1_topspeed = new System.Windows.Forms.Button();
            this.BTN_warnings_minus_10_topspeed = new System.Windows.Forms.Button();
            this.BTN_warnings_plus_10_topspeed = new System.Windows.Forms.Button();
            this.BTN_warnings_plus_1_topspeed = new System.Windows.Forms.Button();
            this.TB_warnings_topspeed = new System.Windows.Forms.TextBox();
            this.CB_warnings_topspeed = new System.Windows.Forms.CheckBox();
            this.BTN_warnings_minus_1_lowalt = new System.Windows.Forms.Button();
            this.BTN_warnings_minus_10_lowalt = new System.Windows.Forms.Button();
            this.BTN_warnings_plus_10_lowalt = new System.Windows.Forms.Button();
            this.BTN_warnings_plus_1_lowalt = new System.Windows.Forms.Button();
            this.TB_warnings_lowalt = new System.Windows.Forms.TextBox();
            this.CB_warnings_lowalt = new System.Windows.Forms.CheckBox();
            this.BTN_warnings_minus_1_lowspeed = new System.Windows.Forms.Button();
            this.BTN_warnings_minus_10_lowspeed = new System.Windows.Forms.Button();
            this.BTN_warnings_plus_10_lowspeed = new System.Windows.Forms.Button();
            this.BTN_warnings_plus_1_lowspeed = new System.Windows.Forms.Button();
            this.TB_warnings_lowspeed = new System.Windows.Forms.TextBox();
            this.CB_warnings_lowspeed = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // TXTB_warnings_battery
            // 
            this.TXTB_warnings_battery.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.TXTB_warnings_battery.Location = new System.Drawing.Point(172, 226);
            this.TXTB_warnings_battery.Name = "TXTB_warnings_battery";
            this.TXTB_warnings_battery.Size = new System.Drawing.Size(51, 23);
            this.TXTB_warnings_battery.TabIndex = 41;
            this.TXTB_warnings_battery.Text = "100%";
            // 
            // TB_warnings_battery
            // 
            this.TB_warnings_battery.Location = new System.Drawing.Point(5, 226);
            this.TB_warnings_battery.Maximum = 100;
            this.TB_warnings_battery.Name = "TB_warnings_battery";
            this.TB_warnings_battery.Size = new System.Drawing.Size(159, 24);
            this.TB_warnings_battery.TabIndex = 40;
            this.TB_warnings_battery.TickStyle = System.Windows.Forms.TickStyle.None;
            this.TB_warnings_battery.ValueChanged += new System.EventHandler(this.TB_warnings_battery_ValueChanged);
            // 
            // CB_warnings_battery
            // 
            this.CB_warnings_battery.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.CB_warnings_battery.Location = new System.Drawing.Point(4, 208);
            this.CB_warnings_battery.Name = "CB_warnings_battery";
            this.CB_warnings_battery.Size = new System.Drawing.Size(216, 20);
            this.CB_warnings_battery.TabIndex = 39;
            this.CB_warnings_battery.Text = "Maximum speed warning (km/h)";
            this.CB_warnings_battery.CheckStateChanged += new System.EventHandler(this.CB_warnings_battery_CheckStateChanged);
            // 
            // BTN_warnings_minus_1_topalt
            // 
            this.BTN_warnings_minus_1_topalt.BackColor = System.Drawing.Color.FromArgb(150, 175, 175);
            this.BTN_warnings_minus_1_topalt.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.BTN_warnings_minus_1_topalt.Location = new System.Drawing.Point(185, 132);
            this.BTN_warnings_minus_1_topalt.Name = "BTN_warnings_minus_1_topalt";
            this.BTN_warnings_minus_1_topalt.Size = new System.Drawing.Size(38, 23);
            this.BTN_warnings_minus_1_topalt.TabIndex = 34;
            this.BTN_warnings_minus_1_topalt.Text = "-1";
            this.BTN_warnings_minus_1_topalt.Click += new System.EventHandler(this.BTN_warnings_minus_1_topalt_Click);
            // 
            // BTN_warnings_minus_10_topalt
            // 
            this.BTN_warnings_minus_10_topalt.BackColor = System.Drawing.Color.FromArgb(150, 175, 175);
            this.BTN_warnings_minus_10_topalt.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.BTN_warnings_minus_10_topalt.Location = new System.Drawing.Point(148, 132);
            this.BTN_warnings_minus_10_topalt.Name = "BTN_warnings_minus_10_topalt";
            this.BTN_warnings_minus_10_topalt.Size = new System.Drawing.Size(38, 23);
            this.BTN_warnings_minus_10_topalt.TabIndex = 33;
            this.BTN_warnings_minus_10_topalt.Text = "-10";
            this.BTN_warnings_minus_10_topalt.Click += new System.EventHandler(this.BTN_warnings_minus_10_topalt_Click);
            // 
            // BTN_warnings_plus_10_topalt
            // 
            this.BTN_warnings_plus_10_topalt.BackColor = System.Drawing.Color.FromArgb(150, 175, 175);
            this.BTN_warnings_plus_10_topalt.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.BTN_warnings_plus_10_topalt.Location = new System.Drawing.Point(42, 132);
            this.BTN_warnings_plus_10_topalt.Name = "BTN_warnings_plus_10_topalt";
            this.BTN_warnings_plus_10_topalt.Size = new System.Drawing.Size(38, 23);
            this.BTN_warnings_plus_10_topalt.TabIndex = 32;
            this.BTN_warnings_plus_10_topalt.Text = "+10";
            this.BTN_warnings_plus_10_topalt.Click += new System.EventHandler(this.BTN_warnings_plus_10_topalt_Click);
            // 
            // BTN_warnings_plus_1_topalt
            // 
            this.BTN_warnings_plus_1_topalt.BackColor = System.Drawing.Color.FromArgb(150, 175, 175);
            this.BTN_warnings_plus_1_topalt.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.BTN_warnings_plus_1_topalt.Location = new System.Drawing.Point(5, 132);
            this.BTN_warnings_plus_1_topalt.Name = "BTN_warnings_plus_1_topalt";
            this.BTN_warnings_plus_1_topalt.Size = new System.Drawing.Size(38, 23);
            this.BTN_warnings_plus_1_topalt.TabIndex = 31;
            this.BTN_warnings_plus_1_topalt.Text = "+1";
            this.BTN_warnings_plus_1_topalt.Click += new System.EventHandler(this.BTN_warnings_plus_1_topalt_Click);
            // 
            // TB_warnings_topalt
            // 
            this.TB_warnings_topalt.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.TB_warnings_topalt.Location = new System.Drawing.Point(79, 132);
            this.TB_warnings_topalt.Name = "TB_warnings_topalt";
            this.TB_warnings_topalt.Size = new System.Drawing.Size(70, 23);
            this.TB_warnings_topalt.TabIndex = 30;
            this.TB_warnings_topalt.Text = "999";
            // 
            // CB_warnings_topalt
            // 
            this.CB_warnings_topalt.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.CB_warnings_topalt.Location = new System.Drawing.Point(4, 111);
            this.CB_warnings_topalt.Name = "CB_warnings_topalt";
            this.CB_warnings_topalt.Size = new System.Drawing.Size(219, 20);
            this.CB_warnings_topalt.TabIndex = 29;
            this.CB_warnings_topalt.Text = "Maximum speed warning (km/h)";
            this.CB_warnings_topalt.CheckStateChanged += new System.EventHandler(this.CB_warnings_topalt_CheckStateChanged);
            // 
            // BTN_warnings_minus_1_topspeed
            // 
            this.BTN_warnings_minus_1_topspeed.BackColor = System.Drawing.Color.FromArgb(150, 175, 175);
            this.BTN_warnings_minus_1_topspeed.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.BTN_warnings_minus_1_topspeed.Location = new System.Drawing.Point(185, 26);
            this.BTN_warnings_minus_1_topspeed.Name = "BTN_warnings_minus_1_topspeed";
            this.BTN_warnings_minus_1_topspeed.Size = new System.Drawing.Size(38, 23);
            this.BTN_warnings_minus_1_topspeed.TabIndex = 28;
            this.BTN_warnings_minus_1_topspeed.Text = "-1";
            this.BTN_warnings_minus_1_topspeed.Click += new System.EventHandler(this.BTN_warnings_minus_1_topspeed_Click);
            // 
            // BTN_warnings_minus_10_topspeed
            // 
            this.BTN_warnings_minus_10_topspeed.BackColor = System.Drawing.Color.FromArgb(150, 175, 175);
            this.BTN_warnings_minus_10_topspeed.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.BTN_warnings_minus_10_topspeed.Location = new System.Drawing.Point(148, 26);
            this.BTN_warnings_minus_10_topspeed.Name = "BTN_warnings_minus_10_topspeed";
            this.BTN_warnings_minus_10_topspeed.Size = new System.Drawing.Size(38, 23);
            this.BTN_warnings_minus_10_topspeed.TabIndex = 27;
            this.BTN_warnings_minus_10_topspeed.Text = "-10";
            this.BTN_warnings_minus_10_topspeed.Click += new System.EventHandler(this.BTN_warnings_minus_10_topspeed_Click);
            // 
            // BTN_warnings_plus_10_topspeed
            // 
            this.BTN_warnings_plus_10_topspeed.BackColor = System.Drawing.Color.FromArgb(150, 175, 175);
            this.BTN_warnings_plus_10_topspeed.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.BTN_warnings_plus_10_topspeed.Location = new System.Drawing.Point(42, 26);
            this.BTN_warnings_plus_10_topspeed.Name = "BTN_warnings_plus_10_topspeed";
            this.BTN_warnings_plus_10_topspeed.Size = new System.Drawing.Size(38, 23);
            this.BTN_warnings_plus_10_topspeed.TabIndex = 26;
            this.BTN_warnings_plus_10_topspeed.Text = "+10";
            this.BTN_warnings_plus_10_topspeed.Click += new System.EventHandler(this.BTN_warnings_plus_10_topspeed_Click);
            // 
            // BTN_warnings_plus_1_topspeed
            // 
            this.BTN_warnings_plus_1_topspeed.BackColor = System.Drawing.Color.FromArgb(150, 175, 175);
            this.BTN_warnings_plus_1_topspeed.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.BTN_warnings_plus_1_topspeed.Location = new System.Drawing.Point(5, 26);
            this.BTN_warnings_plus_1_topspeed.Name = "BTN_warnings_plus_1_topspeed";
            this.BTN_warnings_plus_1_topspeed.Size = new System.Drawing.Size(38, 23);
            this.BTN_warnings_plus_1_topspeed.TabIndex = 25;
            this.BTN_warnings_plus_1_topspeed.Text = "+1";
            this.BTN_warnings_plus_1_topspeed.Click += new System.EventHandler(this.BTN_warnings_plus_1_topspeed_Click);
            // 
            // TB_warnings_topspeed
            // 
            this.TB_warnings_topspeed.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.TB_warnings_topspeed.Location = new System.Drawing.Point(79, 26);
            this.TB_warnings_topspeed.Name = "TB_warnings_topspeed";
            this.TB_warnings_topspeed.Size = new System.Drawing.Size(70, 23);
            this.TB_warnings_topspeed.TabIndex = 24;
            this.TB_warnings_topspeed.Text = "999";
            // 
            // CB_warnings_topspeed
            // 
            this.CB_warnings_topspeed.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.CB_warnings_topspeed.Location = new System.Drawing.Point(5, 5);
            this.CB_warnings_topspeed.Name = "CB_warnings_topspeed";
            this.CB_warnings_topspeed.Size = new System.Drawing.Size(218, 20);
            this.CB_warnings_topspeed.TabIndex = 23;
            this.CB_warnings_topspeed.Text = "Maximum speed warning (km/h)";
            this.CB_warnings_topspeed.CheckStateChanged += new System.EventHandler(this.CB_warnings_topspeed_CheckStateChanged);
            // 
            // BTN_warnings_minus_1_lowalt
            // 
            this.BTN_warnings_minus_1_lowalt.BackColor = System.Drawing.Color.FromArgb(150, 175, 175);
            this.BTN_warnings_minus_1_lowalt.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.BTN_warnings_minus_1_lowalt.Location = new System.Drawing.Point(185, 179);
            this.BTN_warnings_minus_1_lowalt.Name = "BTN_warnings_minus_1_lowalt";
            this.BTN_warnings_minus_1_lowalt.Size = new System.Drawing.Size(38, 23);
            this.BTN_warnings_minus_1_lowalt.TabIndex = 47;
            this.BTN_warnings_minus_1_lowalt.Text = "-1";
            this.BTN_warnings_minus_1_lowalt.Click += new System.EventHandler(this.BTN_warnings_minus_1_lowalt_Click);
            // 
            // BTN_warnings_minus_10_lowalt
            // 
            this.BTN_warnings_minus_10_lowalt.BackColor = System.Drawing.Color.FromArgb(150, 175, 175);
            this.BTN_warnings_minus_10_lowalt.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.BTN_warnings_minus_10_lowalt.Location = new System.Drawing.Point(148, 179);
            this.BTN_warnings_minus_10_lowalt.Name = "BTN_warnings_minus_10_lowalt";
            this.BTN_warnings_minus_10_lowalt.Size = new System.Drawing.Size(38, 23);
            this.BTN_warnings_minus_10_lowalt.TabIndex = 46;
            this.BTN_warnings_minus_10_lowalt.Text = "-10";
            this.BTN_warnings_minus_10_lowalt.Click += new System.EventHandler(this.BTN_warnings_minus_10_lowalt_Click);
            // 
            // BTN_warnings_plus_10_lowalt
            // 
            this.BTN_warnings_plus_10_lowalt.BackColor = System.Drawing.Color.FromArgb(150, 175, 175);
            this.BTN_warnings_plus_10_lowalt.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.BTN_warnings_plus_10_lowalt.Location = new System.Drawing.Point(42, 179);
            this.BTN_warnings_plus_10_lowalt.Name = "BTN_warnings_plus_10_lowalt";
            this.BTN_warnings_plus_10_lowalt.Size = new System.Drawing.Size(38, 23);
            this.BTN_warnings_plus_10_lowalt.TabIndex = 45;
            this.BTN_warnings_plus_10_lowalt.Text = "+10";
            this.BTN_warnings_plus_10_lowalt.Click += new System.EventHandler(this.BTN_warnings_plus_10_lowalt_Click);
            // 
            // BTN_warnings_plus_1_lowalt
            // 
            this.BTN_warnings_plus_1_lowalt.BackColor = System.Drawing.Color.FromArgb(150, 175, 175);
            this.BTN_warnings_plus_1_lowalt.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.BTN_warnings_plus_1_lowalt.Location = new System.Drawing.Point(5, 179);
            this.BTN_warnings_plus_1_lowalt.Name = "BTN_warnings_plus_1_lowalt";
            this.BTN_warnings_plus_1_lowalt.Size = new System.Drawing.Size(38, 23);
            this.BTN_warnings_plus_1_lowalt.TabIndex = 44;
            this.BTN_warnings_plus_1_lowalt.Text = "+1";
            this.BTN_warnings_plus_1_lowalt.Click += new System.EventHandler(this.BTN_warnings_plus_1_lowalt_Click);
            // 
            // TB_warnings_lowalt
            // 
            this.TB_warnings_lowalt.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.TB_warnings_lowalt.Location = new System.Drawing.Point(79, 179);
            this.TB_warnings_lowalt.Name = "TB_warnings_lowalt";
            this.TB_warnings_lowalt.Size = new System.Drawing.Size(70, 23);
            this.TB_warnings_lowalt.TabIndex = 43;
            this.TB_warnings_lowalt.Text = "999";
            // 
            // CB_warnings_lowalt
            // 
            this.CB_warnings_lowalt.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.CB_warnings_lowalt.Location = new System.Drawing.Point(5, 158);
            this.CB_warnings_lowalt.Name = "CB_warnings_lowalt";
            this.CB_warnings_lowalt.Size = new System.Drawing.Size(218, 20);
            this.CB_warnings_lowalt.TabIndex = 42;
            this.CB_warnings_lowalt.Text = "Maximum speed warning (km/h)";
            this.CB_warnings_lowalt.CheckStateChanged += new System.EventHandler(this.CB_warnings_lowalt_CheckStateChanged);
            // 
            // BTN_warnings_minus_1_lowspeed
            // 
            this.BTN_warnings_minus_1_lowspeed.BackColor = System.Drawing.Color.FromArgb(150, 175, 175);
            this.BTN_warnings_minus_1_lowspeed.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.BTN_warnings_minus_1_lowspeed.Location = new System.Drawing.Point(185, 78);
            this.BTN_warnings_minus_1_lowspeed.Name = "BTN_warnings_minus_1_lowspeed";
            this.BTN_warnings_minus_1_lowspeed.Size = new System.Drawing.Size(38, 23);
            this.BTN_warnings_minus_1_lowspeed.TabIndex = 53;
            this.BTN_warnings_minus_1_lowspeed.Text = "-1";
            this.BTN_warnings_minus_1_lowspeed.Click += new System.EventHandler(this.BTN_warnings_minus_1_lowspeed_Click);
            // 
            // BTN_warnings_minus_10_lowspeed
            // 
            this.BTN_warnings_minus_10_lowspeed.BackColor = System.Drawing.Color.FromArgb(150, 175, 175);
            this.BTN_warnings_minus_10_lowspeed.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.BTN_warnings_minus_10_lowspeed.Location = new System.Drawing.Point(148, 78);
            this.BTN_warnings_minus_10_lowspeed.Name = "BTN_warnings_minus_10_lowspeed";
            this.BTN_warnings_minus_10_lowspeed.Size = new System.Drawing.Size(38, 23);
            this.BTN_warnings_minus_10_lowspeed.TabIndex = 52;
            this.BTN_warnings_minus_10_lowspeed.Text = "-10";
            this.BTN_warnings_minus_10_lowspeed.Click += new System.EventHandler(this.BTN_warnings_minus_10_lowspeed_Click);
            // 
            // BTN_warnings_plus_10_lowspeed
            // 
            this.BTN_warnings_plus_10_lowspeed.BackColor = System.Drawing.Color.FromArgb(150, 175, 175);
            this.BTN_warnings_plus_10_lowspeed.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.BTN_warnings_plus_10_lowspeed.Location = new System.Drawing.Point(42, 78);
            this.BTN_warnings_plus_10_lowspeed.Name = "BTN_warnings_plus_10_lowspeed";
            this.BTN_warnings_plus_10_lowspeed.Size = new System.Drawing.Size(38, 23);
            this.BTN_warnings_plus_10_lowspeed.TabIndex = 51;
            this.BTN_warnings_plus_10_lowspeed.Text = "+10";
            this.BTN_warnings_plus_10_lowspeed.Click += new System.EventHandler(this.BTN_warnings_plus_10_lowspeed_Click);
            // 
            // BTN_warnings_plus_1_lowspeed
            // 
            this.BTN_warnings_plus_1_lowspeed.BackColor = System.Drawing.Color.FromArgb(150, 175, 175);
            this.BTN_warnings_plus_1_lowspeed.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.BTN_warnings_plus_1_lowspeed.Location = new System.Drawing.Point(5, 78);
            this.BTN_warnings_plus_1_lowspeed.Name = "BTN_warnings_plus_1_lowspeed";
            this.BTN_warnings_plus_1_lowspeed.Size = new System.Drawing.Size(38, 23);
            this.BTN_warnings_plus_1_lowspeed.TabIndex = 50;
            this.BTN_warnings_plus_1_lowspeed.Text = "+1";
            this.BTN_warnings_plus_1_lowspeed.Click += new System.EventHandler(this.BTN_warnings_plus_1_lowspeed_Click);
            // 
            // TB_warnings_lowspeed
            // 
            this.TB_warnings_lowspeed.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.TB_warnings_lowspeed.Location = new System.Drawing.Point(79, 78);
            this.TB_warnings_lowspeed.Name = "TB_warnings_lowspeed";
            this.TB_warnings_lowspeed.Size = new System.Drawing.Size(70, 23);
            this.TB_warnings_lowspeed.TabIndex = 49;
            this.TB_warnings_lowspeed.Text = "999";
            // 
            // CB_warnings_lowspeed
            // 
            this.CB_warnings_lowspeed.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.CB_warnings_lowspeed.Location = new System.Drawing.Point(5, 57);
            this.CB_warnings_lowspeed.Name = "CB_warnings_lowspeed";
            this.CB_warnings_lowspeed.Size = new System.Drawing.Size(218, 20);
            this.CB_warnings_lowspeed.TabIndex = 48;
            this.CB_warnings_lowspeed.Text = "Maximum speed warning (km/h)";
            this.CB_warnings_lowspeed.CheckStateChanged += new System.EventHandler(this.CB_warnings_lowspeed_CheckStateChanged);
            // 
            // Warnings_TAB
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(175, 200, 200);
            this.Controls.Add(this.BTN_warnings_minus_1_lowspeed);
            this.Controls.Add(this.BTN_warnings_minus_10_lowspeed);
            this.Controls.Add(this.BTN_warnings_plus_10_lowspeed);
            this.Controls.Add(this.BTN_warnings_plus_1_lowspeed);
            this.Controls.Add(this.TB_warnings_lowspeed);
            this.Controls.Add(this.CB_warnings_lowspeed);
            this.Controls.Add(this.BTN_warnings_minus_1_lowalt);
            this.Controls.Add(this.BTN_warnings_minus_10_lowalt);
            this.Controls.Add(this.BTN_warnings_plus_10_lowalt);
            this.Controls.Add(this.BTN_warnings_plus_1_lowalt);
            this.Controls.Add(this.TB_warnings_lowalt);
            this.Controls.Add(this.CB_warnings_lowalt);
            this.Controls.Add(this.TXTB_warnings_battery);
            this.Controls.Add(this.TB_warnings_battery);
            this.Controls.Add(this.CB_warnings_battery);
            this.Controls.Add(this.BTN_warnings_minus_1_topalt);
            this.Controls.Add(this.BTN_warnings_minus_10_topalt);
            this.Controls.Add(this.BTN_warnings_plus_10_topalt);
            this.Controls.Add(this.BTN_warnings_plus_1_topalt);
            this.Controls.Add(this.TB_warnings_topalt);
            this.Controls.Add(this.CB_warnings_topalt);
            this.Controls.Add(this.BTN_warnings_minus_1_topspeed);
            this.Controls.Add(this.BTN_warnings_minus_10_topspeed);
            this.Controls.Add(this.BTN_warnings_plus_10_topspeed);
            this.Controls.Add(this.BTN_warnings_plus_1_topspeed);
            this.Controls.Add(this.TB_warnings_topspeed);
            this.Controls.Add(this.CB_warnings_topspeed);
            this.Name = "Warnings_TAB";
            this.Size = new System.Drawing.Size(240, 255);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TextBox TXTB_warnings_battery;
        private System.Windows.Forms.TrackBar TB_warnings_battery;
        private System.Windows.Forms.CheckBox CB_warnings_battery;
        private System.Windows.Forms.Button BTN_warnings_minus_1_topalt;
        private System.Windows.Forms.Button BTN_warnings_minus_10_topalt;
        private System.Windows.Forms.Button BTN_warnings_plus_10_topalt;
        private System.Windows.Forms.Button BTN_warnings_plus_1_topalt;
        private System.Windows.Forms.TextBox TB_warnings_topalt;
        private System.Windows.Forms.CheckBox CB_warnings_topalt;
        private System.Windows.Forms.Button BTN_warnings_minus_1_topspeed;
        private System.Windows.Forms.Button BTN_warnings_minus_10_topspeed;
        private System.Windows.Forms.Button BTN_warnings_plus_10_topspeed;
        private System.Windows.Forms.Button BTN_warnings_plus_1_topspeed;
        private System.Windows.Forms.TextBox TB_warnings_topspeed;
        private System.Windows.Forms.CheckBox CB_warnings_topspeed;
        private System.Windows.Forms.Button BTN_warnings_minus_1_lowalt;
        private System.Windows.Forms.Button BTN_warnings_minus_10_lowalt;
        private System.Windows.Forms.Button BTN_warnings_plus_10_lowalt;
        private System.Windows.Forms.Button BTN_warnings_plus_1_lowalt;
        private System.Windows.Forms.TextBox TB_warnings_lowalt;
        private System.Windows.Forms.CheckBox CB_warnings_lowalt;
        private System.Windows.Forms.Button BTN_warnings_minus_1_lowspeed;
        private System.Windows.Forms.Button BTN_warnings_minus_10_lowspeed;
        private System.Windows.Forms.Button BTN_warnings_plus_10_lowspeed;
        private System.Windows.Forms.Button BTN_warnings_plus_1_lowspeed;
        private System.Windows.Forms.TextBox TB_warnings_lowspeed;
        private System.Windows.Forms.CheckBox CB_warnings_lowspeed;
    }
}
