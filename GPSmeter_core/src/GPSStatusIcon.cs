/*
 * Draws a small GPS status icon, repainted every second by a timer that is enabled from the start.
 * OnPaint reads static GPSinterface state to pick an embedded GIF. It is red without a connection
 * or 2D fix, yellow when HDOP exceeds the configured maximum, and green otherwise. When VDOP also
 * exceeds its maximum, the chosen colour's two satellite variants alternate through satblink. Over
 * the image it draws a border and a corner box, green when connected and red when not. It then
 * writes the fixed-satellite count, or "X" when there is no fix, all through an offscreen bitmap.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace GPSmeter_core
{
    public class GPSStatusIcon : UserControl
    {
        private System.Windows.Forms.Timer myTimer;

        /// <summary>
        /// Colour of both the outer frame and the corner box frame. Setting it repaints at once
        /// through Refresh.
        /// </summary>
        private Color bordercolor = Color.FromArgb(0, 25, 25);
        /// <summary>
        /// Flips on each paint where VDOP is over its limit, so with the one-second timer the two
        /// satellite images swap about once a second.
        /// </summary>
        private bool satblink = false;
        private System.ComponentModel.IContainer components = null;

        public GPSStatusIcon()
        {
            InitializeComponent();
        }
        public Color BorderColor
        {
            get { return bordercolor; }
            set { bordercolor = value; this.Refresh(); }
        }
        protected override void OnPaintBackground(PaintEventArgs e)
        {

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Image myImg = new Bitmap(this.Width, this.Height);
            Graphics myGfx = Graphics.FromImage(myImg);
            Image img;
            System.IO.Stream imgstream;


            // Both a connection and a 2D fix are needed for the coloured images; any other case
            // falls through to the red image.
            if ((GPSinterface.IsConnected == true) && (GPSinterface.GotFix2D == true))
            {
                // The configured maximum is cast to DilutionOfPrecision so it can be compared with
                // the current HDOP.
                if (GPSinterface.CurrentHDOP > (GeoFramework.Gps.DilutionOfPrecision)GPSinterface.CurrentMaximumHDOP)
                {
                    img = new Bitmap(imgstream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeter_core._graphics.statusicon_YELLOW_VGA.gif"));
                    if (GPSinterface.CurrentVDOP > (GeoFramework.Gps.DilutionOfPrecision)GPSinterface.CurrentMaximumVDOP)
                    {
                        // The plain colour image just loaded is discarded, and both the bitmap and
                        // its stream are disposed before the two variables are overwritten.
                        img.Dispose();
                        imgstream.Dispose();
                        if (satblink == false)
                        {
                            img = new Bitmap(imgstream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeter_core._graphics.statusicon_YELLOW_NOSAT_VGA.gif"));
                            satblink = true;
                        }
                        else
                        {
                            img = new Bitmap(imgstream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeter_core._graphics.statusicon_YELLOW_REDSAT_VGA.gif"));
                            satblink = false;
                        }
                    }
                }
                else
                {
                    img = new Bitmap(imgstream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeter_core._graphics.statusicon_GREEN_VGA.gif"));
                    if (GPSinterface.CurrentVDOP > (GeoFramework.Gps.DilutionOfPrecision)GPSinterface.CurrentMaximumVDOP)
                    {
                        img.Dispose();
                        imgstream.Dispose();
                        if (satblink == false)
                        {
                            img = new Bitmap(imgstream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeter_core._graphics.statusicon_GREEN_NOSAT_VGA.gif"));
                            satblink = true;
                        }
                        else
                        {
                            img = new Bitmap(imgstream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeter_core._graphics.statusicon_GREEN_REDSAT_VGA.gif"));
                            satblink = false;
                        }
                    }
                }
            }
            else
            {
                img = new Bitmap(imgstream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeter_core._graphics.statusicon_RED_VGA.gif"));
            }
            // Scales the GIF to fill the whole control, whatever the GIF's own pixel size.
            myGfx.DrawImage(img, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
            img.Dispose();
            // The stream is disposed only after drawing, because a GDI+ Bitmap built from a stream
            // needs that stream open while the bitmap is in use.
            imgstream.Dispose();
            using (Pen pen = new Pen(BorderColor)) myGfx.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
            // The corner box is Width/7.5 by Height/5. At the default 60x40 size that is 8x8
            // pixels, and the fill at (1,1) of 7x7 sits just inside its frame.
            using (Pen pen = new Pen(BorderColor)) myGfx.DrawRectangle(pen, 0, 0, (int)(this.Width / 7.5), this.Height / 5);

            if (GPSinterface.IsConnected)
            {
                // This reflects connection only, so a connected receiver without a fix still shows
                // green here.
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(0, 255, 0))) myGfx.FillRectangle(brush, new Rectangle(1, 1, (int)(this.Width / 7.5) - 1, this.Height / 5 - 1));
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(255, 0, 0))) myGfx.FillRectangle(brush, new Rectangle(1, 1, (int)(this.Width / 7.5) - 1, this.Height / 5 - 1));
            }

            Font font_small = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            if ((GPSinterface.IsConnected == true) && (GPSinterface.GotFix2D == true))
            {
                SizeF szSatNo = myGfx.MeasureString(GPSinterface.FixedSatellites + "", font_small);
                // Centres the text horizontally at Width - (int)(Width*0.335). For a width of 60
                // that is 60 - 20 = 40, two thirds across, and the text is also centred
                // vertically.
                using (SolidBrush brush = new SolidBrush(this.ForeColor)) myGfx.DrawString(GPSinterface.FixedSatellites + "", font_small, brush, (float)(this.Width - (int)(this.Width * 0.67 / 2) - (int)(szSatNo.Width / 2)), this.Height / 2 - szSatNo.Height / 2);
            }
            else
            {
                SizeF szSatNo = myGfx.MeasureString("X", font_small);
                using (SolidBrush brush = new SolidBrush(this.ForeColor)) myGfx.DrawString("X", font_small, brush, (float)(this.Width - (int)(this.Width * 0.67 / 2) - (int)(szSatNo.Width / 2)), this.Height / 2 - szSatNo.Height / 2);
            }
            font_small.Dispose();



            e.Graphics.DrawImage(myImg, 0, 0);
            myGfx.Dispose();
            myGfx = null;
            myImg.Dispose();
            myImg = null;
        }
        /// <summary>
        /// Any exception from Invalidate is swallowed, so the tick handler always returns normally.
        /// </summary>
        private void myTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                this.Invalidate();
            }
            catch (Exception) { }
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
            // The timer is disposed on every call, not only when disposing is true.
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
            this.myTimer.Enabled = true;
            this.myTimer.Interval = 1000;
            this.myTimer.Tick += new System.EventHandler(this.myTimer_Tick);
            // 
            // GPSStatusIcon
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "GPSStatusIcon";
            this.Size = new System.Drawing.Size(60, 40);
            this.ResumeLayout(false);

        }

        #endregion


    }
}
