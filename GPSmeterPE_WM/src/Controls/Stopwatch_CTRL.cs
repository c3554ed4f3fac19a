/*
 * Implements a stopwatch control. A 1 ms timer recomputes the elapsed time from
 * Environment.TickCount, and FillData writes it to the time and millisecond labels. Each button
 * handler changes the timer or split state and then calls ReformatButtons, which enables only the
 * buttons valid for that state. In split mode the timer keeps running, the main labels stay
 * frozen, and LBL_full shows the live time with milliseconds.
 */
using System;
using System.Windows.Forms;

namespace GPSmeterPE_WM.Controls {
    public partial class Stopwatch_CTRL : UserControl {
        bool paused = false;
        public bool Paused {
            get { return paused; }
            // Clearing the flag redraws the labels from myTS. Setting it only stores the value.
            set { paused = value; 
            if (!paused) FillData(); }
        }
        public Stopwatch_CTRL() {
            InitializeComponent();
            myTS = new TimeSpan(0);
            FillData();
            ReformatButtons();
        }
        private void FillData() {
            LBL_T.Text = FormatTimespan(myTS);
            LBL_MS.Text = myTS.Milliseconds + "ms";
        }
        /// <summary>
        /// myTS is the elapsed time, startTicks is the TickCount when timing began, and split
        /// freezes the main labels while timing goes on.
        /// </summary>
        TimeSpan myTS = TimeSpan.Zero;
        int startTicks = 0;
        bool split = false;
        
        /// <summary>
        /// Each field is padded to two digits, so 1 h 5 min 7 s gives "01:05.07s".
        /// </summary>
        public static string FormatTimespan(TimeSpan dt) {
            string rt = "";
            if (dt.Hours < 10) rt = "0" + dt.Hours + ":";
            else rt = dt.Hours + ":";
            if (dt.Minutes < 10) rt += "0" + dt.Minutes + ".";
            else rt += dt.Minutes + ".";
            if (dt.Seconds < 10) rt += "0" + dt.Seconds + "s";
            else rt += dt.Seconds + "s";
            return rt;
        }
        /// <summary>
        /// Milliseconds are padded to three digits, so 1 h 5 min 7 s 45 ms gives "01:05:07.045ms".
        /// </summary>
        public static string FormatTimespanWithMiliseconds(TimeSpan dt) {
            string rt = "";
            if (dt.Hours < 10) rt = "0" + dt.Hours + ":";
            else rt = dt.Hours + ":";
            if (dt.Minutes < 10) rt += "0" + dt.Minutes + ":";
            else rt += dt.Minutes + ":";
            if (dt.Seconds < 10) rt += "0" + dt.Seconds + ".";
            else rt += dt.Seconds + ".";
            if (dt.Milliseconds < 10) rt += "00" + dt.Milliseconds + "ms";
            else if (dt.Milliseconds < 100) rt += "0" + dt.Milliseconds + "ms";
            else rt += dt.Milliseconds + "ms";

            return rt;
        }
        private void myTimer_Tick(object sender, EventArgs e) {
            try {
                // Elapsed time is recomputed from the start tick on every tick rather than added
                // up, so late or skipped ticks don't cause drift.
                myTS = TimeSpan.FromMilliseconds(Environment.TickCount - startTicks);
                if (!split) {
                    FillData();
                    LBL_full.Text = "";
                } else LBL_full.Text = FormatTimespanWithMiliseconds(myTS);
            }
            catch (Exception) { }
           
        }
        private void ReformatButtons() {
            BTN_start.Enabled = true;
            BTN_reset.Enabled = true;
            BTN_pause.Enabled = true;
            BTN_stop.Enabled = true;
            if (myTimer.Enabled) {
                BTN_start.Enabled = false;
                BTN_reset.Enabled = false;

                if (split) {
                    BTN_start.Enabled = true;
                    BTN_pause.Enabled = false;
                }

            } else {
                BTN_stop.Enabled = false;
                BTN_pause.Enabled = false;
                // When stopped, start is offered only at zero time, and reset only after time has
                // been recorded.
                if (myTS != TimeSpan.Zero) BTN_start.Enabled = false;
                else BTN_reset.Enabled = false;
            }

        }
        private void BTN_start_Click(object sender, EventArgs e) {
            // Leaving split keeps the original startTicks, because timing never stopped.
            if (split) split = false;
            else startTicks = Environment.TickCount;
            myTimer.Enabled = true;
            ReformatButtons();
        }

        private void BTN_pause_Click(object sender, EventArgs e) {
            split = true;
            ReformatButtons();
        }

        private void BTN_stop_Click(object sender, EventArgs e) {
            myTimer.Enabled = false;
            split = false;
            FillData();
            LBL_full.Text = "";
            ReformatButtons();
        }

        private void BTN_reset_Click(object sender, EventArgs e) {
            myTS = new TimeSpan(0);
            FillData();
            ReformatButtons();
        }
    }
}
