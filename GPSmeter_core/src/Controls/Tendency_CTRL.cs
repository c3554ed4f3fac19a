/*
 * Shows the current vertical speed or acceleration as a two-sided segment bar. Positive readings
 * light up to Steps green segments on one side, negative readings red segments on the other, and a
 * filled center block marks exactly zero. Each second the timer reads the value from GPSinterface
 * and scales it to a whole number of steps against the largest positive or negative reading seen.
 * Both extremes shrink by 10% every 60 ticks so the scale can recover after a peak. Resuming from
 * Paused runs one tick at once, and the timer then runs only while not paused.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using GeoFramework;

namespace GPSmeter_core.Controls
{
    public class Tendency_CTRL : GPSControl
    {
        public enum Orientation
        {
            Vertical,
            Horizontal
        }
        private Orientation myOrientation = Orientation.Vertical;

        public enum Mode
        {
            VerticalSpeed,
            Acelleration
        }
        private Mode myMode = Mode.VerticalSpeed;
        /// <summary>
        /// Read afresh on every access, so a single tick may query GPSinterface several times.
        /// </summary>
        private double CurrentValue
        {
            get
            {
                if (myMode == Mode.Acelleration) return GPSinterface.CurrentAcceleration.Value;
                else if (myMode == Mode.VerticalSpeed) return GPSinterface.CurrentVerticalSpeed.Value;
                else return 0;
            }
        }

        private System.Windows.Forms.Timer myTimer;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Segments per side; the control is divided into 2*Steps+1 cells, one for each step on
        /// each side plus the center.
        /// </summary>
        private int totalSteps = 9;

        private int value = 0;      // negative or positive step

        private double max = 0;     // store for automatic calculation
        private double min = 0;     // store for automatic calculation

        private int seccounter = 0; // v-speed scale is reduced slowly

        public Tendency_CTRL()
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
                if (!Paused) myTimer_Tick(null, EventArgs.Empty);
                myTimer.Enabled = !Paused;
            }
        }

        public Orientation MyOrientation
        {
            get
            {
                return myOrientation;
            }
            set
            {
                myOrientation = value;
                Invalidate();
            }
        }

        public Mode MyMode
        {
            get
            {
                return myMode;
            }
            set
            {
                myMode = value;
            }
        }

        public int Steps
        {
            get
            {
                return totalSteps;
            }
            set
            {
                totalSteps = value;
            }
        }
        
        public int Value
        {
            get
            {
                return value;
            }
            set
            {
                // Setting Value repaints at once, but the next tick recomputes value from the GPS
                // reading and overwrites it.
                this.value = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Image offscreenImage = new Bitmap(Width, Height);
            Graphics offg = Graphics.FromImage(offscreenImage);
            
            offg.Clear(BackColor);

            // Cell size in pixels by integer division; e.g. Height 195 with 9 steps gives 195/19 =
            // 10, and the remaining 15 pixels go to the center block.
            int factor = Height / (totalSteps * 2 + 1);
            if (myOrientation == Orientation.Horizontal)
                factor = Width / (totalSteps * 2 + 1);

            Color c;
            for (int x = 1; x <= totalSteps; x++)
            {
                if (myOrientation == Orientation.Vertical)
                {
                    // Positive step x is lit once value reaches x. In vertical layout the steps
                    // stack upward from the center: step 1 at y = (Steps-1)*factor, the last step
                    // at y 0.
                    if (value >= x) c = Color.Green;
                    else c = BackColor;
                    offg.FillRectangle(new SolidBrush(c), 0, totalSteps * factor - x * factor, Width, factor);
                    offg.DrawRectangle(new Pen(ForeColor), 0, totalSteps * factor - x * factor, Width, factor);
                    // Negative step x is lit when value is -x or lower, so the red bar grows
                    // downward from the center.
                    if (value <= x * -1) c = Color.Red;
                    else c = BackColor;
                    offg.FillRectangle(new SolidBrush(c), 0, Height - totalSteps * factor - factor - 1 + x * factor, Width, factor);
                    offg.DrawRectangle(new Pen(ForeColor), 0, Height - totalSteps * factor - factor - 1 + x * factor, Width, factor);
                }
                if (myOrientation == Orientation.Horizontal)
                {
                    // In horizontal layout, positive steps grow rightward from the center and
                    // negative steps leftward.
                    if (value >= x) c = Color.Green; else c = BackColor;
                    offg.FillRectangle(new SolidBrush(c), Width - totalSteps * factor - factor - 1 + x * factor, 0, factor, Height);
                    offg.DrawRectangle(new Pen(ForeColor), Width - totalSteps * factor - factor - 1 + x * factor, 0, factor, Height);
                    if (value <= x * -1) c = Color.Red; else c = BackColor;
                    offg.FillRectangle(new SolidBrush(c), totalSteps * factor - x * factor, 0, factor, Height);
                    offg.DrawRectangle(new Pen(ForeColor), totalSteps * factor - x * factor, 0, factor, Height);
                }
            }

            // The center block is filled only when value is 0; it takes whatever space the step
            // cells leave.
            if (value == 0)
            {
                if (myOrientation == Orientation.Vertical)
                    offg.FillRectangle(new SolidBrush(ForeColor), 0, totalSteps * factor, Width, Height - totalSteps * 2 * factor);

                if (myOrientation == Orientation.Horizontal)
                    offg.FillRectangle(new SolidBrush(ForeColor), totalSteps * factor, 0, Width - totalSteps * 2 * factor, Height);
            }

            offg.DrawRectangle(new Pen(ForeColor), 0, 0, Width - 1, Height - 1);
            e.Graphics.DrawImage(offscreenImage, 0, 0);

            offg.Dispose(); offg = null;
            offscreenImage.Dispose(); offscreenImage = null;
            base.OnPaint(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }


        private void myTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // re-calculate min/max
                seccounter++;
                // At the 1000 ms interval this is about once a minute. Shrinking both extremes by
                // 10% lets smaller readings light more segments again.
                if (seccounter == 60)
                {
                    max *= 0.9;
                    min *= 0.9;
                    seccounter = 0;
                }

                // Stays 0 when the reading is exactly 0, or when the extreme on its side is 0.
                value = 0;

                if (CurrentValue < 0)
                {
                    if (CurrentValue < min) min = CurrentValue;
                    // min is never above any negative reading seen, so the ratio lies between 0
                    // and 1 and value lands in -Steps..0; e.g. reading -1.5 with min -3 and 9
                    // steps gives (int)(-13.5 / -3 * -1) = -4.
                    if (min != 0)
                        value = (int)(CurrentValue * totalSteps / min * -1);
                }
                if (CurrentValue > 0)
                {
                    if (CurrentValue > max) max = CurrentValue;
                    // For example, a reading of 2 with max 4 and 9 steps lights (int)(18/4) = 4
                    // segments, while a new peak becomes max and lights all 9.
                    if (max != 0)
                        value = (int)(CurrentValue * totalSteps / max);
                }
                
                Invalidate();   // force a re-paint
            }
            catch (Exception) { }
        }


        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Disposed directly because the timer is not added to components.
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
            // 
            // Tendency_CTRL
            // 
            this.Name = "Tendency_CTRL";
            this.ResumeLayout(false);

        }
        #endregion
        #endregion





    }
}
