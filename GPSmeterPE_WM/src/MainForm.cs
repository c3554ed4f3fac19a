/*
 * Main window: a menu drives the GPS connection, the measurements, sending the position, the about
 * screen and exit, and a multiline tab control holds the pages. Only the selected page runs: every
 * tab change and the form's closing go through SetPaused, which pauses each page and module but
 * the visible one. The Quick page is created on its first selection. If configured, a Modules page
 * with six controls built from configured IDs is added in a 2x3 grid. Loading hooks the import
 * events and may connect the GPS, and closing stops trackers and measurements, saves all data and
 * then stops the managers.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using GPSmeter_core;
using GPSmeter_core.Controls;
using GPSmeterPE_WM.Tabs;

namespace GPSmeterPE_WM
{
    public class MainForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem MI_gps;
        private System.Windows.Forms.MenuItem MI_gps_connect;
        private System.Windows.Forms.MenuItem MI_gps_disconnect;
        private System.Windows.Forms.MenuItem MI_gps_status;
        private System.Windows.Forms.MenuItem MI_measurement;
        private System.Windows.Forms.MenuItem MI_measurement_new;
        private System.Windows.Forms.MenuItem MI_measurement_pause;
        private System.Windows.Forms.MenuItem MI_measurement_resume;
        private System.Windows.Forms.MenuItem MI_measurement_stop;
        private System.Windows.Forms.MenuItem MI_measurement_select;
        private System.Windows.Forms.MenuItem MI_measurement_delete;
        private System.Windows.Forms.MenuItem MI_measurement_export;
        private System.Windows.Forms.MenuItem MI_measurement_import;
        private System.Windows.Forms.MenuItem MI_send;
        private System.Windows.Forms.MenuItem MI_send_mail;
        private System.Windows.Forms.MenuItem MI_send_sms;
        private System.Windows.Forms.MenuItem MI_about;
        private System.Windows.Forms.MenuItem MI_exit;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage TP_quick;
        private System.Windows.Forms.TabPage TP_trackview;
        private System.Windows.Forms.TabPage TP_summary;
        private System.Windows.Forms.TabPage TP_medit;
        private System.Windows.Forms.TabPage TP_waypoints;
        private System.Windows.Forms.TabPage TP_warnings;
        private System.Windows.Forms.TabPage TP_precision;
        private System.Windows.Forms.TabPage TP_satellites;
        private System.Windows.Forms.TabPage TP_stopwatch;
        private System.Windows.Forms.TabPage TP_tracker;
        private System.Windows.Forms.TabPage TP_modules;
        private GPSmeterPE_WM.Tabs.QuickMeasurement quickMeasurement;
        private GPSmeterPE_WM.Tabs.TrackView_TAB trackView_TAB;
        private GPSmeterPE_WM.Tabs.Summary_TAB summary_TAB;
        private GPSmeterPE_WM.Tabs.MEdit_TAB mEdit_TAB;
        private GPSmeterPE_WM.Tabs.Waypoints_TAB waypoints_TAB;
        private GPSmeterPE_WM.Tabs.Warnings_TAB warnings_TAB;
        private GPSmeterPE_WM.Tabs.Precision_TAB precision_TAB;
        private GPSmeterPE_WM.Tabs.SatelliteInfo_TAB satelliteInfo_TAB;
        private GPSmeterPE_WM.Tabs.Stopwatch_TAB stopwatch_TAB;
        private GPSmeterPE_WM.Tabs.quooxTracker_TAB quooxTracker_TAB;
        private GPSmeterPE_WM.Controls.StatusBar_CTRL statusBar_CTRL;
        private GPSmeter_core.GPSStatusIcon gpsStatusIcon;
        private System.Windows.Forms.Panel PNL_bottom;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        /// <summary>
        /// Starts empty, so the loops in SetPaused and TP_modules_Resize do nothing when the
        /// Modules page is not shown.
        /// </summary>
        private GPSControl[] modules = new GPSControl[0];

        #region Windows Form Designer generated code

        /// <summary>
        /// TP_modules is created here but not added to the tab control, and quickMeasurement is not
        /// created here at all. The Select submenu's "-" item is cleared and rebuilt each time the
        /// Measurement menu pops up. Texts set here are replaced by LocalizeForm, except the GPS
        /// menu, the E-mail and SMS items and the tracker page.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.MI_gps = new System.Windows.Forms.MenuItem();
            this.MI_gps_connect = new System.Windows.Forms.MenuItem();
            this.MI_gps_disconnect = new System.Windows.Forms.MenuItem();
            this.MI_gps_status = new System.Windows.Forms.MenuItem();
            this.MI_measurement = new System.Windows.Forms.MenuItem();
            this.MI_measurement_new = new System.Windows.Forms.MenuItem();
            this.MI_measurement_pause = new System.Windows.Forms.MenuItem();
            this.MI_measurement_resume = new System.Windows.Forms.MenuItem();
            this.MI_measurement_stop = new System.Windows.Forms.MenuItem();
            this.MI_measurement_select = new System.Windows.Forms.MenuItem();
            this.MI_measurement_delete = new System.Windows.Forms.MenuItem();
            this.MI_measurement_export = new System.Windows.Forms.MenuItem();
            this.MI_measurement_import = new System.Windows.Forms.MenuItem();
            this.MI_send = new System.Windows.Forms.MenuItem();
            this.MI_send_mail = new System.Windows.Forms.MenuItem();
            this.MI_send_sms = new System.Windows.Forms.MenuItem();
            this.MI_about = new System.Windows.Forms.MenuItem();
            this.MI_exit = new System.Windows.Forms.MenuItem();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.TP_quick = new System.Windows.Forms.TabPage();
            this.TP_trackview = new System.Windows.Forms.TabPage();
            this.TP_summary = new System.Windows.Forms.TabPage();
            this.TP_medit = new System.Windows.Forms.TabPage();
            this.TP_waypoints = new System.Windows.Forms.TabPage();
            this.TP_warnings = new System.Windows.Forms.TabPage();
            this.TP_precision = new System.Windows.Forms.TabPage();
            this.TP_satellites = new System.Windows.Forms.TabPage();
            this.TP_stopwatch = new System.Windows.Forms.TabPage();
            this.TP_tracker = new System.Windows.Forms.TabPage();
            this.TP_modules = new System.Windows.Forms.TabPage();
            this.trackView_TAB = new GPSmeterPE_WM.Tabs.TrackView_TAB();
            this.summary_TAB = new GPSmeterPE_WM.Tabs.Summary_TAB();
            this.mEdit_TAB = new GPSmeterPE_WM.Tabs.MEdit_TAB();
            this.waypoints_TAB = new GPSmeterPE_WM.Tabs.Waypoints_TAB();
            this.warnings_TAB = new GPSmeterPE_WM.Tabs.Warnings_TAB();
            this.precision_TAB = new GPSmeterPE_WM.Tabs.Precision_TAB();
            this.satelliteInfo_TAB = new GPSmeterPE_WM.Tabs.SatelliteInfo_TAB();
            this.stopwatch_TAB = new GPSmeterPE_WM.Tabs.Stopwatch_TAB();
            this.quooxTracker_TAB = new GPSmeterPE_WM.Tabs.quooxTracker_TAB();
            this.statusBar_CTRL = new GPSmeterPE_WM.Controls.StatusBar_CTRL();
            this.gpsStatusIcon = new GPSmeter_core.GPSStatusIcon();
            this.PNL_bottom = new System.Windows.Forms.Panel();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.tabControl1.SuspendLayout();
            this.PNL_bottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.MI_gps);
            this.mainMenu1.MenuItems.Add(this.MI_measurement);
            this.mainMenu1.MenuItems.Add(this.MI_send);
            this.mainMenu1.MenuItems.Add(this.MI_about);
            this.mainMenu1.MenuItems.Add(this.MI_exit);
            // 
            // MI_gps
            // 
            this.MI_gps.MenuItems.Add(this.MI_gps_connect);
            this.MI_gps.MenuItems.Add(this.MI_gps_disconnect);
            this.MI_gps.MenuItems.Add(this.MI_gps_status);
            this.MI_gps.Text = "GPS";
            this.MI_gps.Popup += new System.EventHandler(this.MI_gps_Popup);
            this.MI_gps_connect.Click += new System.EventHandler(this.MI_gps_connect_Click);
            this.MI_gps_disconnect.Click += new System.EventHandler(this.MI_gps_disconnect_Click);
            this.MI_gps_status.Click += new System.EventHandler(this.MI_gps_status_Click);
            // 
            // MI_measurement
            // 
            this.MI_measurement.MenuItems.Add(this.MI_measurement_new);
            this.MI_measurement.MenuItems.Add(this.MI_measurement_pause);
            this.MI_measurement.MenuItems.Add(this.MI_measurement_resume);
            this.MI_measurement.MenuItems.Add(this.MI_measurement_stop);
            this.MI_measurement.MenuItems.Add(this.MI_measurement_select);
            this.MI_measurement.MenuItems.Add(this.MI_measurement_delete);
            this.MI_measurement.MenuItems.Add(this.MI_measurement_export);
            this.MI_measurement.MenuItems.Add(this.MI_measurement_import);
            this.MI_measurement.Popup += new System.EventHandler(this.MI_measurement_Popup);
            this.MI_measurement_new.Click += new System.EventHandler(this.MI_measurement_new_Click);
            this.MI_measurement_pause.Click += new System.EventHandler(this.MI_measurement_pause_Click);
            this.MI_measurement_resume.Click += new System.EventHandler(this.MI_measurement_resume_Click);
            this.MI_measurement_stop.Click += new System.EventHandler(this.MI_measurement_stop_Click);
            this.MI_measurement_select.MenuItems.Add("-");
            this.MI_measurement_delete.Click += new System.EventHandler(this.MI_measurement_delete_Click);
            this.MI_measurement_export.Click += new System.EventHandler(this.MI_measurement_export_Click);
            this.MI_measurement_import.Click += new System.EventHandler(this.MI_measurement_import_Click);
            // 
            // MI_send
            // 
            this.MI_send.MenuItems.Add(this.MI_send_mail);
            this.MI_send.MenuItems.Add(this.MI_send_sms);
            this.MI_send.Popup += new System.EventHandler(this.MI_send_Popup);
            this.MI_send_mail.Text = "E-mail";
            this.MI_send_mail.Click += new System.EventHandler(this.MI_send_mail_Click);
            this.MI_send_sms.Text = "SMS";
            this.MI_send_sms.Click += new System.EventHandler(this.MI_send_sms_Click);
            this.MI_about.Click += new System.EventHandler(this.MI_about_Click);
            this.MI_exit.Click += new System.EventHandler(this.MI_exit_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.TP_quick);
            this.tabControl1.Controls.Add(this.TP_trackview);
            this.tabControl1.Controls.Add(this.TP_summary);
            this.tabControl1.Controls.Add(this.TP_medit);
            this.tabControl1.Controls.Add(this.TP_waypoints);
            this.tabControl1.Controls.Add(this.TP_warnings);
            this.tabControl1.Controls.Add(this.TP_precision);
            this.tabControl1.Controls.Add(this.TP_satellites);
            this.tabControl1.Controls.Add(this.TP_stopwatch);
            this.tabControl1.Controls.Add(this.TP_tracker);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            this.TP_quick.Text = "Quick";
            this.TP_trackview.Controls.Add(this.trackView_TAB);
            this.TP_trackview.Text = "Track";
            this.TP_summary.Controls.Add(this.summary_TAB);
            this.TP_summary.Text = "Summary";
            this.TP_medit.Controls.Add(this.mEdit_TAB);
            this.TP_medit.Text = "Points";
            this.TP_waypoints.Controls.Add(this.waypoints_TAB);
            this.TP_waypoints.Text = "Waypoints";
            this.TP_warnings.Controls.Add(this.warnings_TAB);
            this.TP_warnings.Text = "Warnings";
            this.TP_precision.Controls.Add(this.precision_TAB);
            this.TP_precision.Text = "Precision";
            this.TP_satellites.Controls.Add(this.satelliteInfo_TAB);
            this.TP_satellites.Text = "Satellites";
            this.TP_stopwatch.Controls.Add(this.stopwatch_TAB);
            this.TP_stopwatch.Text = "Stopwatch";
            this.TP_tracker.Controls.Add(this.quooxTracker_TAB);
            this.TP_tracker.Text = "quoox|TRACKER";
            this.TP_modules.Text = "Modules";
            this.TP_modules.Resize += new System.EventHandler(this.TP_modules_Resize);
            this.trackView_TAB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.summary_TAB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mEdit_TAB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.waypoints_TAB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.warnings_TAB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.precision_TAB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.satelliteInfo_TAB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.stopwatch_TAB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.quooxTracker_TAB.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // PNL_bottom
            // 
            this.PNL_bottom.Controls.Add(this.statusBar_CTRL);
            this.PNL_bottom.Controls.Add(this.gpsStatusIcon);
            this.PNL_bottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PNL_bottom.Name = "PNL_bottom";
            this.PNL_bottom.Size = new System.Drawing.Size(480, 36);
            this.statusBar_CTRL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statusBar_CTRL.Name = "statusBar_CTRL";
            this.gpsStatusIcon.Dock = System.Windows.Forms.DockStyle.Right;
            this.gpsStatusIcon.Name = "gpsStatusIcon";
            this.gpsStatusIcon.Size = new System.Drawing.Size(48, 36);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(480, 640);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.PNL_bottom);
            this.Menu = this.mainMenu1;
            this.Name = "MainForm";
            this.Text = "GPSmeterPE";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Closed += new System.EventHandler(this.MainForm_Closed);
            this.tabControl1.ResumeLayout(false);
            this.PNL_bottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        public MainForm()
        {
            // Must run first: every field used below is null until it has built the controls.
            InitializeComponent();

            if (ConfigManager.main_showmodules)
            {
                // Added after the other pages, so Modules is always the last tab.
                this.tabControl1.Controls.Add(this.TP_modules);
                modules = new GPSControl[] { CreateModule(ConfigManager.CustomControl1_ID), CreateModule(ConfigManager.CustomControl2_ID),
                    CreateModule(ConfigManager.CustomControl3_ID), CreateModule(ConfigManager.CustomControl4_ID),
                    CreateModule(ConfigManager.CustomControl5_ID), CreateModule(ConfigManager.CustomControl6_ID) };
                this.TP_modules.Controls.AddRange(modules);
                // Called directly so the new modules get their bounds at once instead of waiting
                // for a Resize event.
                TP_modules_Resize(null, EventArgs.Empty);
            }
            if (ConfigManager.startmaximized)
                this.WindowState = FormWindowState.Maximized;
            // Runs after the designer texts are set, so the translations replace them, including
            // the Modules page text.
            LocalizeForm();
        }

        /// <summary>
        /// Creates the module control of the given ID.
        /// </summary>
        private static GPSControl CreateModule(int id)
        {
            // Maps a configured ID to a control: 0 clock, 1 to 6 speed/distance display, 7 time, 8
            // and 9 tendency, 10 and 11 progress graphic, 12 compass, 13 satellite bars. Any other
            // ID, negative or above 13, falls to the default display with its default mode.
            switch (id)
            {
                case 0: return new Clock_CTRL();
                case 7: return new Time_CTRL();
                case 8:
                case 9:
                    Tendency_CTRL tendency = new Tendency_CTRL();
                    // ID 8 gives VerticalSpeed, ID 9 gives Acelleration.
                    tendency.MyMode = id == 8 ? Tendency_CTRL.Mode.VerticalSpeed : Tendency_CTRL.Mode.Acelleration;
                    return tendency;
                case 10:
                case 11:
                    ProgressGraphic_CTRL progress = new ProgressGraphic_CTRL();
                    // Only ID 11 calls Switch, once, right after creation.
                    if (id == 11) progress.Switch();
                    LanguageManager lm = ConfigManager.myLanguageManager;
                    // Each progress module gets its own context menu, and its handlers act on the
                    // local progress instance they capture.
                    progress.ContextMenu = new ContextMenu(new MenuItem[] {
                        new MenuItem(lm.Translate("Zoom in"), delegate { progress.ZoomIn(); }),
                        new MenuItem(lm.Translate("Zoom out"), delegate { progress.ZoomOut(); }),
                        new MenuItem(lm.Translate("Unzoom"), delegate { progress.Unzoom(); }),
                        new MenuItem(lm.Translate("Move") + " [<]", delegate { progress.MoveLeft(); }),
                        new MenuItem(lm.Translate("Move") + " [>]", delegate { progress.MoveRight(); }) });
                    return progress;
                case 12: return new Compass_CTRL();
                case 13:
                    Satellites satellites = new Satellites();
                    satellites.Mode = Satellites.Modes.Bar;
                    return satellites;
                default:
                    SpeedDistanceDisplay_CTRL display = new SpeedDistanceDisplay_CTRL();
                    // The mode is the ID minus one, so ID 3 selects the enum value 2. IDs outside
                    // 1 to 6 keep the control's default mode.
                    if (id >= 1 && id <= 6) display.MyMode = (SpeedDistanceDisplay_CTRL.Mode)(id - 1);
                    return display;
            }
        }

        /// <summary>
        /// Reads every text through the configured language manager. Items not listed here keep
        /// their designer text.
        /// </summary>
        private void LocalizeForm()
        {
            LanguageManager lm = ConfigManager.myLanguageManager;
            this.MI_gps_connect.Text = lm.Translate("Connect");
            this.MI_gps_disconnect.Text = lm.Translate("Disconnect");
            this.MI_gps_status.Text = lm.Translate("Status");
            this.MI_measurement.Text = lm.Translate("Measurement");
            this.MI_measurement_new.Text = lm.Translate("New");
            this.MI_measurement_pause.Text = lm.Translate("Pause");
            this.MI_measurement_resume.Text = lm.Translate("Resume");
            this.MI_measurement_stop.Text = lm.Translate("Stop");
            this.MI_measurement_select.Text = lm.Translate("Select");
            this.MI_measurement_delete.Text = lm.Translate("Delete");
            this.MI_measurement_export.Text = lm.Translate("Export");
            this.MI_measurement_import.Text = lm.Translate("Import");
            this.MI_send.Text = lm.Translate("Send position");
            this.MI_about.Text = lm.Translate("About");
            this.MI_exit.Text = lm.Translate("Exit");
            this.TP_quick.Text = lm.Translate("Quick measurement");
            this.TP_trackview.Text = lm.Translate("Track");
            this.TP_summary.Text = lm.Translate("Summary");
            this.TP_medit.Text = lm.Translate("Points");
            this.TP_waypoints.Text = lm.Translate("Waypoints");
            this.TP_warnings.Text = lm.Translate("Warnings");
            this.TP_precision.Text = lm.Translate("Precision");
            this.TP_satellites.Text = lm.Translate("Satellites");
            this.TP_stopwatch.Text = lm.Translate("Stopwatch");
            this.TP_modules.Text = lm.Translate("Modules");
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Both import-done events go to the same ImportDone handler.
            ImportManager.ImportDoneGPX += new ImportManager.d_importDoneGPX(ImportDone);
            ImportManager.ImportDoneKML += new ImportManager.d_importDoneKML(ImportDone);
            ConfigManager.ShowUnregRestrictionMessageBox();
            // When auto-connect is set, this connects straight to the configured port and skips
            // the checks made by the Connect menu item.
            if (ConfigManager.gpsautoconnect)
                GPSinterface.Connect(ConfigManager.GPS_COM);
            // Sets up the initially selected page in the same way as a tab change: the Quick page
            // is created if it is shown, and all other pages are paused.
            tabControl1_SelectedIndexChanged(null, EventArgs.Empty);
        }

        private void MainForm_Closed(object sender, EventArgs e)
        {
            // Tracking and measurements are stopped before anything is saved, and the network,
            // measurement and GPS managers are stopped only after all saves.
            quooxTracker_TAB.StopTracker();
            MeasurementsManager.StopCurrent();
            MeasurementsManager.StopOTM();
            MeasurementsManager.SaveMeasurements();
            WaypointsManager.SaveWaypoints();
            ConfigManager.SaveConfigData();
            NetworkManager.Stop();
            MeasurementsManager.Stop();
            GPSinterface.Interpreter.Stop();
            // null matches no page, so every page and module is paused.
            SetPaused(null);
        }

        /// <summary>
        /// Only the visible page runs its timers.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The Quick page is built only on its first selection. Later selections reuse it, and
            // SetPaused skips it while it is still null.
            if (tabControl1.SelectedTab == TP_quick && quickMeasurement == null)
            {
                quickMeasurement = new GPSmeterPE_WM.Tabs.QuickMeasurement();
                quickMeasurement.Dock = DockStyle.Fill;
                TP_quick.Controls.Add(quickMeasurement);
            }
            SetPaused(tabControl1.SelectedTab);
        }

        private void SetPaused(TabPage visible)
        {
            // Each page gets Paused = false only if it is the visible one. The modules all share
            // TP_modules and so run or pause together.
            if (quickMeasurement != null) quickMeasurement.Paused = visible != TP_quick;
            trackView_TAB.Paused = visible != TP_trackview;
            summary_TAB.Paused = visible != TP_summary;
            mEdit_TAB.Paused = visible != TP_medit;
            waypoints_TAB.Paused = visible != TP_waypoints;
            warnings_TAB.Paused = visible != TP_warnings;
            precision_TAB.Paused = visible != TP_precision;
            satelliteInfo_TAB.Paused = visible != TP_satellites;
            stopwatch_TAB.Paused = visible != TP_stopwatch;
            quooxTracker_TAB.Paused = visible != TP_tracker;
            for (int i = 0; i < modules.Length; i++)
                modules[i].Paused = visible != TP_modules;
        }

        private void TP_modules_Resize(object sender, EventArgs e)
        {
            // Splits the page into 2 columns and 3 rows, and integer division drops the remainder.
            int width = TP_modules.ClientSize.Width / 2;
            int height = TP_modules.ClientSize.Height / 3;
            for (int i = 0; i < modules.Length; i++)
                modules[i].Bounds = new Rectangle((i % 2) * width, (i / 2) * height, width - 2, height - 2);
        }

        private void MI_gps_Popup(object sender, EventArgs e)
        {
            // Exactly one of Connect and Disconnect is enabled, chosen by the current connection
            // state.
            MI_gps_connect.Enabled = !GPSinterface.IsConnected;
            MI_gps_disconnect.Enabled = GPSinterface.IsConnected;
        }

        private void MI_gps_connect_Click(object sender, EventArgs e)
        {
            // When schon_gemessen is set, only the restriction message is shown and no connection
            // is tried. Otherwise the port is used only if a file exists at that path, and if none
            // does, an error box shows the port name.
            if (ConfigManager.schon_gemessen)
                ConfigManager.ShowUnregRestrictionMessageBox();
            else if (File.Exists(ConfigManager.GPS_COM))
                GPSinterface.Connect(ConfigManager.GPS_COM);
            else
                MessageBox.Show(ConfigManager.GPS_COM, ConfigManager.myLanguageManager.Translate("Error!"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }

        private void MI_gps_disconnect_Click(object sender, EventArgs e)
        {
            // Disconnecting is done by stopping the interpreter.
            GPSinterface.Interpreter.Stop();
        }

        private void MI_gps_status_Click(object sender, EventArgs e)
        {
            using (StatusForm dialog = new StatusForm())
                dialog.ShowDialog();
        }

        private void MI_measurement_Popup(object sender, EventArgs e)
        {
            Measurement current = MeasurementsManager.CurrentMeasurement;
            // Pause is enabled only for a running current measurement, Resume only for a paused
            // one, and Stop for either. With no current measurement, all three are disabled.
            MI_measurement_pause.Enabled = current != null && current.Status == Measurement.MeasurementStatus.Running;
            MI_measurement_resume.Enabled = current != null && current.Status == Measurement.MeasurementStatus.Paused;
            MI_measurement_stop.Enabled = MI_measurement_pause.Enabled || MI_measurement_resume.Enabled;
            // The submenu is rebuilt on each popup in manager order. This lets
            // MI_measurement_select_Click use an item's Index as the measurement ID, and the
            // current measurement is shown checked.
            MI_measurement_select.MenuItems.Clear();
            for (int i = 0; i < MeasurementsManager.Count; i++)
            {
                MenuItem item = new MenuItem(MeasurementsManager.Get(i).Name, new EventHandler(MI_measurement_select_Click));
                item.Checked = i == MeasurementsManager.CurrentMeasurementID;
                MI_measurement_select.MenuItems.Add(item);
            }
        }

        private void MI_measurement_new_Click(object sender, EventArgs e)
        {
            // A new measurement starts only with a 3D fix. Otherwise a warning is shown and
            // nothing is added.
            if (GPSinterface.GotFix3D)
                MeasurementsManager.AddAndStart();
            else
                MessageBox.Show(ConfigManager.myLanguageManager.Translate("No GPS fix! A GPS fix is required for starting measurements."), ConfigManager.myLanguageManager.Translate("No GPS fix"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
        }

        private void MI_measurement_pause_Click(object sender, EventArgs e)
        {
            MeasurementsManager.PauseCurrent();
        }

        private void MI_measurement_resume_Click(object sender, EventArgs e)
        {
            MeasurementsManager.ResumeCurrent();
        }

        private void MI_measurement_stop_Click(object sender, EventArgs e)
        {
            MeasurementsManager.StopCurrent();
        }

        private void MI_measurement_select_Click(object sender, EventArgs e)
        {
            // Relies on the submenu order built in MI_measurement_Popup matching the manager's
            // indices. The newly selected measurement is then fully loaded.
            MeasurementsManager.CurrentMeasurementID = ((MenuItem)sender).Index;
            MeasurementsManager.CurrentMeasurement.LoadFull();
        }

        private void MI_measurement_delete_Click(object sender, EventArgs e)
        {
            // Asks for confirmation with No as the default button. The measurement is stopped
            // before it is removed at the current ID.
            if (MeasurementsManager.CurrentMeasurement == null)
                MessageBox.Show(ConfigManager.myLanguageManager.Translate("No measurement selected!"), ConfigManager.myLanguageManager.Translate("Error!"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            else if (MessageBox.Show(MeasurementsManager.CurrentMeasurement.Name, ConfigManager.myLanguageManager.Translate("Are you sure?"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                MeasurementsManager.CurrentMeasurement.Stop(false);
                MeasurementsManager.RemoveAt(MeasurementsManager.CurrentMeasurementID);
            }
        }

        private void MI_measurement_export_Click(object sender, EventArgs e)
        {
            if (MeasurementsManager.CurrentMeasurement == null)
                MessageBox.Show(ConfigManager.myLanguageManager.Translate("No measurement selected!"), ConfigManager.myLanguageManager.Translate("Error!"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            else
            {
                MeasurementsManager.CurrentMeasurement.LoadFull(); // an unloaded one has no points to export
                saveFileDialog1.Filter = "Google Earth KML|*.kml|GPS Exchange Format GPX|*.gpx|CSV Raw Format|*.csv";
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    Measurement.Exporters[] formats = { Measurement.Exporters.KML, Measurement.Exporters.GPX, Measurement.Exporters.CSV };
                    // FilterIndex is 1-based, and the formats array must follow the filter
                    // string's order. For example, choosing the GPX filter gives FilterIndex 2,
                    // which selects formats[1], GPX.
                    MeasurementsManager.CurrentMeasurement.ExportTo(saveFileDialog1.FileName, formats[saveFileDialog1.FilterIndex - 1]);
                }
            }
        }

        private void MI_measurement_import_Click(object sender, EventArgs e)
        {
            // The import filters list GPX first, the reverse of the export order.
            openFileDialog1.Filter = "GPS Exchange Format GPX|*.gpx|Google Earth KML|*.kml";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // FilterIndex 1 reads GPX, and any other index reads KML.
                if (openFileDialog1.FilterIndex == 1)
                    ImportManager.parseGPX(openFileDialog1.FileName);
                else
                    ImportManager.parseKML(openFileDialog1.FileName);
            }
        }

        /// <summary>
        /// Imported measurements and waypoints are stored at once.
        /// </summary>
        private void ImportDone(string fromFile)
        {
            // fromFile is not used here. Both stores are saved whichever file kind was imported.
            MeasurementsManager.SaveMeasurements();
            WaypointsManager.SaveWaypoints();
        }

        private void MI_send_Popup(object sender, EventArgs e)
        {
            // Both send items are enabled only while a current position exists.
            MI_send_mail.Enabled = MI_send_sms.Enabled = GPSinterface.CurrentPosition != null;
        }

        private void MI_send_mail_Click(object sender, EventArgs e)
        {
            using (SendMailDialog dialog = new SendMailDialog())
                dialog.ShowDialog();
        }

        private void MI_send_sms_Click(object sender, EventArgs e)
        {
            using (SendSMSDialog dialog = new SendSMSDialog())
                dialog.ShowDialog();
        }

        private void MI_about_Click(object sender, EventArgs e)
        {
            // The logo is read from the embedded resource, whose name must match the assembly's
            // default namespace plus the folder and file name.
            ConfigManager.ShowAboutScreen(new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeterPE_WM._graphics.logo_64x64.gif")));
        }

        private void MI_exit_Click(object sender, EventArgs e)
        {
            // Closing raises Closed, so exiting through the menu also runs the shutdown and saving
            // in MainForm_Closed.
            this.Close();
        }
    }
}
