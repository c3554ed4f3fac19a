/*
 * Shows the warning limits kept in ConfigManager and writes the user's changes back to them. Each
 * button, checkbox or trackbar handler first updates a ConfigManager field and then calls
 * Reformat, which rebuilds every control's text, checked state and enabled state from
 * ConfigManager. The panel holds no copy of the limits of its own. The isreformatting flag stops
 * events raised by Reformat's own assignments from writing back into ConfigManager and calling
 * Reformat again.
 */
using System;
using System.Windows.Forms;
using GPSmeter_core;

namespace GPSmeterPE_WM.Tabs
{
    public partial class Warnings_TAB : UserControl
    {

        private bool paused = false;
        /// <summary>
        /// True only while Reformat runs; the CheckStateChanged and ValueChanged handlers test it,
        /// because Reformat's assignments to Checked and Value raise those same events.
        /// </summary>
        private bool isreformatting = false;

        public bool Paused
        {
            get { return paused;  }
            set { paused = value; }
        }

        /// <summary>
        /// Order matters: InitializeComponent creates the controls that LocalizeForm and Reformat
        /// then touch, and Reformat runs last to load the current limits.
        /// </summary>
        public Warnings_TAB()
        {
            InitializeComponent();
            LocalizeForm();
            Reformat();
        }

        /// <summary>
        /// Replaces each checkbox label with the translation of its English key; it changes no
        /// values or enabled states, so calling it again only relabels.
        /// </summary>
        public void LocalizeForm()
        {
            CB_warnings_battery.Text = ConfigManager.myLanguageManager.Translate("Minimum battery warning");
            CB_warnings_topalt.Text = ConfigManager.myLanguageManager.Translate("Maximum altitude warning");
            CB_warnings_topspeed.Text = ConfigManager.myLanguageManager.Translate("Maximum speed warning");
            CB_warnings_lowalt.Text = ConfigManager.myLanguageManager.Translate("Minimum altitude warning");
            CB_warnings_lowspeed.Text = ConfigManager.myLanguageManager.Translate("Minimum speed warning");
        }

