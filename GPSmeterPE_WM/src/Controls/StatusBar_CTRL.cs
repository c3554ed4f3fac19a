/*
 * Shows the current measurement's text over a progress bar that refreshes itself once a second.
 * Each timer tick reads MeasurementsManager.CurrentMeasurement, stores its text in Text and its
 * progress in the min, max and value fields, then invalidates the control. OnPaint reads those
 * fields and draws the bar and text onto an off-screen bitmap, then copies the bitmap to the
 * screen in one step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MASPware;
using GPSmeter_core;


namespace GPSmeterPE_WM.Controls
{
    public class StatusBar_CTRL : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Timer myTimer;

        private int min = 0;
        private int max = 0;
        private int value = 0;


        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// The timer is created by InitializeComponent, so it can only be enabled after that call.
        /// The first tick comes after the 1000 ms interval, and until then the bar is drawn full
        /// with empty text.
        /// </summary>
        public StatusBar_CTRL()
        {
            InitializeComponent();

            myTimer.Enabled = true;
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            Image myImagebuf = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(myImagebuf);

            // Paint progess
            if (value == max) g.Clear(Color.FromArgb(200, 100, 50));
            else
            {
                g.Clear(this.BackColor);
                // Checking max != min keeps the width calculation from dividing by zero.
                // Multiplying before dividing keeps integer precision: with value 50, max 200 and
                // width 246, the fill is 12300 / 200 = 61 px.
                if (max != min)
                    using (SolidBrush progressBrush = new SolidBrush(Color.FromArgb(200, 100, 50)))
                        g.FillRectangle(progressBrush, 0, 0, value * this.Width / (max - min), this.Height);
            }

            // Paint text
            SizeF strSize = g.MeasureString(this.Text, this.Font);
            using (SolidBrush textBrush = new SolidBrush(this.ForeColor))
                g.DrawString(this.Text, this.Font, textBrush, 1, (int)(this.Height - strSize.Height) / 2);

            e.Graphics.DrawImage(myImagebuf, 0, 0);

            g.Dispose();
            g = null;
            myImagebuf.Dispose();
            myImagebuf = null;
        }


        /// <summary>
        /// Left empty because OnPaint covers every pixel with Clear and a full-size bitmap.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }


        private void myTimer_Tick(object sender, System.EventArgs e)
        {
            try
            {
                if (MeasurementsManager.CurrentMeasurement != null)
                {
                    this.Text = MeasurementsManager.CurrentMeasurement.ToString();
                    // Only these four busy states report progress. Any other state resets the bar
                    // to the idle 0/0/0 triple.
                    if (MeasurementsManager.CurrentMeasurement.Status == Measurement.MeasurementStatus.Loading ||
                        MeasurementsManager.CurrentMeasurement.Status == Measurement.MeasurementStatus.Saving ||
                        MeasurementsManager.CurrentMeasurement.Status == Measurement.MeasurementStatus.Exporting ||
                        MeasurementsManager.CurrentMeasurement.Status == Measurement.MeasurementStatus.AutoSaving)
                    {
                        min = 0;
                        if (MeasurementsManager.CurrentMeasurement.Status == Measurement.MeasurementStatus.Loading)
                        {
                            // Loading takes its total from MPStatusCounter and its progress from
                            // Count. The other three states use the two the other way round.
                            max = MeasurementsManager.CurrentMeasurement.MPStatusCounter;
                            value = MeasurementsManager.CurrentMeasurement.Count;
                        }
                        else
                        {
                            max = MeasurementsManager.CurrentMeasurement.Count;
                            value = MeasurementsManager.CurrentMeasurement.MPStatusCounter;
                        }
                    }
                    else
                    {
                        min = 0;
                        max = 0;
                        value = 0;
                    }

                }
                else
                {
                    min = 0;
                    max = 0;
                    value = 0;
                    this.Text = ConfigManager.myLanguageManager.Translate("No measurement selected!");
                }
                // The repaint is requested once here, after both the text and the bar fields are
                // set. If anything above throws, the empty catch skips it, and the previous fields
                // and text stay on screen.
                this.Invalidate();
            }
            catch (Exception)
            {
            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The timer is disposed whether or not disposing is true.
            this.myTimer.Dispose();
            base.Dispose(disposing);
        }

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
            // StatusBar_CTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "StatusBar_CTRL";
            this.Size = new System.Drawing.Size(246, 7);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
