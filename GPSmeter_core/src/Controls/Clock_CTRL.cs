/*
 * Shows a time and date, centred, each with a one-pixel white shadow. A one-second timer calls the
 * tick handler. The Paused setter starts and stops that timer. In Live mode the tick passes
 * DateTime.Now to SetDateTime, which stores it in myDt and invalidates the control, so OnPaint
 * redraws from myDt. In Custom mode ticks change nothing, and only outside calls to SetDateTime
 * change what is shown. Each paint is built in an offscreen bitmap and copied to the screen in one
 * call.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace GPSmeter_core.Controls
{
    public class Clock_CTRL : GPSControl
    {
        /// <summary>
        /// Live follows the system clock on every tick, while Custom keeps whatever value
        /// SetDateTime last stored.
        /// </summary>
        public enum Mode
        {
            Live,
            Custom
        }
        private Mode myMode = Mode.Live;
        public Mode MyMode
        {
            get { return myMode; }
            set { myMode = value; }
        }

        /// <summary>
        /// InitializeComponent gives it a 1000 ms interval but does not enable it, so it runs only
        /// after Paused is set to false.
        /// </summary>
        private System.Windows.Forms.Timer myTimer;
        private DateTime myDt = DateTime.Now;
        /// <summary>
        /// Starting font sizes in points. OnPaint resets them to 8 and 16 before shrinking, so a
        /// control that gets wider lets the text grow back.
        /// </summary>
        private Single datesize = 8;
        private Single timesize = 16;
        private System.ComponentModel.IContainer components = null;

        public Clock_CTRL()
        {
            InitializeComponent();
        }
        public override bool Paused
        {
            get
            {
                return base.Paused;
            }
            set
            {
                base.Paused = value;
                // Unpausing runs one tick at once, so the display is current without waiting up to
                // a second for the first timer tick.
                if (!this.Paused) myTimer_Tick(null, EventArgs.Empty);
                myTimer.Enabled = !this.Paused;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Image img = new Bitmap(this.Width, this.Height);
            Graphics gfx = Graphics.FromImage(img);
            datesize = 8;
            timesize = 16;
            Font font_mini = new Font(FontFamily.GenericSansSerif, datesize, FontStyle.Regular);
            Font font_small = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            Font font_Time = new Font(FontFamily.GenericSansSerif, timesize, FontStyle.Bold);

            Color myConfigForeColor = this.ForeColor;

            gfx.FillRectangle(new SolidBrush(this.BackColor), 0, 0, this.Width - 1, this.Height - 1);
            gfx.DrawRectangle(new Pen(this.ForeColor), 0, 0, this.Width - 1, this.Height - 1);

            gfx.DrawString(ConfigManager.myLanguageManager.Translate("Clock").ToUpper(), font_small, new SolidBrush(Color.White), 3, 2);
            gfx.DrawString(ConfigManager.myLanguageManager.Translate("Clock").ToUpper(), font_small, new SolidBrush(myConfigForeColor), 2, 1);

            string sTime = myDt.ToLongTimeString();
            SizeF szTime = gfx.MeasureString(sTime, font_Time);
            // Shrinks the time font half a point at a time until the text fits in 95% of the
            // width, or the size reaches 1 point. For example, on a 100-pixel control the time
            // must measure at most 95 pixels.
            while (szTime.Width > this.Width * 0.95 && timesize > 1)
            {
                timesize -= 0.5f;
                font_Time.Dispose();
                font_Time = new Font(FontFamily.GenericSansSerif, timesize, FontStyle.Bold);
                szTime = gfx.MeasureString(sTime, font_Time);
            }
            string sDate = myDt.ToLongDateString();
            SizeF szDate = gfx.MeasureString(sDate, font_mini);
            while (szDate.Width > this.Width * 0.95 && datesize > 1)
            {
                datesize -= 0.5f;
                font_mini.Dispose();
                font_mini = new Font(FontFamily.GenericSansSerif, datesize, FontStyle.Regular);
                szDate = gfx.MeasureString(sDate, font_mini);
            }

            // Time and date form one block centred vertically, with top = (Height - timeHeight -
            // dateHeight) / 2 and the date starting timeHeight below. Each string is drawn first
            // in white, nudged by a pixel, then in ForeColor on top.
            gfx.DrawString(sTime, font_Time, new SolidBrush(Color.White), (int)((this.Width - szTime.Width) / 2) + 1, (int)((this.Height - szTime.Height - szDate.Height) / 2) - 1);
            gfx.DrawString(sTime, font_Time, new SolidBrush(myConfigForeColor), (int)((this.Width - szTime.Width) / 2), (int)((this.Height - szTime.Height - szDate.Height) / 2));

            gfx.DrawString(sDate, font_mini, new SolidBrush(Color.White), (int)((this.Width - szDate.Width) / 2) + 1, (int)((this.Height - szTime.Height - szDate.Height) / 2) + szTime.Height + 1);
            gfx.DrawString(sDate, font_mini, new SolidBrush(myConfigForeColor), (int)((this.Width - szDate.Width) / 2), (int)((this.Height - szTime.Height - szDate.Height) / 2) + szTime.Height);

            e.Graphics.DrawImage(img, 0, 0);

            font_mini.Dispose();
            font_small.Dispose();
            font_Time.Dispose();

            gfx.Dispose();
            img.Dispose();
        }
        /// <summary>
        /// Left empty because the bitmap drawn in OnPaint covers the whole control, so no separate
        /// background erase is needed.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
        public void SetDateTime(DateTime dt)
        {
            myDt = dt;
            this.Invalidate();
        }
        private void myTimer_Tick(object sender, EventArgs e)
        {
            // Ticks in Custom mode are ignored, which keeps a set value on screen.
            if (MyMode == Mode.Live) this.SetDateTime(DateTime.Now);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();

            }
            // The timer is disposed on every call, whether or not disposing is true.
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
            this.myTimer = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // myTimer
            // 
            this.myTimer.Interval = 1000;
            this.myTimer.Tick += new System.EventHandler(this.myTimer_Tick);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
