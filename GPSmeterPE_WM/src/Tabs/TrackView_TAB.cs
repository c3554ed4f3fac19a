/*
 * Builds and drives a track-viewing tab: a toolbar of image buttons docked at the top, a one-pixel
 * black separator, and a track graphic control filling the rest. Six toolbar buttons forward to
 * the matching context-menu handlers; the info button instead pops up the context menu. Those
 * handlers change zoom, working mode, live or custom mode, track colour, overlays, waypoints,
 * legend and the online roadmap on the graphic control. A one-second timer polls the GPS fix to
 * enable the live button and to force custom mode when there is no 2D fix. The Paused property
 * starts and stops that timer and passes the pause on to the graphic control.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GPSmeter_core;
using GPSmeter_core.Controls;

namespace GPSmeterPE_WM.Tabs
{
    public class TrackView_TAB : System.Windows.Forms.UserControl
    {
        private GPSmeter_core.Controls.TrackGraphic_CTRL trackGraphic_CTRL1;
        private System.Windows.Forms.Panel PNL_menubar;
        private OpenNETCF.Windows.Forms.Button2 BTN_unzoom;
        private OpenNETCF.Windows.Forms.Button2 BTN_info;
        private OpenNETCF.Windows.Forms.Button2 BTN_live;
        private OpenNETCF.Windows.Forms.Button2 BTN_lineal;
        private OpenNETCF.Windows.Forms.Button2 BTN_move;
        private OpenNETCF.Windows.Forms.Button2 BTN_zoomout;
        private OpenNETCF.Windows.Forms.Button2 BTN_zoomin;
        private System.Windows.Forms.Panel PNL_separator_top;
        /// <summary>
        /// Interval is 1000 ms. In this file only the Paused setter sets Enabled, so polling starts
        /// only after Paused is set to false.
        /// </summary>
        private System.Windows.Forms.Timer myTimer;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public TrackView_TAB()
        {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            InitializeComponent();
            // Runs after InitializeComponent because it writes to menu items created there, and it
            // reads the graphic control's flags to set the initial checkmarks.
            LocalizeForm();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // When disposing is false (the finalizer path), managed components are left alone and
            // only the base class cleanup runs.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout: the seven 32x32 buttons sit 34 px apart from x=2 to x=206 in
        /// a 36 px high bar, and the context menu entries are wired to the handlers below.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrackView_TAB));
            this.PNL_menubar = new System.Windows.Forms.Panel();
            this.BTN_unzoom = new OpenNETCF.Windows.Forms.Button2();
            this.BTN_info = new OpenNETCF.Windows.Forms.Button2();
            this.BTN_live = new OpenNETCF.Windows.Forms.Button2();
            this.BTN_lineal = new OpenNETCF.Windows.Forms.Button2();
            this.BTN_move = new OpenNETCF.Windows.Forms.Button2();
            this.BTN_zoomout = new OpenNETCF.Windows.Forms.Button2();
            this.BTN_zoomin = new OpenNETCF.Windows.Forms.Button2();
            this.PNL_separator_top = new System.Windows.Forms.Panel();
            this.myTimer = new System.Windows.Forms.Timer();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.CMI_info = new System.Windows.Forms.MenuItem();
            this.CMI_zoomin = new System.Windows.Forms.MenuItem();
            this.CMI_unzoom = new System.Windows.Forms.MenuItem();
            this.CMI_zoomout = new System.Windows.Forms.MenuItem();
            this.CMI_move = new System.Windows.Forms.MenuItem();
            this.CMI_lineal = new System.Windows.Forms.MenuItem();
            this.CMI_switch = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.MI_trackcolor = new System.Windows.Forms.MenuItem();
            this.MI_trackcolor_black = new System.Windows.Forms.MenuItem();
            this.MI_trackcolor_white = new System.Windows.Forms.MenuItem();
            this.MI_trackcolor_red = new System.Windows.Forms.MenuItem();
            this.MI_trackcolor_green = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.CMI_loadovl = new System.Windows.Forms.MenuItem();
            this.CMI_hideovl = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.CMI_showwaypoints = new System.Windows.Forms.MenuItem();
            this.CMI_showlegend = new System.Windows.Forms.MenuItem();
            this.CMI_googlemaps = new System.Windows.Forms.MenuItem();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.trackGraphic_CTRL1 = new GPSmeter_core.Controls.TrackGraphic_CTRL();
            this.PNL_menubar.SuspendLayout();
            this.SuspendLayout();
            // 
            // PNL_menubar
            // 
            this.PNL_menubar.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(175)), ((System.Byte)(200)), ((System.Byte)(200)));
            this.PNL_menubar.Controls.Add(this.BTN_unzoom);
            this.PNL_menubar.Controls.Add(this.BTN_info);
            this.PNL_menubar.Controls.Add(this.BTN_live);
            this.PNL_menubar.Controls.Add(this.BTN_lineal);
            this.PNL_menubar.Controls.Add(this.BTN_move);
            this.PNL_menubar.Controls.Add(this.BTN_zoomout);
            this.PNL_menubar.Controls.Add(this.BTN_zoomin);
            this.PNL_menubar.Dock = System.Windows.Forms.DockStyle.Top;
            this.PNL_menubar.Location = new System.Drawing.Point(0, 0);
            this.PNL_menubar.Name = "PNL_menubar";
            this.PNL_menubar.Size = new System.Drawing.Size(240, 36);
            // 
            // BTN_unzoom
            // 
            this.BTN_unzoom.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_unzoom.BackgroundImage")));
            this.BTN_unzoom.DisabledBackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_unzoom.DisabledBackgroundImage")));
            this.BTN_unzoom.Location = new System.Drawing.Point(206, 2);
            this.BTN_unzoom.Name = "BTN_unzoom";
            this.BTN_unzoom.Size = new System.Drawing.Size(32, 32);
            this.BTN_unzoom.TabIndex = 6;
            this.BTN_unzoom.Click += new System.EventHandler(this.BTN_unzoom_Click);
            // 
            // BTN_info
            // 
            this.BTN_info.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_info.BackgroundImage")));
            this.BTN_info.Location = new System.Drawing.Point(2, 2);
            this.BTN_info.Name = "BTN_info";
            this.BTN_info.Size = new System.Drawing.Size(32, 32);
            this.BTN_info.TabIndex = 0;
            this.BTN_info.Click += new System.EventHandler(this.BTN_info_Click);
            // 
            // BTN_live
            // 
            this.BTN_live.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_live.BackgroundImage")));
            this.BTN_live.DisabledBackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_live.DisabledBackgroundImage")));
            this.BTN_live.Location = new System.Drawing.Point(172, 2);
            this.BTN_live.Name = "BTN_live";
            this.BTN_live.Size = new System.Drawing.Size(32, 32);
            this.BTN_live.TabIndex = 5;
            this.BTN_live.Click += new System.EventHandler(this.BTN_live_Click);
            // 
            // BTN_lineal
            // 
            this.BTN_lineal.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_lineal.BackgroundImage")));
            this.BTN_lineal.Location = new System.Drawing.Point(138, 2);
            this.BTN_lineal.Name = "BTN_lineal";
            this.BTN_lineal.Size = new System.Drawing.Size(32, 32);
            this.BTN_lineal.TabIndex = 4;
            this.BTN_lineal.Click += new System.EventHandler(this.BTN_lineal_Click);
            // 
            // BTN_move
            // 
            this.BTN_move.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_move.BackgroundImage")));
            this.BTN_move.DisabledBackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_move.DisabledBackgroundImage")));
            this.BTN_move.Location = new System.Drawing.Point(104, 2);
            this.BTN_move.Name = "BTN_move";
            this.BTN_move.Size = new System.Drawing.Size(32, 32);
            this.BTN_move.TabIndex = 3;
            this.BTN_move.Click += new System.EventHandler(this.BTN_move_Click);
            // 
            // BTN_zoomout
            // 
            this.BTN_zoomout.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_zoomout.BackgroundImage")));
            this.BTN_zoomout.DisabledBackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_zoomout.DisabledBackgroundImage")));
            this.BTN_zoomout.Location = new System.Drawing.Point(70, 2);
            this.BTN_zoomout.Name = "BTN_zoomout";
            this.BTN_zoomout.Size = new System.Drawing.Size(32, 32);
            this.BTN_zoomout.TabIndex = 2;
            this.BTN_zoomout.Click += new System.EventHandler(this.BTN_zoomout_Click);
            // 
            // BTN_zoomin
            // 
            this.BTN_zoomin.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_zoomin.BackgroundImage")));
            this.BTN_zoomin.DisabledBackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_zoomin.DisabledBackgroundImage")));
            this.BTN_zoomin.Location = new System.Drawing.Point(36, 2);
            this.BTN_zoomin.Name = "BTN_zoomin";
            this.BTN_zoomin.Size = new System.Drawing.Size(32, 32);
            this.BTN_zoomin.TabIndex = 1;
            this.BTN_zoomin.Click += new System.EventHandler(this.BTN_zoomin_Click);
            // 
            // PNL_separator_top
            // 
            this.PNL_separator_top.BackColor = System.Drawing.Color.Black;
            this.PNL_separator_top.Dock = System.Windows.Forms.DockStyle.Top;
            this.PNL_separator_top.Location = new System.Drawing.Point(0, 36);
            this.PNL_separator_top.Name = "PNL_separator_top";
            this.PNL_separator_top.Size = new System.Drawing.Size(240, 1);
            // 
            // myTimer
            // 
            this.myTimer.Interval = 1000;
            this.myTimer.Tick += new System.EventHandler(this.myTimer_Tick);
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.Add(this.CMI_info);
            this.contextMenu1.MenuItems.Add(this.CMI_zoomin);
            this.contextMenu1.MenuItems.Add(this.CMI_unzoom);
            this.contextMenu1.MenuItems.Add(this.CMI_zoomout);
            this.contextMenu1.MenuItems.Add(this.CMI_move);
            this.contextMenu1.MenuItems.Add(this.CMI_lineal);
            this.contextMenu1.MenuItems.Add(this.CMI_switch);
            this.contextMenu1.MenuItems.Add(this.menuItem7);
            this.contextMenu1.MenuItems.Add(this.MI_trackcolor);
            this.contextMenu1.MenuItems.Add(this.menuItem8);
            this.contextMenu1.MenuItems.Add(this.CMI_loadovl);
            this.contextMenu1.MenuItems.Add(this.CMI_hideovl);
            this.contextMenu1.MenuItems.Add(this.menuItem1);
            this.contextMenu1.MenuItems.Add(this.CMI_showwaypoints);
            this.contextMenu1.MenuItems.Add(this.CMI_showlegend);
            this.contextMenu1.MenuItems.Add(this.CMI_googlemaps);
            // 
            // CMI_info
            // 
            this.CMI_info.Text = "Info";
            this.CMI_info.Click += new System.EventHandler(this.CMI_info_Click);
            // 
            // CMI_zoomin
            // 
            this.CMI_zoomin.Text = "Zoom In";
            this.CMI_zoomin.Click += new System.EventHandler(this.CMI_zoomin_Click);
            // 
            // CMI_unzoom
            // 
            this.CMI_unzoom.Text = "Unzoomed view";
            this.CMI_unzoom.Click += new System.EventHandler(this.CMI_unzoom_Click);
            // 
            // CMI_zoomout
            // 
            this.CMI_zoomout.Text = "Zoom Out";
            this.CMI_zoomout.Click += new System.EventHandler(this.CMI_zoomout_Click);
            // 
            // CMI_move
            // 
            this.CMI_move.Text = "Move";
            this.CMI_move.Click += new System.EventHandler(this.CMI_move_Click);
            // 
            // CMI_lineal
            // 
            this.CMI_lineal.Text = "Lineal";
            this.CMI_lineal.Click += new System.EventHandler(this.CMI_lineal_Click);
            // 
            // CMI_switch
            // 
            this.CMI_switch.Text = "Switch live mode";
            this.CMI_switch.Click += new System.EventHandler(this.CMI_switch_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Text = "-";
            // 
            // MI_trackcolor
            // 
            this.MI_trackcolor.MenuItems.Add(this.MI_trackcolor_black);
            this.MI_trackcolor.MenuItems.Add(this.MI_trackcolor_white);
            this.MI_trackcolor.MenuItems.Add(this.MI_trackcolor_red);
            this.MI_trackcolor.MenuItems.Add(this.MI_trackcolor_green);
            this.MI_trackcolor.Text = "Set track color to...";
            // 
            // MI_trackcolor_black
            // 
            this.MI_trackcolor_black.Text = "...black";
            this.MI_trackcolor_black.Click += new System.EventHandler(this.MI_trackcolor_black_Click);
            // 
            // MI_trackcolor_white
            // 
            this.MI_trackcolor_white.Text = "...white";
            this.MI_trackcolor_white.Click += new System.EventHandler(this.MI_trackcolor_white_Click);
            // 
            // MI_trackcolor_red
            // 
            this.MI_trackcolor_red.Text = "...red";
            this.MI_trackcolor_red.Click += new System.EventHandler(this.MI_trackcolor_red_Click);
            // 
            // MI_trackcolor_green
            // 
            this.MI_trackcolor_green.Text = "...green";
            this.MI_trackcolor_green.Click += new System.EventHandler(this.MI_trackcolor_green_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Text = "-";
            // 
            // CMI_loadovl
            // 
            this.CMI_loadovl.Text = "Load overlay";
            this.CMI_loadovl.Click += new System.EventHandler(this.CMI_loadovl_Click);
            // 
            // CMI_hideovl
            // 
            this.CMI_hideovl.Text = "Hide overlay";
            this.CMI_hideovl.Click += new System.EventHandler(this.CMI_hideovl_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "-";
            // 
            // CMI_showwaypoints
            // 
            this.CMI_showwaypoints.Text = "Show Waypoints";
            this.CMI_showwaypoints.Click += new System.EventHandler(this.CMI_showwaypoints_Click);
            // 
            // CMI_showlegend
            // 
            this.CMI_showlegend.Text = "Show Legend";
            this.CMI_showlegend.Click += new System.EventHandler(this.CMI_showlegend_Click);
            // 
            // CMI_googlemaps
            // 
            this.CMI_googlemaps.Text = "Google Maps Overlay";
            this.CMI_googlemaps.Click += new System.EventHandler(this.CMI_googlemaps_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "GPSmeter Overlay|*.ovl";
            // 
            // trackGraphic_CTRL1
            // 
            this.trackGraphic_CTRL1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackGraphic_CTRL1.Location = new System.Drawing.Point(0, 36);
            this.trackGraphic_CTRL1.Name = "trackGraphic_CTRL1";
            this.trackGraphic_CTRL1.Size = new System.Drawing.Size(240, 140);
            this.trackGraphic_CTRL1.TabIndex = 0;
            this.trackGraphic_CTRL1.Text = "trackGraphic_CTRL1";
            // 
            // TrackView_TAB
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.PNL_separator_top);
            this.Controls.Add(this.trackGraphic_CTRL1);
            this.Controls.Add(this.PNL_menubar);
            this.Name = "TrackView_TAB";
            this.Size = new System.Drawing.Size(240, 176);
            this.PNL_menubar.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #region Public Properties
        /// <summary>
        /// Starts false, but the timer stays disabled until the setter runs, so the initial value
        /// alone does not start polling.
        /// </summary>
        bool paused = false;
        public bool Paused
        {
            get { return paused; }
            set
            {
                paused = value;
                // On resume, a tick runs at once so the live and move button states are correct
                // before the first 1000 ms interval passes.
                if (!paused) myTimer_Tick(null, EventArgs.Empty);
                myTimer.Enabled = !paused;
                // The graphic control gets the same value, so the tab and the drawing pause
                // together.
                trackGraphic_CTRL1.Paused = value;
            }
        }
        #endregion
        #region Form Management

        /// <summary>
        /// Public so it can be called again after a language change; it also resyncs the waypoint
        /// and legend checkmarks with the graphic control's current state.
        /// </summary>
        public void LocalizeForm()
        {
            CMI_hideovl.Text = ConfigManager.myLanguageManager.Translate("Hide overlay");
            CMI_info.Text = ConfigManager.myLanguageManager.Translate("Info");
            CMI_lineal.Text = ConfigManager.myLanguageManager.Translate("Lineal");
            CMI_loadovl.Text = ConfigManager.myLanguageManager.Translate("Load overlay");
            CMI_move.Text = ConfigManager.myLanguageManager.Translate("Move");
            CMI_switch.Text = ConfigManager.myLanguageManager.Translate("Switch live mode");
            // The lookup key is "Unzoom", not the designer text "Unzoomed view", so the label
            // changes wording even when no translation exists.
            CMI_unzoom.Text = ConfigManager.myLanguageManager.Translate("Unzoom");
            CMI_zoomin.Text = ConfigManager.myLanguageManager.Translate("Zoom in");
            CMI_zoomout.Text = ConfigManager.myLanguageManager.Translate("Zoom out");
            // Only "Roadmap" is translated; the " [online]" suffix is appended as is.
            CMI_googlemaps.Text = ConfigManager.myLanguageManager.Translate("Roadmap") + " [online]";
            CMI_showwaypoints.Text = ConfigManager.myLanguageManager.Translate("Show waypoints");
            CMI_showwaypoints.Checked = trackGraphic_CTRL1.ShowWaypoints;
            CMI_showlegend.Text = ConfigManager.myLanguageManager.Translate("Show info");
            CMI_showlegend.Checked = trackGraphic_CTRL1.ShowLegend;
            MI_trackcolor.Text = ConfigManager.myLanguageManager.Translate("Set track color to") + "...";
            MI_trackcolor_black.Text = "..." + ConfigManager.myLanguageManager.Translate("Black");
            MI_trackcolor_white.Text = "..." + ConfigManager.myLanguageManager.Translate("White");
            MI_trackcolor_green.Text = "..." + ConfigManager.myLanguageManager.Translate("Green");
            MI_trackcolor_red.Text = "..." + ConfigManager.myLanguageManager.Translate("Red");
        }
        #endregion
        #region Events

        /// <summary>
        /// TOP TOOLBAR
        /// </summary>

        private void BTN_live_Click(object sender, EventArgs e)
        {
            // Shares the toggle with the menu item, so button and menu behave the same.
            CMI_switch_Click(sender, e);
        }

        private void BTN_info_Click(object sender, EventArgs e)
        {
            // The point is in button coordinates, so the menu opens at the button's bottom-right
            // corner.
            contextMenu1.Show(BTN_info, new System.Drawing.Point(BTN_info.Width, BTN_info.Height));
        }

        private void BTN_zoomin_Click(object sender, EventArgs e)
        {
            CMI_zoomin_Click(sender, e);
        }

        private void BTN_zoomout_Click(object sender, EventArgs e)
        {
            CMI_zoomout_Click(sender, e);
        }

        private void BTN_move_Click(object sender, EventArgs e)
        {
            CMI_move_Click(sender, e);
        }

        private void BTN_lineal_Click(object sender, EventArgs e)
        {
            CMI_lineal_Click(sender, e);
        }

        private void BTN_unzoom_Click(object sender, EventArgs e)
        {
            CMI_unzoom_Click(sender, e);
        }

        private void myTimer_Tick(object sender, EventArgs e)
        {
            // Without a 2D fix, every tick disables the live button and forces custom mode. When a
            // fix returns, the button is re-enabled but the mode is not switched back to live.
            if (!GPSinterface.GotFix2D)
            {
                BTN_live.Enabled = false;
                trackGraphic_CTRL1.Mode = TrackGraphic_CTRL.Modes.custom;
            }
            else
                BTN_live.Enabled = true;
            // Only the toolbar move button is disabled in live mode; the Move context-menu item
            // stays available.
            if (trackGraphic_CTRL1.Mode == TrackGraphic_CTRL.Modes.live)
                BTN_move.Enabled = false;
            else
                BTN_move.Enabled = true;
        }
        #endregion

        #region ContextMenu

        private void CMI_loadovl_Click(object sender, EventArgs e)
        {
            // Reset on every open, so the dialog always starts in the overlays folder.
            openFileDialog1.InitialDirectory = Core.OverlaysPath;
            DialogResult res = openFileDialog1.ShowDialog();
            // Cancelling leaves the current overlay unchanged.
            if (res == DialogResult.OK)
            {
                OverlayImage ovl = new OverlayImage();
                // The new overlay is attached to the graphic control before LoadFromFile reads the
                // chosen file into it.
                trackGraphic_CTRL1.SetOverlayImage(ovl);
                ovl.LoadFromFile(openFileDialog1.FileName);
            }
        }

        private void CMI_hideovl_Click(object sender, EventArgs e)
        {
            trackGraphic_CTRL1.HideOverlayImage();
        }

        private void CMI_zoomin_Click(object sender, EventArgs e)
        {
            // Steps the zoom level by one. Any range limit on ZoomLevel belongs to the graphic
            // control.
            trackGraphic_CTRL1.ZoomLevel += 1;
        }

        private void CMI_unzoom_Click(object sender, EventArgs e)
        {
            trackGraphic_CTRL1.Unzoom();
        }

        private void CMI_zoomout_Click(object sender, EventArgs e)
        {
            trackGraphic_CTRL1.ZoomLevel -= 1;
        }

        /// <summary>
        /// Working modes (Move, Info, Beeline) are separate from the live/custom Mode toggled by
        /// the switch item.
        /// </summary>
        private void CMI_move_Click(object sender, EventArgs e)
        {
            trackGraphic_CTRL1.CurrentMode = TrackGraphic_CTRL.WorkingModes.Move;
        }

        private void CMI_switch_Click(object sender, EventArgs e)
        {
            // No fix check here: switching to live without a 2D fix lasts only until the next tick
            // forces custom again.
            if (trackGraphic_CTRL1.Mode == TrackGraphic_CTRL.Modes.custom)
                trackGraphic_CTRL1.Mode = TrackGraphic_CTRL.Modes.live;
            else
                trackGraphic_CTRL1.Mode = TrackGraphic_CTRL.Modes.custom;
        }

        private void CMI_info_Click(object sender, EventArgs e)
        {
            trackGraphic_CTRL1.CurrentMode = TrackGraphic_CTRL.WorkingModes.Info;
        }

        private void CMI_lineal_Click(object sender, EventArgs e)
        {
            trackGraphic_CTRL1.CurrentMode = TrackGraphic_CTRL.WorkingModes.Beeline;
        }

        private void MI_trackcolor_black_Click(object sender, EventArgs e)
        {
            // Colours are set directly on the graphic control; this tab stores none and shows no
            // checkmark for the current colour.
            trackGraphic_CTRL1.TrackColor = Color.Black;
        }

        private void MI_trackcolor_white_Click(object sender, EventArgs e)
        {
            trackGraphic_CTRL1.TrackColor = Color.White;
        }

        private void MI_trackcolor_red_Click(object sender, EventArgs e)
        {
            trackGraphic_CTRL1.TrackColor = Color.Red;
        }

        private void MI_trackcolor_green_Click(object sender, EventArgs e)
        {
            trackGraphic_CTRL1.TrackColor = Color.Green;
        }

        private void CMI_showwaypoints_Click(object sender, EventArgs e)
        {
            // Toggles the flag, then reads it back so the checkmark matches whatever the control
            // now holds.
            trackGraphic_CTRL1.ShowWaypoints = !trackGraphic_CTRL1.ShowWaypoints;
            CMI_showwaypoints.Checked = trackGraphic_CTRL1.ShowWaypoints;
        }

        private void CMI_googlemaps_Click(object sender, EventArgs e)
        {
            // Turning the roadmap on needs confirmation because it uses the internet. Button2 (No)
            // is the default, so dismissing with the default key leaves it off. Turning it off
            // asks nothing.
            if (!trackGraphic_CTRL1.ShowGoogleMaps)
            {
                DialogResult dlgRes = MessageBox.Show(ConfigManager.myLanguageManager.Translate("If you want to use this feature, an internet connection is needed. This may cause additional costs! Proceed?"), ConfigManager.myLanguageManager.Translate("Are you sure?"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (dlgRes == DialogResult.Yes)
                {
                    trackGraphic_CTRL1.ShowGoogleMaps = true;
                    CMI_googlemaps.Checked = true;
                }
            }
            else
            {
                trackGraphic_CTRL1.ShowGoogleMaps = false;
                CMI_googlemaps.Checked = false;
            }
        }

        private void CMI_showlegend_Click(object sender, EventArgs e)
        {
            // Same toggle-and-mirror pattern as the waypoints item.
            trackGraphic_CTRL1.ShowLegend = !trackGraphic_CTRL1.ShowLegend;
            CMI_showlegend.Checked = trackGraphic_CTRL1.ShowLegend;
        }

        #endregion
        #region Private Variables
        /// <summary>
        /// Designer-created fields, built in InitializeComponent; the separators menuItem1,
        /// menuItem7 and menuItem8 have no handlers.
        /// </summary>
        private System.Windows.Forms.ContextMenu contextMenu1;
        private System.Windows.Forms.MenuItem CMI_loadovl;
        private System.Windows.Forms.MenuItem CMI_hideovl;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.MenuItem CMI_zoomin;
        private System.Windows.Forms.MenuItem CMI_zoomout;
        private System.Windows.Forms.MenuItem CMI_move;
        private System.Windows.Forms.MenuItem CMI_lineal;
        private System.Windows.Forms.MenuItem CMI_unzoom;
        private System.Windows.Forms.MenuItem menuItem7;
        private System.Windows.Forms.MenuItem CMI_switch;
        private System.Windows.Forms.MenuItem menuItem8;
        private System.Windows.Forms.MenuItem CMI_info;
        private System.Windows.Forms.MenuItem MI_trackcolor;
        private System.Windows.Forms.MenuItem MI_trackcolor_black;
        private System.Windows.Forms.MenuItem MI_trackcolor_white;
        private System.Windows.Forms.MenuItem MI_trackcolor_red;
        private System.Windows.Forms.MenuItem MI_trackcolor_green;
        private System.Windows.Forms.MenuItem CMI_showwaypoints;
        private System.Windows.Forms.MenuItem CMI_googlemaps;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem CMI_showlegend;
        #endregion
    }
}
