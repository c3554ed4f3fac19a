/*
 * Shows a live one-time measurement read from MeasurementsManager.OneTimeMeasurement, with buttons
 * to start or stop, pause or resume, and reset it. Reset zeroes the cached values and writes
 * placeholder text into every label, and myTimer_Tick later copies the measurement's totals into
 * the fields and labels. Two separate flags exist: the public Paused turns the refresh timer on or
 * off, while the private Pause tracks the user's pause and decides which buttons are enabled. The
 * button handlers call MeasurementsManager's StartOTM, StopOTM, PauseOTM, ResumeOTM and ResetOTM,
 * and the control's own UI state is kept in step with each call.
 */
using System;
using System.Windows.Forms;
using GPSmeter_core;

namespace GPSmeterPE_WM.Tabs
{
    public class QuickMeasurement : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer myTimer;
        /// <summary>
        /// Backing field of Paused, which controls only the refresh timer; it is separate from the
        /// pause field below.
        /// </summary>
        private bool paused = false;
        /// <summary>
        /// Cached totals in meters (topspeed in meters per second), overwritten on every tick while
        /// a measurement exists and zeroed by Reset.
        /// </summary>
        private double track = 0;
        private double beeline = 0;
        private double diffh = 0;
        private double maxalt = 0;
        private double minalt = 0;
        private double topspeed = 0;
        /// <summary>
        /// Backing field of the private Pause property, set by the pause button; Reset clears it
        /// directly without the button updates that the property setter performs.
        /// </summary>
        private bool pause = false;

