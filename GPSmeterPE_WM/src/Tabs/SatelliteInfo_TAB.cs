/*
 * Shows satellite status in two satellite views, the second switched to circle mode, with a check
 * box that toggles the circle view's Northed setting and one Paused switch for both views. A
 * changing flag stops the check box and the Northed setting from feeding back into each other.
 */
namespace GPSmeterPE_WM.Tabs
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using GPSmeter_core;

    public class SatelliteInfo_TAB : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private GPSmeter_core.Controls.Satellites satellitesBar1;
        private GPSmeter_core.Controls.Satellites satellitesBar2;
        private Label LBL_green;
        private Label LBL_gray;
        private Panel PNL_green;
        private Panel panel1;
        /// <summary>
        /// True while code itself sets the check box, so the resulting CheckStateChanged event does
        /// not toggle Northed a second time.
        /// </summary>
        private bool changing=false;
        private CheckBox checkBox1;

        #region Constructor
        public SatelliteInfo_TAB()
        {
            // Set before InitializeComponent so copying Northed into the check box below is not
            // treated as a user toggle.
            this.changing = true;
            this.InitializeComponent();
            this.satellitesBar2.Mode = GPSmeter_core.Controls.Satellites.Modes.Circle;
            this.checkBox1.Checked = this.satellitesBar2.Northed;
            this.changing = false;
        }
        #endregion

        #region Public properties

        public bool Paused
        {
            // Reads only the first view; it matches the second as long as Paused is changed only
            // through this setter.
            get { return this.satellitesBar1.Paused; }
            set
            {
                this.satellitesBar1.Paused = value;
                this.satellitesBar2.Paused = value;
            }
        }

        #endregion


        #region Private methods

        private void checkBox1_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.changing)
            {
                this.changing = true;
                // Northed is flipped rather than copied from the check box, then the check box is
                // set to the actual result; that assignment raises the event again, which the flag
                // makes a no-op.
                this.satellitesBar2.Northed = !this.satellitesBar2.Northed;
                this.checkBox1.Checked = this.satellitesBar2.Northed;
                this.changing = false;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.</summary>
        private void InitializeComponent()
        {
            LBL_green = new Label();
            LBL_gray = new Label();
            this.PNL_green = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.satellitesBar1 = new GPSmeter_core.Controls.Satellites();
            this.satellitesBar2 = new GPSmeter_core.Controls.Satellites();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // LBL_green
            // 
            LBL_green.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            LBL_green.Location = new System.Drawing.Point(164, 26);
            LBL_green.Name = "LBL_green";
            LBL_green.Size = new System.Drawing.Size(60, 20);
            LBL_green.Text = "fixed";
            LBL_green.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // LBL_gray
            // 
            LBL_gray.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            LBL_gray.Location = new System.Drawing.Point(164, 70);
            LBL_gray.Name = "LBL_gray";
            LBL_gray.Size = new System.Drawing.Size(60, 51);
            LBL_gray.Text = "tracked but unfixed";
            LBL_gray.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // PNL_green
            // 
            this.PNL_green.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PNL_green.BackColor = System.Drawing.Color.Green;
            this.PNL_green.Location = new System.Drawing.Point(204, 3);
            this.PNL_green.Name = "PNL_green";
            this.PNL_green.Size = new System.Drawing.Size(20, 20);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            this.panel1.Location = new System.Drawing.Point(204, 47);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(20, 20);
            // 
            // satellitesBar1
            // 
            this.satellitesBar1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right));
            this.satellitesBar1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(175)), ((System.Byte)(200)), ((System.Byte)(200)));
            this.satellitesBar1.Border = false;
            this.satellitesBar1.BorderColor = System.Drawing.Color.Black;
            this.satellitesBar1.Location = new System.Drawing.Point(3, 161);
            this.satellitesBar1.Name = "satellitesBar1";
            this.satellitesBar1.Size = new System.Drawing.Size(221, 93);
            this.satellitesBar1.TabIndex = 0;
            this.satellitesBar1.Text = "satellitesBar1";
            // 
            // satellitesBar2
            // 
            this.satellitesBar2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(175)), ((System.Byte)(200)), ((System.Byte)(200)));
            this.satellitesBar2.Border = false;
            this.satellitesBar2.BorderColor = System.Drawing.Color.Black;
            this.satellitesBar2.Location = new System.Drawing.Point(3, 3);
            this.satellitesBar2.Name = "satellitesBar2";
            this.satellitesBar2.Size = new System.Drawing.Size(137, 137);
            this.satellitesBar2.TabIndex = 1;
            this.satellitesBar2.Text = "satellitesBar2";
            // 
            // checkBox1
            // 
            this.checkBox1.Location = new System.Drawing.Point(3, 140);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(133, 20);
            this.checkBox1.TabIndex = 5;
            this.checkBox1.Text = "northed";
            this.checkBox1.CheckStateChanged += new System.EventHandler(this.checkBox1_CheckStateChanged);
            // 
            // SatelliteInfo_TAB
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(175)), ((System.Byte)(200)), ((System.Byte)(200)));
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.satellitesBar1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.PNL_green);
            this.Controls.Add(LBL_gray);
            this.Controls.Add(LBL_green);
            this.Controls.Add(this.satellitesBar2);
            this.Name = "SatelliteInfo_TAB";
            this.Size = new System.Drawing.Size(227, 255);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion


    }
}