        /// <summary>
        /// Rewrites every control from ConfigManager, so any handler can change a single field and
        /// then call this to bring the whole panel in line.
        /// </summary>
        private void Reformat()
        {
            isreformatting = true;
            // Concatenating with "" turns the integer into its decimal text, e.g. 120 becomes
            // "120"; whatever was typed in the box is overwritten.
            TB_warnings_lowalt.Text = "" + ConfigManager.limits_lowaltitude;
            TB_warnings_lowspeed.Text = "" + ConfigManager.limits_lowspeed;
            TB_warnings_topalt.Text = "" + ConfigManager.limits_topaltitude;
            TB_warnings_topspeed.Text = "" + ConfigManager.limits_topspeed;
            // The percentage label is built from the same value the trackbar gets, e.g. 25 gives
            // "25%".
            TXTB_warnings_battery.Text = "" + ConfigManager.limits_battery + "%";
            // The trackbar's Maximum is 100 and its Minimum the default 0, so limits_battery must
            // lie in 0 to 100; outside that range this assignment throws
            // ArgumentOutOfRangeException.
            TB_warnings_battery.Value = ConfigManager.limits_battery;

            // Each warning's activated flag sets its checkbox and enables or greys out its value
            // controls, so a limit can only be adjusted while its warning is switched on.
            if (ConfigManager.limits_battery_activated)
            {
                CB_warnings_battery.Checked = true;
                TB_warnings_battery.Enabled = true;
                TXTB_warnings_battery.Enabled = true;
            }

            else
            {
                CB_warnings_battery.Checked = false;
                TB_warnings_battery.Enabled = false;
                TXTB_warnings_battery.Enabled =false;
            }

            // For the altitude and speed limits the flag governs the four step buttons and the
            // text box together.
            if (ConfigManager.limits_lowaltitude_activated)
            {
                CB_warnings_lowalt.Checked = true;
                BTN_warnings_minus_1_lowalt.Enabled = true;
                BTN_warnings_minus_10_lowalt.Enabled = true;
                BTN_warnings_plus_1_lowalt.Enabled = true;
                BTN_warnings_plus_10_lowalt.Enabled = true;
                TB_warnings_lowalt.Enabled = true;
            }

            else
            {
                CB_warnings_lowalt.Checked = false;
                BTN_warnings_minus_1_lowalt .Enabled = false;
                BTN_warnings_minus_10_lowalt.Enabled = false;
                BTN_warnings_plus_1_lowalt.Enabled = false;
                BTN_warnings_plus_10_lowalt.Enabled =false;
                TB_warnings_lowalt.Enabled =false;
            }

            if (ConfigManager.limits_topaltitude_activated)
            {
                CB_warnings_topalt.Checked = true;
                BTN_warnings_minus_1_topalt.Enabled = true;
                BTN_warnings_minus_10_topalt.Enabled = true;
                BTN_warnings_plus_1_topalt.Enabled = true;
                BTN_warnings_plus_10_topalt.Enabled = true;
                TB_warnings_topalt.Enabled = true;
            }

            else
            {
                CB_warnings_topalt.Checked = false;
                BTN_warnings_minus_1_topalt.Enabled = false;
                BTN_warnings_minus_10_topalt.Enabled = false;
                BTN_warnings_plus_1_topalt.Enabled = false;
                BTN_warnings_plus_10_topalt.Enabled = false;
                TB_warnings_topalt.Enabled = false;
            }

            if (ConfigManager.limits_topspeed_activated)
            {
                CB_warnings_topspeed.Checked = true;
                BTN_warnings_minus_1_topspeed.Enabled = true;
                BTN_warnings_minus_10_topspeed.Enabled = true;
                BTN_warnings_plus_1_topspeed.Enabled = true;
                BTN_warnings_plus_10_topspeed.Enabled = true;
                TB_warnings_topspeed.Enabled = true;
            }

            else
            {
                CB_warnings_topspeed.Checked = false;
                BTN_warnings_minus_1_topspeed.Enabled = false;
                BTN_warnings_minus_10_topspeed.Enabled = false;
                BTN_warnings_plus_1_topspeed.Enabled = false;
                BTN_warnings_plus_10_topspeed.Enabled = false;
                TB_warnings_topspeed.Enabled = false;
            }

            if (ConfigManager.limits_lowspeed_activated)
            {
                CB_warnings_lowspeed.Checked = true;
                BTN_warnings_minus_1_lowspeed.Enabled = true;
                BTN_warnings_minus_10_lowspeed.Enabled = true;
                BTN_warnings_plus_1_lowspeed.Enabled = true;
                BTN_warnings_plus_10_lowspeed.Enabled = true;
                TB_warnings_lowspeed.Enabled = true;
            }

            else
            {
                CB_warnings_lowspeed.Checked = false;
                BTN_warnings_minus_1_lowspeed.Enabled = false;
                BTN_warnings_minus_10_lowspeed.Enabled = false;
                BTN_warnings_plus_1_lowspeed.Enabled = false;
                BTN_warnings_plus_10_lowspeed.Enabled = false;
                TB_warnings_lowspeed.Enabled = false;
            }


            // Cleared only after every Checked and Value assignment above, so events raised during
            // the rebuild are ignored by the handlers.
            isreformatting = false;

        }

        /// <summary>
        /// Each step button adds or subtracts a fixed amount from the stored limit and then
        /// redraws; no range check is applied, so a top speed of 5 after -10 becomes -5.
        /// </summary>
        private void BTN_warnings_plus_1_topspeed_Click(object sender, EventArgs e)
        {
            ConfigManager.limits_topspeed = ConfigManager.limits_topspeed + 1;
            Reformat();
        }

        private void BTN_warnings_plus_10_topspeed_Click(object sender, EventArgs e)
        {
            ConfigManager.limits_topspeed = ConfigManager.limits_topspeed + 10;
            Reformat();
        }

        private void BTN_warnings_minus_10_topspeed_Click(object sender, EventArgs e)
        {
            ConfigManager.limits_topspeed = ConfigManager.limits_topspeed - 10;
            Reformat();
        }

        private void BTN_warnings_minus_1_topspeed_Click(object sender, EventArgs e)
        {
            ConfigManager.limits_topspeed = ConfigManager.limits_topspeed - 1;
            Reformat();
        }

        /// <summary>
        /// The top altitude buttons use the same steps of 1 and 10 on limits_topaltitude.
        /// </summary>
        private void BTN_warnings_plus_1_topalt_Click(object sender, EventArgs e)
        {
            ConfigManager.limits_topaltitude = ConfigManager.limits_topaltitude + 1;
            Reformat();
        }

        private void BTN_warnings_plus_10_topalt_Click(object sender, EventArgs e)
        {
            ConfigManager.limits_topaltitude = ConfigManager.limits_topaltitude + 10;
            Reformat();
        }

        private void BTN_warnings_minus_10_topalt_Click(object sender, EventArgs e)
        {
            ConfigManager.limits_topaltitude = ConfigManager.limits_topaltitude - 10;
            Reformat();
        }

