/*
 * Shows the waypoints held by WaypointsManager either as a list or as a detail panel with a
 * compass, distance, bearing and ETA for the current waypoint. A one-second timer drives the
 * display. On each tick it brings the panel for the current mode to the front, writes the status
 * line, updates the compass and labels, and rebuilds the list whenever the manager's count and the
 * list's count differ. Selecting an item in the list sets WaypointsManager.CurrentWaypointID, and
 * ReformatIcons reads that state to enable or disable buttons and menu items. Add, edit and delete
 * open modal dialogs and then call Refill, so the list indices keep matching the manager's
 * indices.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;

using GPSmeter_core;
using GPSmeter_core.Controls;
using GeoFramework;

namespace GPSmeterPE_WM.Tabs
{
    public partial class Waypoints_TAB : UserControl
    {
        /// <summary>
        /// Selects which panel the timer tick brings to the front; changing it has no visible
        /// effect until the next tick.
        /// </summary>
        private enum Mode
        {
            ListView = 0,
            DetailedView = 1
        }
        /// <summary>
        /// Checked for null by Dispose; nothing here assigns it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Set by BTN_switch_Click and by a key press in the list; myTime_Tick forces it back to
        /// ListView when no waypoint is current.
        /// </summary>
        private Mode myMode = Mode.ListView;
        private bool paused = false;
        /// <summary>
        /// Counts the dots in the loading animation; it cycles 1, 2, 3, 1… because it wraps from 4
        /// back to 1.
        /// </summary>
        private int counter = 0;

        /// <summary>
        /// InitializeComponent must run first, because LocalizeForm and the lines after it write to
        /// the controls it creates.
        /// </summary>
        public Waypoints_TAB()
        {
            InitializeComponent();
            LocalizeForm();

            // Brings the list to the front so the first frame matches the initial Mode.ListView
            // before any tick runs.
            listView1.BringToFront();

            // The ETA caption is set literally here; LocalizeForm does not translate it.
            LBL_eta_text.Text = "ETA";
            compass_CTRL1.MyMode = Compass_CTRL.Mode.Custom;
            compass_CTRL1.Border = false;

            // Sets the initial enabled state from whichever waypoint the manager already has
            // selected.
            ReformatIcons();
        }

        /// <summary>
        /// Public, so it can be called again to retranslate captions; it covers only the labels and
        /// menu items listed here.
        /// </summary>
        public void LocalizeForm()
        {
            LBL_bearing_text.Text = ConfigManager.myLanguageManager.Translate("Bearing");
            LBL_distance_text.Text = ConfigManager.myLanguageManager.Translate("Distance");
            CMI_add.Text = ConfigManager.myLanguageManager.Translate("Add");
            CMI_delete.Text = ConfigManager.myLanguageManager.Translate("Delete");
            CMI_edit.Text = ConfigManager.myLanguageManager.Translate("Edit");
            MI_exportall.Text = ConfigManager.myLanguageManager.Translate("Export all");
            MI_exportcurrent.Text = ConfigManager.myLanguageManager.Translate("Export");
        }

        /// <summary>
        /// Rebuilds the items and both image lists from WaypointsManager in index order, so an
        /// item's position equals its waypoint index. Index 0 of each list is the logo. A waypoint
        /// with an image appends it to both lists, so the indices stay aligned. Example: A has an
        /// image, B has none, C has an image, giving image indices 1, 0 and 2. Image sizes are
        /// 64/32 on VGA and 32/16 otherwise.
        /// </summary>
        private void Refill()
        {
            // Suspends redraws while the items are cleared and re-added; the matching EndUpdate
            // comes after the loop.
            listView1.BeginUpdate();
            listView1.Items.Clear();
            IL_dummy.Dispose();
            IL_dummy = new ImageList();
            IL_dummy2.Images.Clear();
            if (ConfigManager.IsVGA)
            {
                IL_dummy.ImageSize = new Size(64, 64);
                IL_dummy2.ImageSize = new Size(32, 32);
            }
            else
            {
                IL_dummy.ImageSize = new Size(32, 32);
                IL_dummy2.ImageSize = new Size(16, 16);
            }
            listView1.LargeImageList = IL_dummy;
            listView1.SmallImageList = IL_dummy2;
            // Added before any waypoint image so that it occupies index 0, the fallback used
            // below.
            IL_dummy.Images.Add(new Bitmap(
                Assembly.GetExecutingAssembly().GetManifestResourceStream(
                "GPSmeterPE_WM._graphics.logo_64x64.gif")));
            IL_dummy2.Images.Add(new Bitmap(
                Assembly.GetExecutingAssembly().GetManifestResourceStream(
                "GPSmeterPE_WM._graphics.logo_64x64.gif")));

            for (int i = 0; i < WaypointsManager.Count; i++)
            {
                ListViewItem tmpLvI = new ListViewItem(WaypointsManager.Get(i).Name);
                listView1.Items.Add(tmpLvI);
                if (WaypointsManager.Get(i).Image != null)
                {
                    IL_dummy.Images.Add(WaypointsManager.Get(i).Image);
                    IL_dummy2.Images.Add(WaypointsManager.Get(i).Image);
                    tmpLvI.ImageIndex = IL_dummy.Images.Count - 1;
                }
                else
                    tmpLvI.ImageIndex = 0;
                // Reselects the current waypoint so the highlight survives the rebuild.
                if (i == WaypointsManager.CurrentWaypointID)
                    tmpLvI.Selected = true;
            }
            listView1.EndUpdate();
            
        }

        /// <summary>
        /// Refills after the dialog closes, whatever its result.
        /// </summary>
        private void CMI_add_Click(object sender, EventArgs e)
        {
            AddEditWaypointForm p = new AddEditWaypointForm();
            p.ShowDialog();
            Refill();
        }
        private void CMI_edit_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedIndices.Count > 0)
            {
                // Passes the list index as the waypoint index; this relies on Refill keeping both
                // orders the same.
                AddEditWaypointForm p = new AddEditWaypointForm(listView1.SelectedIndices[0]);
                p.ShowDialog();
                Refill();
            }
        }
        private void CMI_delete_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedIndices.Count > 0)
            {
                // Button2, "No", is the default choice, so an accidental confirm does not delete.
                DialogResult result = MessageBox.Show(
                    ConfigManager.myLanguageManager.Translate("Do you really want to delete this waypoint?"),
                    ConfigManager.myLanguageManager.Translate("Are you sure?"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (result == DialogResult.Yes)
                {
                    WaypointsManager.RemoveAt(listView1.SelectedIndices[0]);
                    Refill();
                }
            }

        }

        /// <summary>
        /// On unpause it runs one tick at once, so the display is current before the timer fires
        /// again one second later.
        /// </summary>
        public bool Paused
        {
            get { return paused; }
            set
            {
                paused = value;
                if (!paused) myTime_Tick(null, EventArgs.Empty);
                compass_CTRL1.Paused = paused;
                myTimer.Enabled = !paused;
            }
        }

        /// <summary>
        /// Edit, delete and export-current need a current waypoint; export-all and the view toggle
        /// need at least one waypoint.
        /// </summary>
        private void ReformatIcons()
        {
            if (WaypointsManager.CurrentWaypoint != null)
            {
                BTN_delete.Enabled = true;
                CMI_delete.Enabled = true;
                BTN_edit.Enabled = true;
                CMI_edit.Enabled = true;
                MI_exportcurrent.Enabled = true;
            }
            else
            {
                BTN_delete.Enabled = false;
                CMI_delete.Enabled = false;
                BTN_edit.Enabled = false;
                CMI_edit.Enabled = false;
                MI_exportcurrent.Enabled = false;
            }
            if (WaypointsManager.Count == 0)
            {
                MI_exportall.Enabled = false;
                BTN_switchlisticonview.Enabled = false;
            }
            else
            {
                MI_exportall.Enabled = true;
                BTN_switchlisticonview.Enabled = true;
            }
        }

        /// <summary>
        /// The order matters. The mode is corrected first, then the panel is brought forward, then
        /// the status is written, and the list is rebuilt last.
        /// </summary>
        private void myTime_Tick(object sender, System.EventArgs e)
        {
            if (WaypointsManager.CurrentWaypoint == null && myMode == Mode.DetailedView) myMode = Mode.ListView;

            // Detail view can be entered by button only with a current waypoint and a 2D fix.
            if (WaypointsManager.CurrentWaypoint != null && GPSinterface.GotFix2D)
                BTN_switch.Enabled = true;
            else
                BTN_switch.Enabled = false;
            if (myMode == Mode.ListView) listView1.BringToFront();
            if (myMode == Mode.DetailedView) PNL_detail.BringToFront();

            // While loading, the status shows the translated text followed by 1 to 3 dots and the
            // rest of the display logic is skipped.
            if (WaypointsManager.IsLoading)
            {
                counter++;
                if (counter == 4) counter = 1;
                LBL_status.Text = ConfigManager.myLanguageManager.Translate("Loading waypoints");
                for (int i = 0; i < counter; i++)
                    LBL_status.Text += ".";
            }
            else
            {
                if (WaypointsManager.CurrentWaypoint == null)
                    LBL_status.Text = "- " + ConfigManager.myLanguageManager.Translate("No waypoint selected") + " -";
                else
                {
                    // Without a current position, both modes show "No GPS fix" instead of figures.
                    if (WaypointsManager.CurrentWaypoint != null && GPSinterface.CurrentPosition != null)
                    {
                        if (myMode == Mode.ListView)
                        {
                            Waypoint myWp = WaypointsManager.CurrentWaypoint;
                            Position pos0 = myWp.Position;
                            Distance dist = GPSinterface.CurrentPosition.DistanceTo(pos0);
                            Azimuth azi = GPSinterface.CurrentPosition.BearingTo(pos0);

                            // Produces text such as "Distance: … | Bearing: NE (45°)", with the
                            // degrees rounded by Math.Round.
                            LBL_status.Text = ConfigManager.myLanguageManager.Translate("Distance") + ": " + 
                                MeasurementsManager.FormatLength(dist, true, false) + " | " + 
                                ConfigManager.myLanguageManager.Translate("Bearing") + ": " +
                                azi.ToString() + " (" + Math.Round(azi.DecimalDegrees) + "°)";
                        }
                        if (myMode == Mode.DetailedView)
                        {
                            Waypoint myWp = WaypointsManager.CurrentWaypoint;
                            TimeSpan eta = TimeSpan.Zero;
                            // ETA stays TimeSpan.Zero when the speed is not positive, and that
                            // zero is what shows "stopped" below.
                            if (GPSinterface.CurrentSpeed.Value > 0)
                                eta = myWp.Position.TimeTo(GPSinterface.CurrentPosition, GPSinterface.CurrentSpeed);

                            Position pos0 = myWp.Position;
                            Distance dist = GPSinterface.CurrentPosition.DistanceTo(pos0);
                            Azimuth azi = GPSinterface.CurrentPosition.BearingTo(pos0);

                            // A negative bearing leaves the compass heading at its last value.
                            if (GPSinterface.CurrentBearing >= 0)
                                compass_CTRL1.SetHeading((int)GPSinterface.CurrentBearing);
                            compass_CTRL1.SetBearing((int)azi.DecimalDegrees);
                            compass_CTRL1.SetDistance(MeasurementsManager.FormatLength(dist, true, false));
                            compass_CTRL1.SetETA(eta);

                            LBL_distance.Text = MeasurementsManager.FormatLength(dist, true, false);
                            // The degrees are truncated by the int cast, so 89.6° shows 89° here
                            // but 90° in the list-view status.
                            LBL_bearing.Text = (int)azi.DecimalDegrees + "°";

                            if (eta != TimeSpan.Zero)
                                LBL_eta.Text = MeasurementsManager.FormatTimespan(eta, false);
                            else
                                LBL_eta.Text = "- " + ConfigManager.myLanguageManager.Translate("stopped") + " -";

                            LBL_status.Text = ConfigManager.myLanguageManager.Translate("Waypoint") + " " + myWp.Name;
                        }
                    }
                    else LBL_status.Text = "- " + ConfigManager.myLanguageManager.Translate("No GPS fix") + " -";
                }
            }

            // Catches waypoints that arrive from a background load; a change that leaves the count
            // unchanged is not caught here, which is why the edit handlers refill directly.
            if (WaypointsManager.Count != listView1.Items.Count)
                Refill();
        }

        /// <summary>
        /// The toolbar buttons reuse the context-menu handlers so both paths behave the same.
        /// </summary>
        private void BTN_add_Click(object sender, EventArgs e)
        {
            CMI_add_Click(sender, e);
        }
        private void BTN_edit_Click(object sender, EventArgs e)
        {
            CMI_edit_Click(sender, e);
        }
        private void BTN_delete_Click(object sender, EventArgs e)
        {
            CMI_delete_Click(sender, e);
        }


        /// <summary>
        /// Only flips the mode; the panel actually switches on the next timer tick.
        /// </summary>
        private void BTN_switch_Click(object sender, EventArgs e)
        {
            switch (myMode)
            {
                case Mode.DetailedView:
                    myMode = Mode.ListView;
                    break;
                case Mode.ListView:
                    myMode = Mode.DetailedView;
                    break;
                default:
                    myMode = Mode.ListView;
                    break;
            }                
        }

        /// <summary>
        /// Sets the current waypoint to -1 when nothing is selected, which disables edit, delete
        /// and export-current.
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView1.SelectedIndices.Count > 0)
                WaypointsManager.CurrentWaypointID = listView1.SelectedIndices[0];
            else
                WaypointsManager.CurrentWaypointID = -1;
            ReformatIcons();
        }

        /// <summary>
        /// Any key press while an item is selected opens the detail view.
        /// </summary>
        private void listView1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (listView1.SelectedIndices.Count > 0 && myMode != Mode.DetailedView)
                myMode = Mode.DetailedView;
        }

        /// <summary>
        /// Gives the main panel the height left below the button row, separator and status label.
        /// Example: 176 − 2·2 − 32 − 1 − 12 = 127.
        /// </summary>
        private void Waypoints_TAB_Resize(object sender, EventArgs e)
        {
            PNL_main.Height = this.Height - 2 * BTN_add.Location.Y - BTN_add.Height - PNL_separator.Height - LBL_status.Height;
        }

        /// <summary>
        /// FilterIndex is 1-based in the order of the filter string: 1 is KML, 2 is GPX and 3 is
        /// CSV. A false result shows no message at all.
        /// </summary>
        private void MI_exportcurrent_Click(object sender, EventArgs e)
        {
            if (WaypointsManager.CurrentWaypoint != null)
            {
                saveFileDialog1.Filter = "Google Earth KML|*.kml|GPS Exchange Format GPX|*.gpx|CSV Raw Format|*.csv";
                DialogResult result = saveFileDialog1.ShowDialog();
                if (result == DialogResult.OK)
                {
                    bool done = false;
                    if (saveFileDialog1.FilterIndex == 1)
                        done = WaypointsManager.CurrentWaypoint.ExportTo(saveFileDialog1.FileName, Waypoint.Exporters.KML);
                    if (saveFileDialog1.FilterIndex == 2)
                        done = WaypointsManager.CurrentWaypoint.ExportTo(saveFileDialog1.FileName, Waypoint.Exporters.GPX);
                    if (saveFileDialog1.FilterIndex == 3)
                        done = WaypointsManager.CurrentWaypoint.ExportTo(saveFileDialog1.FileName, Waypoint.Exporters.CSV);
                    if (done)
                        MessageBox.Show(ConfigManager.myLanguageManager.Translate("Waypoint export successfully done."),
                            ConfigManager.myLanguageManager.Translate("Export done!"),
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// Uses the same filter mapping as the single export but writes every waypoint through
        /// WaypointsManager.ExportAllTo.
        /// </summary>
        private void MI_exportall_Click(object sender, EventArgs e)
        {
            if (WaypointsManager.Count > 0)
            {
                saveFileDialog1.Filter = "Google Earth KML|*.kml|GPS Exchange Format GPX|*.gpx|CSV Raw Format|*.csv";
                DialogResult result = saveFileDialog1.ShowDialog();
                if (result == DialogResult.OK)
                {
                    bool done = false;
                    if (saveFileDialog1.FilterIndex == 1)
                        done = WaypointsManager.ExportAllTo(saveFileDialog1.FileName, Waypoint.Exporters.KML);
                    if (saveFileDialog1.FilterIndex == 2)
                        done = WaypointsManager.ExportAllTo(saveFileDialog1.FileName, Waypoint.Exporters.GPX);
                    if (saveFileDialog1.FilterIndex == 3)
                        done = WaypointsManager.ExportAllTo(saveFileDialog1.FileName, Waypoint.Exporters.CSV);
                    if (done)
                        MessageBox.Show(ConfigManager.myLanguageManager.Translate("Waypoint export successfully done."),
                            ConfigManager.myLanguageManager.Translate("Export done!"),
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// Toggles between LargeIcon and List; any other view falls back to LargeIcon.
        /// </summary>
        private void BTN_switchlisticonview_Click(object sender, EventArgs e)
        {
            switch (listView1.View)
            {
                case View.LargeIcon:
                    listView1.View = View.List;
                    break;
                case View.List:
                    listView1.View = View.LargeIcon;
                    break;
                default:
                    listView1.View = View.LargeIcon;
                    break;
            }
        }
    }
}