        private System.Windows.Forms.Label LBL_track_text;
        private System.Windows.Forms.Label LBL_strecke;
        private System.Windows.Forms.Label LBL_beeline;
        private System.Windows.Forms.Label LBL_beeline_text;
        private System.Windows.Forms.Label LBL_diffh;
        private System.Windows.Forms.Label LBL_diffh_text;
        private System.Windows.Forms.Label LBL_maxalt;
        private System.Windows.Forms.Label LBL_curpos;
        private System.Windows.Forms.Label LBL_curpos_text;
        private System.Windows.Forms.Label LBL_startpos;
        private System.Windows.Forms.Label LBL_startpos_text;
        private OpenNETCF.Windows.Forms.Button2 BTN_action;
        private OpenNETCF.Windows.Forms.Button2 BTN_pause;
        private System.Windows.Forms.Panel PNL_status;
        private System.Windows.Forms.Panel PNL_sepa;
        private System.Windows.Forms.Label LBL_status;
        private OpenNETCF.Windows.Forms.Button2 BTN_reset;
        private System.Windows.Forms.Label LBL_curpos_alt;
        private System.Windows.Forms.Label LBL_startpos_alt;
        private System.Windows.Forms.Label LBL_minalt;
        private System.Windows.Forms.Label LBL_topspeed;
        private System.Windows.Forms.Label LBL_messzeit;
        private System.Windows.Forms.Label LBL_messpunkte;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuickMeasurement));
            this.myTimer = new System.Windows.Forms.Timer();
            this.LBL_track_text = new System.Windows.Forms.Label();
            this.LBL_strecke = new System.Windows.Forms.Label();
            this.LBL_beeline = new System.Windows.Forms.Label();
            this.LBL_beeline_text = new System.Windows.Forms.Label();
            this.LBL_diffh = new System.Windows.Forms.Label();
            this.LBL_diffh_text = new System.Windows.Forms.Label();
            this.LBL_maxalt = new System.Windows.Forms.Label();
            this.LBL_curpos = new System.Windows.Forms.Label();
            this.LBL_curpos_text = new System.Windows.Forms.Label();
            this.LBL_startpos = new System.Windows.Forms.Label();
            this.LBL_startpos_text = new System.Windows.Forms.Label();
            this.BTN_action = new OpenNETCF.Windows.Forms.Button2();
            this.BTN_pause = new OpenNETCF.Windows.Forms.Button2();
            this.PNL_status = new System.Windows.Forms.Panel();
            this.PNL_sepa = new System.Windows.Forms.Panel();
            this.LBL_status = new System.Windows.Forms.Label();
            this.BTN_reset = new OpenNETCF.Windows.Forms.Button2();
            this.LBL_curpos_alt = new System.Windows.Forms.Label();
            this.LBL_startpos_alt = new System.Windows.Forms.Label();
            this.LBL_minalt = new System.Windows.Forms.Label();
            this.LBL_topspeed = new System.Windows.Forms.Label();
            this.LBL_messzeit = new System.Windows.Forms.Label();
            this.LBL_messpunkte = new System.Windows.Forms.Label();
            this.PNL_status.SuspendLayout();
            this.SuspendLayout();
            // 
            // myTimer
            // 
            this.myTimer.Tick += new System.EventHandler(this.myTimer_Tick);
            // 
            // LBL_track_text
            // 
            this.LBL_track_text.Location = new System.Drawing.Point(5, 66);
            this.LBL_track_text.Name = "LBL_track_text";
            this.LBL_track_text.Size = new System.Drawing.Size(115, 20);
            this.LBL_track_text.Text = "Strecke [km]";
            // 
            // LBL_strecke
            // 
            this.LBL_strecke.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
            this.LBL_strecke.Location = new System.Drawing.Point(5, 82);
            this.LBL_strecke.Name = "LBL_strecke";
            this.LBL_strecke.Size = new System.Drawing.Size(115, 35);
            this.LBL_strecke.Text = "999,99";
            // 
            // LBL_beeline
            // 
            this.LBL_beeline.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LBL_beeline.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
            this.LBL_beeline.Location = new System.Drawing.Point(121, 82);
            this.LBL_beeline.Name = "LBL_beeline";
            this.LBL_beeline.Size = new System.Drawing.Size(115, 35);
            this.LBL_beeline.Text = "999,99";
            this.LBL_beeline.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // LBL_beeline_text
            // 
            this.LBL_beeline_text.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LBL_beeline_text.Location = new System.Drawing.Point(120, 66);
            this.LBL_beeline_text.Name = "LBL_beeline_text";
            this.LBL_beeline_text.Size = new System.Drawing.Size(116, 20);
            this.LBL_beeline_text.Text = "Luftlinie [m]";
            this.LBL_beeline_text.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // LBL_diffh
            // 
            this.LBL_diffh.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
            this.LBL_diffh.Location = new System.Drawing.Point(5, 134);
            this.LBL_diffh.Name = "LBL_diffh";
            this.LBL_diffh.Size = new System.Drawing.Size(115, 35);
            this.LBL_diffh.Text = "999,99";
            // 
            // LBL_diffh_text
            // 
            this.LBL_diffh_text.Location = new System.Drawing.Point(5, 121);
            this.LBL_diffh_text.Name = "LBL_diffh_text";
            this.LBL_diffh_text.Size = new System.Drawing.Size(115, 20);
            this.LBL_diffh_text.Text = "diff. Höhe [km]";
            // 
            // LBL_maxalt
            // 
            this.LBL_maxalt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LBL_maxalt.Location = new System.Drawing.Point(121, 116);
            this.LBL_maxalt.Name = "LBL_maxalt";
            this.LBL_maxalt.Size = new System.Drawing.Size(115, 20);
            this.LBL_maxalt.Text = "Höhenmeter [km]";
            this.LBL_maxalt.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // LBL_curpos
            // 
            this.LBL_curpos.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LBL_curpos.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.LBL_curpos.Location = new System.Drawing.Point(121, 199);
            this.LBL_curpos.Name = "LBL_curpos";
            this.LBL_curpos.Size = new System.Drawing.Size(115, 35);
            this.LBL_curpos.Text = "999,99";
            this.LBL_curpos.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // LBL_curpos_text
            // 
            this.LBL_curpos_text.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LBL_curpos_text.Location = new System.Drawing.Point(103, 179);
            this.LBL_curpos_text.Name = "LBL_curpos_text";
            this.LBL_curpos_text.Size = new System.Drawing.Size(133, 20);
            this.LBL_curpos_text.Text = "Höhenmeter [km]";
            this.LBL_curpos_text.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // LBL_startpos
            // 
            this.LBL_startpos.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.LBL_startpos.Location = new System.Drawing.Point(5, 199);
            this.LBL_startpos.Name = "LBL_startpos";
            this.LBL_startpos.Size = new System.Drawing.Size(115, 35);
            this.LBL_startpos.Text = "999,99";
            // 
            // LBL_startpos_text
            // 
            this.LBL_startpos_text.Location = new System.Drawing.Point(5, 179);
            this.LBL_startpos_text.Name = "LBL_startpos_text";
            this.LBL_startpos_text.Size = new System.Drawing.Size(115, 20);
            this.LBL_startpos_text.Text = "diff. Höhe [km]";
            // 
            // BTN_action
            // 
            this.BTN_action.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_action.BackgroundImage")));
            this.BTN_action.ImageIndex = -1;
            this.BTN_action.ImageList = null;
            this.BTN_action.Location = new System.Drawing.Point(3, 19);
            this.BTN_action.Name = "BTN_action";
            this.BTN_action.Size = new System.Drawing.Size(32, 32);
            this.BTN_action.TabIndex = 32;
            this.BTN_action.Click += new System.EventHandler(this.BTN_action_Click);
            // 
            // BTN_pause
            // 
            this.BTN_pause.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_pause.BackgroundImage")));
            this.BTN_pause.DisabledBackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_pause.DisabledBackgroundImage")));
            this.BTN_pause.ImageIndex = -1;
            this.BTN_pause.ImageList = null;
            this.BTN_pause.Location = new System.Drawing.Point(37, 19);
            this.BTN_pause.Name = "BTN_pause";
            this.BTN_pause.Size = new System.Drawing.Size(32, 32);
            this.BTN_pause.TabIndex = 33;
            this.BTN_pause.Click += new System.EventHandler(this.BTN_pause_Click);
            // 
            // PNL_status
            // 
            this.PNL_status.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(175)))), ((int)(((byte)(175)))));
            this.PNL_status.Controls.Add(this.PNL_sepa);
            this.PNL_status.Controls.Add(this.LBL_status);
            this.PNL_status.Dock = System.Windows.Forms.DockStyle.Top;
            this.PNL_status.Location = new System.Drawing.Point(0, 0);
            this.PNL_status.Name = "PNL_status";
            this.PNL_status.Size = new System.Drawing.Size(240, 16);
            // 
            // PNL_sepa
            // 
            this.PNL_sepa.BackColor = System.Drawing.Color.Black;
            this.PNL_sepa.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PNL_sepa.Location = new System.Drawing.Point(0, 15);
            this.PNL_sepa.Name = "PNL_sepa";
            this.PNL_sepa.Size = new System.Drawing.Size(240, 1);
            // 
            // LBL_status
            // 
            this.LBL_status.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LBL_status.Location = new System.Drawing.Point(0, 0);
            this.LBL_status.Name = "LBL_status";
            this.LBL_status.Size = new System.Drawing.Size(240, 16);
            this.LBL_status.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // BTN_reset
            // 
            this.BTN_reset.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_reset.BackgroundImage")));
            this.BTN_reset.DisabledBackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_reset.DisabledBackgroundImage")));
            this.BTN_reset.ImageIndex = -1;
            this.BTN_reset.ImageList = null;
            this.BTN_reset.Location = new System.Drawing.Point(71, 19);
            this.BTN_reset.Name = "BTN_reset";
            this.BTN_reset.Size = new System.Drawing.Size(32, 32);
            this.BTN_reset.TabIndex = 48;
            this.BTN_reset.Click += new System.EventHandler(this.BTN_reset_Click);
            // 
            // LBL_curpos_alt
            // 
            this.LBL_curpos_alt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LBL_curpos_alt.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.LBL_curpos_alt.Location = new System.Drawing.Point(121, 234);
            this.LBL_curpos_alt.Name = "LBL_curpos_alt";
            this.LBL_curpos_alt.Size = new System.Drawing.Size(115, 18);
            this.LBL_curpos_alt.Text = "999,99";
            this.LBL_curpos_alt.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // LBL_startpos_alt
            // 
            this.LBL_startpos_alt.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.LBL_startpos_alt.Location = new System.Drawing.Point(5, 234);
            this.LBL_startpos_alt.Name = "LBL_startpos_alt";
            this.LBL_startpos_alt.Size = new System.Drawing.Size(115, 18);
            this.LBL_startpos_alt.Text = "999,99";
            // 
            // LBL_minalt
            // 
            this.LBL_minalt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LBL_minalt.Location = new System.Drawing.Point(121, 136);
            this.LBL_minalt.Name = "LBL_minalt";
            this.LBL_minalt.Size = new System.Drawing.Size(115, 20);
            this.LBL_minalt.Text = "Höhenmeter [km]";
            this.LBL_minalt.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // LBL_topspeed
            // 
            this.LBL_topspeed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LBL_topspeed.Location = new System.Drawing.Point(121, 156);
            this.LBL_topspeed.Name = "LBL_topspeed";
            this.LBL_topspeed.Size = new System.Drawing.Size(115, 20);
            this.LBL_topspeed.Text = "Höhenmeter [km]";
            this.LBL_topspeed.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // LBL_messzeit
            // 
            this.LBL_messzeit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LBL_messzeit.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.LBL_messzeit.Location = new System.Drawing.Point(101, 16);
            this.LBL_messzeit.Name = "LBL_messzeit";
            this.LBL_messzeit.Size = new System.Drawing.Size(135, 24);
            this.LBL_messzeit.Text = "00:12:11.3s";
            this.LBL_messzeit.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // LBL_messpunkte
            // 
            this.LBL_messpunkte.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LBL_messpunkte.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.LBL_messpunkte.Location = new System.Drawing.Point(103, 37);
            this.LBL_messpunkte.Name = "LBL_messpunkte";
            this.LBL_messpunkte.Size = new System.Drawing.Size(133, 14);
            this.LBL_messpunkte.Text = "1231212312 Messpunkte";
            this.LBL_messpunkte.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // QuickMeasurement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(175)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.Controls.Add(this.LBL_curpos_text);
            this.Controls.Add(this.LBL_messpunkte);
            this.Controls.Add(this.LBL_diffh);
            this.Controls.Add(this.LBL_diffh_text);
            this.Controls.Add(this.LBL_topspeed);
            this.Controls.Add(this.LBL_minalt);
            this.Controls.Add(this.LBL_curpos_alt);
            this.Controls.Add(this.LBL_startpos_alt);
            this.Controls.Add(this.BTN_reset);
            this.Controls.Add(this.PNL_status);
            this.Controls.Add(this.BTN_action);
            this.Controls.Add(this.BTN_pause);
            this.Controls.Add(this.LBL_curpos);
            this.Controls.Add(this.LBL_startpos);
            this.Controls.Add(this.LBL_startpos_text);
            this.Controls.Add(this.LBL_maxalt);
            this.Controls.Add(this.LBL_messzeit);
            this.Controls.Add(this.LBL_beeline);
            this.Controls.Add(this.LBL_beeline_text);
            this.Controls.Add(this.LBL_strecke);
            this.Controls.Add(this.LBL_track_text);
            this.Name = "QuickMeasurement";
            this.Size = new System.Drawing.Size(240, 401);
            this.PNL_status.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Reset runs before Pause is set, so every label already holds zero values when the
        /// buttons are first enabled.
        /// </summary>
        public QuickMeasurement()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            Reset();
            // The Pause setter enables the start/stop and reset buttons and shows the pause image;
            // the pause button itself is then disabled below, because nothing is running yet.
            Pause = false;
            this.BTN_action.BackgroundImage = Buttons.start;
            this.BTN_action.DisabledBackgroundImage = Buttons.startD;
            this.BTN_pause.BackgroundImage = Buttons.pause;
            this.BTN_pause.DisabledBackgroundImage = Buttons.pauseD;
            this.BTN_reset.BackgroundImage = Buttons.reset;
            this.BTN_reset.DisabledBackgroundImage = Buttons.resetD;
            this.LBL_status.Text = ConfigManager.myLanguageManager.Translate("Stopped") + ".";

            // Pause Button deaktivieren
            this.BTN_pause.Enabled = false;

            // The hint dialog is modal, so it shows as soon as the control is constructed and
            // blocks until it is dismissed.
            MessageBox.Show(ConfigManager.myLanguageManager.Translate("One-time measurements are for one single short measurement only. One-time measurements are neither saved nor added to database."), ConfigManager.myLanguageManager.Translate("Hint"), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Setting Paused is the only shown way myTimer gets enabled, so the labels refresh only
        /// after an outside caller sets Paused to false.
        /// </summary>
        public bool Paused
        {
            get
            {
                return paused;
            }
            set
            {
                paused = value;
                myTimer.Enabled = !value;
            }
        }

        /// <summary>
        /// Clears both the managed one-time measurement and this control's view of it. Every
        /// distance goes through FormatLength and FormatLength_unitonly, so a value of 0 m still
        /// gets the user's configured unit in the caption.
        /// </summary>
        private void Reset()
        {
            MeasurementsManager.ResetOTM();

            track = 0;
            beeline = 0;
            diffh = 0;
            maxalt = 0;
            minalt = 0;
            topspeed = 0;
            pause = false;

            LBL_track_text.Text = ConfigManager.myLanguageManager.Translate("Track") + " [" + MeasurementsManager.FormatLength_unitonly(new GeoFramework.Distance(track, GeoFramework.DistanceUnit.Meters),false) + "]";
            LBL_strecke.Text = MeasurementsManager.FormatLength(new GeoFramework.Distance(track, GeoFramework.DistanceUnit.Meters),false,false);
            LBL_beeline_text.Text = ConfigManager.myLanguageManager.Translate("Beeline") + " [" + MeasurementsManager.FormatLength_unitonly(new GeoFramework.Distance(beeline, GeoFramework.DistanceUnit.Meters),false) + "]";
            LBL_beeline.Text = MeasurementsManager.FormatLength(new GeoFramework.Distance(beeline, GeoFramework.DistanceUnit.Meters),false,false);
            LBL_diffh_text.Text = ConfigManager.myLanguageManager.Translate("Altitude diff.") + " [" + MeasurementsManager.FormatLength_unitonly(new GeoFramework.Distance(diffh, GeoFramework.DistanceUnit.Meters),false) + "]";
            LBL_diffh.Text = MeasurementsManager.FormatLength(new GeoFramework.Distance(diffh, GeoFramework.DistanceUnit.Meters),false,false);
            // Unlike the refresh in the tick handler, these suffixes go through Translate.
            LBL_maxalt.Text = MeasurementsManager.FormatLength(new GeoFramework.Distance(maxalt, GeoFramework.DistanceUnit.Meters),true,false) + " (" + ConfigManager.myLanguageManager.Translate("max") + ")";
            LBL_minalt.Text = MeasurementsManager.FormatLength(new GeoFramework.Distance(minalt, GeoFramework.DistanceUnit.Meters),true,false) + " (" + ConfigManager.myLanguageManager.Translate("min") + ")";
            LBL_topspeed.Text = MeasurementsManager.FormatSpeed(new GeoFramework.Speed(topspeed, GeoFramework.SpeedUnit.MetersPerSecond)) + " (" + ConfigManager.myLanguageManager.Translate("max") + ")";
            LBL_curpos_text.Text = ConfigManager.myLanguageManager.Translate("Current position");
            // The position labels show "-" until the first point or a 3D fix supplies real values.
            LBL_curpos.Text = "-";
            LBL_startpos.Text = "-";
            LBL_startpos_text.Text = ConfigManager.myLanguageManager.Translate("Starting position");
            LBL_curpos_alt.Text = "-";
            LBL_startpos_alt.Text = "-";

            LBL_messzeit.Text = MeasurementsManager.FormatTimespan(TimeSpan.Zero,MeasurementsManager.OneTimeMeasurement.UseMilisecondsInterval);
            LBL_messpunkte.Text = "0 " + ConfigManager.myLanguageManager.Translate("Points");
        }

        private void myTimer_Tick(object sender, EventArgs e)
        {
            // Any exception thrown while reading the measurement or formatting is swallowed, so a
            // failed tick leaves the labels as they were and the next tick tries again.
            try {
                // While the user has paused, values are not refreshed at all; only the status line
                // changes to "Paused.".
                if (!Pause)
                {
                    // With no measurement object there is nothing to read, so only the status line
                    // is cleared.
                    if (MeasurementsManager.OneTimeMeasurement != null)
                    {
                        track = MeasurementsManager.OneTimeMeasurement.Distance.ToMeters().Value;
                        beeline = MeasurementsManager.OneTimeMeasurement.BeelineDistance.ToMeters().Value;
                        diffh = MeasurementsManager.OneTimeMeasurement.DistanceAltitude.ToMeters().Value;
                        topspeed = MeasurementsManager.OneTimeMeasurement.MaximumSpeed.ToMetersPerSecond().Value;
                        maxalt = MeasurementsManager.OneTimeMeasurement.MaximumAltitude.ToMeters().Value;
                        minalt = MeasurementsManager.OneTimeMeasurement.MinimumAltitude.ToMeters().Value;
                        // The point count is updated even when it is 0, so the label shows "0
                        // Points" before the first point arrives.
                        LBL_messpunkte.Text = MeasurementsManager.OneTimeMeasurement.Count + " " + ConfigManager.myLanguageManager.Translate("Points");

                        // The starting position comes from First, which needs at least one
                        // recorded point, so all values wait for Count > 0.
                        if (MeasurementsManager.OneTimeMeasurement.Count > 0)
                        {
                            // aktuelle Werte
                            LBL_track_text.Text = ConfigManager.myLanguageManager.Translate("Track") + " [" + MeasurementsManager.FormatLength_unitonly(new GeoFramework.Distance(track, GeoFramework.DistanceUnit.Meters),false) + "]";
                            LBL_strecke.Text = MeasurementsManager.FormatLength(new GeoFramework.Distance(track, GeoFramework.DistanceUnit.Meters),false,false);
                            LBL_beeline_text.Text = ConfigManager.myLanguageManager.Translate("Beeline") + " [" + MeasurementsManager.FormatLength_unitonly(new GeoFramework.Distance(beeline, GeoFramework.DistanceUnit.Meters),false) + "]";
                            LBL_beeline.Text = MeasurementsManager.FormatLength(new GeoFramework.Distance(beeline, GeoFramework.DistanceUnit.Meters),false,false);
                            LBL_maxalt.Text = MeasurementsManager.FormatLength(new GeoFramework.Distance(maxalt, GeoFramework.DistanceUnit.Meters),true,false) + " (max)";
                            LBL_minalt.Text = MeasurementsManager.FormatLength(new GeoFramework.Distance(minalt, GeoFramework.DistanceUnit.Meters),true,false) + " (min)";
                            LBL_topspeed.Text = MeasurementsManager.FormatSpeed(new GeoFramework.Speed(topspeed, GeoFramework.SpeedUnit.MetersPerSecond)) + " (max)";
                            LBL_diffh_text.Text = ConfigManager.myLanguageManager.Translate("Altitude diff.") + " [" + MeasurementsManager.FormatLength_unitonly(new GeoFramework.Distance(diffh, GeoFramework.DistanceUnit.Meters),false) + "]";
                            LBL_diffh.Text = MeasurementsManager.FormatLength(new GeoFramework.Distance(diffh, GeoFramework.DistanceUnit.Meters),false,false);

                            LBL_startpos.Text = MeasurementsManager.FormatPosition(MeasurementsManager.OneTimeMeasurement.First.Position);
                            LBL_startpos_text.Text = ConfigManager.myLanguageManager.Translate("Starting position");
                            LBL_startpos_alt.Text = MeasurementsManager.FormatLength(MeasurementsManager.OneTimeMeasurement.First.Altitude, true, false);
                        }
                        // The current position is only replaced while there is a 3D fix; without
                        // one, the last shown position (or "-") stays visible.
                        if (GPSinterface.GotFix3D)
                        {
                            LBL_curpos_text.Text = ConfigManager.myLanguageManager.Translate("Current position");
                            LBL_curpos.Text = MeasurementsManager.FormatPosition(GPSinterface.CurrentPosition);
                            LBL_curpos_alt.Text = MeasurementsManager.FormatLength(GPSinterface.CurrentAltitude, true, false);
                        }
                        // The elapsed time and status line are refreshed on every unpaused tick,
                        // whether or not points or a fix exist.
                        LBL_messzeit.Text = MeasurementsManager.FormatTimespan(MeasurementsManager.OneTimeMeasurement.MeteringTime, MeasurementsManager.OneTimeMeasurement.UseMilisecondsInterval);

                        LBL_status.Text = MeasurementsManager.OneTimeMeasurement.StatusString + ".";
                    }
                    else
                        LBL_status.Text = "";
                }
                else
                {
                    LBL_status.Text = ConfigManager.myLanguageManager.Translate("Paused") + ".";
                }
            }
            catch (Exception){}
        }

        // Start / Stopp
        private void BTN_action_Click(object sender, EventArgs e)
        {
            // Start / Stop
            if (MeasurementsManager.OneTimeMeasurement.Status != Measurement.MeasurementStatus.Running) // start
            {
                // A measurement may only be started with a 3D fix; without one, a warning appears
                // and nothing changes.
                if (GPSinterface.GotFix3D)
                {
                    // Reset must run before StartOTM, because it also calls ResetOTM and would
                    // otherwise clear the run that was just started. The pause flag needs no
                    // separate handling here: the start/stop button is disabled while paused, so
                    // the flag is already false when this runs.
                    Reset();
                    MeasurementsManager.StartOTM();
                    // Pausing becomes possible only once a run is in progress, and the action
                    // button now shows the stop image, so the next click takes the stop branch.
                    BTN_pause.Enabled = true;
                    this.BTN_pause.BackgroundImage = Buttons.pause;
                    this.BTN_pause.DisabledBackgroundImage = Buttons.pauseD;
                    this.BTN_action.BackgroundImage = Buttons.stop;
                    this.BTN_action.DisabledBackgroundImage = Buttons.stopD;
                }
                else
                {
                    // kein FIX?
                    MessageBox.Show(ConfigManager.myLanguageManager.Translate("No GPS fix! A GPS fix is required for starting measurements."), ConfigManager.myLanguageManager.Translate("No GPS fix"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
            }
            else // stop
            {
                // After stopping, the pause button is disabled again and the action button goes
                // back to the start image, so the next click starts a fresh run through Reset.
                MeasurementsManager.StopOTM();
                BTN_pause.Enabled = false;
                this.BTN_action.BackgroundImage = Buttons.start;
                this.BTN_action.DisabledBackgroundImage = Buttons.startD;
                LBL_status.Text = ConfigManager.myLanguageManager.Translate("Stopped") + ".";
            }
        }

        /// <summary>
        /// Flips the button layout between paused and running. While paused, start/stop and reset
        /// are disabled, so the only way out of a pause is the pause button, which shows the start
        /// image to mean resume.
        /// </summary>
        private bool Pause
        {
            get
            {
                return pause;
            }
            set
            {
                pause = value;
                if (pause)
                {
                    this.BTN_pause.BackgroundImage = Buttons.start;
                    this.BTN_action.Enabled = false; // Start/Stopp-Button deaktivieren
                    this.BTN_reset.Enabled = false; // Reset-Button deaktivieren
                }
                else
                {
                    this.BTN_pause.BackgroundImage = Buttons.pause;
                    this.BTN_action.Enabled = true; // Start/Stopp-Button aktivieren
                    this.BTN_reset.Enabled = true; // Reset-Button aktivieren
                }
            }
        }

        // Pause
        private void BTN_pause_Click(object sender, EventArgs e)
        {
            // The UI flag is toggled first, and its new value then decides whether the managed
            // measurement is paused or resumed, which keeps the two in step.
            Pause = !Pause; // toggelt pause
            if (Pause) MeasurementsManager.PauseOTM();
            else MeasurementsManager.ResumeOTM();
        }

        // Reset
        private void BTN_reset_Click(object sender, EventArgs e)
        {
            // The default button is the second one (No), so an accidental confirm does not wipe
            // the values.
            DialogResult result = MessageBox.Show(ConfigManager.myLanguageManager.Translate("Do you really want to reset this measurement? This will zero all values!"),
                                                  ConfigManager.myLanguageManager.Translate("Are you sure?"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

            if (result == DialogResult.Yes)
            {
                // Pause is cleared through the property first so its setter re-enables the
                // buttons; Reset alone would clear only the field. Reset then zeroes the
                // measurement and the labels.
                Pause = false;
                Reset();
            }
        }
    }
}