        private void BTN_warnings_minus_1_topalt_Click(object sender, EventArgs e)
        {
            ConfigManager.limits_topaltitude = ConfigManager.limits_topaltitude - 1;
            Reformat();
        }

        /// <summary>
        /// The low speed buttons follow the same pattern on limits_lowspeed.
        /// </summary>
        private void BTN_warnings_plus_1_lowspeed_Click(object sender, EventArgs e)
        {
            ConfigManager.limits_lowspeed = ConfigManager.limits_lowspeed + 1;
            Reformat();
        }

        private void BTN_warnings_plus_10_lowspeed_Click(object sender, EventArgs e)
        {
            ConfigManager.limits_lowspeed = ConfigManager.limits_lowspeed + 10;
            Reformat();
        }

        private void BTN_warnings_minus_10_lowspeed_Click(object sender, EventArgs e)
        {
            ConfigManager.limits_lowspeed = ConfigManager.limits_lowspeed - 10;
            Reformat();
        }

        private void BTN_warnings_minus_1_lowspeed_Click(object sender, EventArgs e)
        {
            ConfigManager.limits_lowspeed = ConfigManager.limits_lowspeed - 1;
            Reformat();
        }

        /// <summary>
        /// The low altitude buttons follow the same pattern on limits_lowaltitude.
        /// </summary>
        private void BTN_warnings_plus_1_lowalt_Click(object sender, EventArgs e)
        {
            ConfigManager.limits_lowaltitude = ConfigManager.limits_lowaltitude + 1;
            Reformat();
        }

        private void BTN_warnings_plus_10_lowalt_Click(object sender, EventArgs e)
        {
            ConfigManager.limits_lowaltitude = ConfigManager.limits_lowaltitude + 10;
            Reformat();
        }

        private void BTN_warnings_minus_10_lowalt_Click(object sender, EventArgs e)
        {
            ConfigManager.limits_lowaltitude = ConfigManager.limits_lowaltitude - 10;
            Reformat();
        }

        private void BTN_warnings_minus_1_lowalt_Click(object sender, EventArgs e)
        {
            ConfigManager.limits_lowaltitude = ConfigManager.limits_lowaltitude - 1;
            Reformat();
        }

        /// <summary>
        /// Copies the checkbox into the activated flag, then redraws so the matching buttons and
        /// text box follow the new state; the guard skips the event when Reformat itself set
        /// Checked.
        /// </summary>
        private void CB_warnings_topspeed_CheckStateChanged(object sender, EventArgs e)
        {
            if (!isreformatting)
            {
                ConfigManager.limits_topspeed_activated = CB_warnings_topspeed.Checked;
                Reformat();
            }
        }

        /// <summary>
        /// Same pattern for the top altitude warning.
        /// </summary>
        private void CB_warnings_topalt_CheckStateChanged(object sender, EventArgs e)
        {
            if (!isreformatting)
            {
                ConfigManager.limits_topaltitude_activated = CB_warnings_topalt.Checked;
                Reformat();
            }
        }

        /// <summary>
        /// Same pattern for the battery warning; here the trackbar and percentage box are enabled
        /// or disabled.
        /// </summary>
        private void CB_warnings_battery_CheckStateChanged(object sender, EventArgs e)
        {
            if (!isreformatting)
            {
                ConfigManager.limits_battery_activated = CB_warnings_battery.Checked;
                Reformat();
            }
        }

        /// <summary>
        /// Same pattern for the low altitude warning.
        /// </summary>
        private void CB_warnings_lowalt_CheckStateChanged(object sender, EventArgs e)
        {
            if (!isreformatting)
            {
                ConfigManager.limits_lowaltitude_activated = CB_warnings_lowalt.Checked;
                Reformat();
            }
        }

        /// <summary>
        /// Moving the trackbar stores its value, e.g. 30, and Reformat then shows "30%"; when
        /// Reformat sets Value itself, the guard keeps this handler from storing it again.
        /// </summary>
        private void TB_warnings_battery_ValueChanged(object sender, EventArgs e)
        {
            if (!isreformatting)
            {
                ConfigManager.limits_battery = TB_warnings_battery.Value;
                Reformat();
            }
        }

        /// <summary>
        /// Same pattern for the low speed warning, the last of the five checkboxes.
        /// </summary>
        private void CB_warnings_lowspeed_CheckStateChanged(object sender, EventArgs e)
        {
            if (!isreformatting)
            {
                ConfigManager.limits_lowspeed_activated = CB_warnings_lowspeed.Checked;
                Reformat();
            }
        }
    }
}
