/*
 * Draws satellite status from the shared NMEA interpreter in one of two layouts: a row of
 * signal-strength bars with a summary strip underneath, or a sky plot where each satellite sits at
 * its azimuth, at a distance from the center set by its elevation. OnPaint renders everything into
 * an offscreen bitmap and copies it to the screen in one call, and OnPaintBackground is left empty
 * so no separate erase happens. A one-second timer only invalidates the control, and all satellite
 * data is read fresh from the interpreter at paint time. Paused is mapped straight onto that
 * timer's Enabled flag. Mode, Northed, Border and BorderColor each invalidate when set, so a
 * change shows without waiting for a tick.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using GeoFramework.Gps;
using GeoFramework.Gps.Nmea;

namespace GPSmeter_core.Controls
{
    /// <summary>
    /// A satellite indicator control. It can be displayed as bars or radar plot. 
    /// </summary>
    public class Satellites : GPSControl
    {
        public enum Modes
        {
            Circle, 
            Bar 
        }
        /// <summary>
        /// Bar is the layout used until Mode is assigned.
        /// </summary>
        private Modes myMode = Modes.Bar;
        public Modes Mode
        {
            get
            {
                return myMode;
            }
            set
            {
                myMode = value;
                // Invalidating here makes the new layout appear on the next paint, even while the
                // timer is paused.
                Invalidate();
            }
        }

        /// <summary>
        /// Pause state lives only in the timer: pausing disables the tick and resuming enables it.
        /// Property setters still repaint while paused because they call Invalidate themselves.
        /// </summary>
        public override bool Paused
        {
            get
            {
                return !myTimer.Enabled;
            }
            set
            {
                myTimer.Enabled = !value;
            }
        }

        /// <summary>
        /// When true, PaintCircle forces heading to 0 so the sky plot is drawn north-up; when
        /// false, the plot is rotated by the current bearing.
        /// </summary>
        private bool northed = true;
        public bool Northed
        {
            get
            {
                return northed;
            }
            set
            {
                northed = value;
                Invalidate();
            }
        }

        private bool border = true;
        public bool Border
        {
            get { return border; }
            set { border = value; Invalidate(); }
        }

        private Color borderColor = Color.Black;
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; Invalidate(); }
        }


        /// <summary>
        /// Captured once in the constructor; each drawing method that reads satellites checks it
        /// for null first, and in that case draws only the static parts.
        /// </summary>
        private NmeaInterpreter interpreter = null;

        /// <summary>
        /// Runs at 1000 ms (set in InitializeComponent), and only Paused enables or disables it.
        /// </summary>
        private System.Windows.Forms.Timer myTimer;

        private System.ComponentModel.IContainer components = null;

        #region Construction

        public Satellites()
        {
            InitializeComponent();
            // The interpreter reference is taken after InitializeComponent has created the timer.
            interpreter = GPSinterface.Interpreter;
        }

        #endregion

        #region Windows.Control overrides

        protected override void OnPaint(PaintEventArgs e)
        {
            // Drawing into a bitmap first and copying it in a single DrawImage call avoids
            // flicker; the bitmap and its Graphics are disposed at the end of every paint.
            Image offscreenImage = new Bitmap(Width, Height);
            Graphics offg = Graphics.FromImage(offscreenImage);

            offg.Clear(BackColor);  

            if (Mode == Modes.Bar)
            {
                // The bottom strip is 15 pixels high, or 30 on VGA screens, and the bars take the
                // rest; e.g. a 240x100 control gets a 240x85 bar area above a 240x15 strip.
                Rectangle infoRect = new Rectangle(0, this.Height - 15, this.Width, 15);
                if (ConfigManager.IsVGA) infoRect = new Rectangle(0, this.Height - 30, this.Width, 30);
                Rectangle barRect = new Rectangle(0, 0, this.Width, this.Height - infoRect.Height);

                DrawBars(offg, barRect);
                DrawInfobar(offg, infoRect);
            }

            if (Mode == Modes.Circle)
            {
                // The plot uses the whole client rectangle, so a control that is not square gives
                // an elliptical plot.
                PaintCircle(offg, this.ClientRectangle);
            }


            // The border is drawn last so it lies over whatever the mode painted; Width-1 and
            // Height-1 keep its right and bottom edges inside the bitmap.
            if (Border) offg.DrawRectangle(new Pen(this.BorderColor), 0, 0, Width - 1, Height - 1);

            e.Graphics.DrawImage(offscreenImage, 0, 0);

            offg.Dispose(); offg = null;
            offscreenImage.Dispose(); offscreenImage = null;
            base.OnPaint(e);
        }

        /// <summary>
        /// Left empty because OnPaint clears the entire bitmap itself; erasing here as well would
        /// only add a visible flash.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        #endregion

        #region Circle mode

        /// <summary>
        /// Maps a compass angle and a radius fraction to a pixel. Subtracting 90 puts 0 degrees at
        /// the top, since screen Y grows downward, and subtracting heading rotates the plot.
        /// Example: for a 200x200 rect at 0,0 with heading 0, degree 90 and factor 1 give ra 0 and
        /// the point (200,100) on the east edge; factor 0 returns the center.
        /// </summary>
        private Point CalculateEndpoint(double degree, double factor, double heading, Rectangle clientrect)
        {
            degree -= 90;
            degree -= heading;
            double ra = (degree / 180) * Math.PI;
            return new Point(
                clientrect.X + (clientrect.Width / 2) + (int)(Math.Cos(ra) * (clientrect.Width / 2) * factor),
                clientrect.Y + (clientrect.Height / 2) + (int)(Math.Sin(ra) * (clientrect.Height / 2) * factor)
                );
        }

        /// <summary>
        /// Returns the offset to subtract from a label anchor so the text lies on the inner side of
        /// the anchor. For north with heading 0 the angle is -90, giving (w/2, 0): the label is
        /// centered horizontally with its top edge on the anchor, extending toward the center. For
        /// east it gives (w, h/2), so the label's right edge sits on the anchor.
        /// </summary>
        private Point CalculateTextpositionDifference(SizeF size, double degree, int heading)
        {
            Point client = new Point((int)(size.Width / 2), (int)(size.Height / 2));
            degree -= 90;
            degree -= heading;
            double ra = (degree / 180) * Math.PI;
            return new Point(
                (int)(Math.Cos(ra) * (int)(size.Width / 2)) + client.X,
                (int)(Math.Sin(ra) * (int)(size.Height / 2)) + client.Y);
        }

        private void PaintCircle(Graphics g, Rectangle clientrect)
        {
            // The bearing is truncated to whole degrees. A value outside 0-360, or Northed being
            // set, falls back to heading 0.
            int heading = (int)GPSinterface.CurrentBearing;
            if ((heading < 0) || (heading > 360) || Northed) heading = 0;
            Point center = new Point(clientrect.X + clientrect.Width / 2, clientrect.Y + clientrect.Height / 2);

            // Surround edge
            g.FillEllipse(new SolidBrush(System.Drawing.Color.FromArgb(150, 175, 175)),
                center.X - clientrect.Width / 2,
                center.Y - clientrect.Height / 2,
                clientrect.Width - 2,
                clientrect.Height - 2);

            // Surround edge
            g.DrawEllipse(new Pen(ForeColor, 2), 
                center.X - clientrect.Width / 2, 
                center.Y - clientrect.Height / 2,
                clientrect.Width - 2,
                clientrect.Height - 2);


            // Draws the four cardinal ticks as thick lines from the rim (factor 1) inward to 0.925
            // of the radius. Each label is anchored further in, at 0.875, so it does not overlap
            // its tick.
            for (int degree = 0; degree < 360; degree += 90)
            {
                Point p1 = CalculateEndpoint(degree, 1, heading, clientrect);
                Point p3 = CalculateEndpoint(degree, 0.925, heading, clientrect);
                Point p2 = CalculateEndpoint(degree, 0.875, heading, clientrect);
                g.DrawLine(new Pen(ForeColor, 4), p1.X, p1.Y, p3.X, p3.Y);
                string name;
                Font f = new Font(FontFamily.GenericMonospace, 11, FontStyle.Regular);
                switch (degree)
                {
                    // Only the first character of the translated word is shown, upper-cased, so
                    // each of these translations needs at least one character.
                    case 0: name = ConfigManager.myLanguageManager.Translate("North")[0].ToString().ToUpper(); break;
                    case 90: name = ConfigManager.myLanguageManager.Translate("East")[0].ToString().ToUpper(); break;
                    case 180: name = ConfigManager.myLanguageManager.Translate("South")[0].ToString().ToUpper(); break;
                    case 270: name = ConfigManager.myLanguageManager.Translate("West")[0].ToString().ToUpper(); break;
                    default: name = degree.ToString(); break;
                }
                SizeF textsize = g.MeasureString(name, f);
                Point correction = CalculateTextpositionDifference(textsize, degree, heading);
                g.DrawString(name, f, new SolidBrush(ForeColor),
                    (float)(p2.X - correction.X), 
                    (float)(p2.Y - correction.Y));
                f.Dispose();
            }


            // The center dot is 5% of the rect in each direction; e.g. 200x200 gives a 10x10 dot
            // drawn at 95,95.
            g.FillEllipse(new SolidBrush(ForeColor), center.X - (int)(clientrect.Width * 0.05) / 2, center.Y - (int)(clientrect.Height * 0.05) / 2, (int)(clientrect.Width * 0.05), (int)(clientrect.Height * 0.05));


            if ((interpreter != null) && (interpreter.Satellites.Count > 0))
            {
                // Each satellite marker is 11% of the plot size; e.g. a width of 200 gives ew 22.
                int ew = (int)(clientrect.Width * 0.11f);
                int eh = (int)(clientrect.Height * 0.11f);

                float maxsize = 15;
                for (int satt = 0; satt < interpreter.Satellites.Count; satt++)
                {
                    // Only satellites with IsFixed or IsTracked set, at or above the horizon, are
                    // drawn. A negative elevation would give a factor above 1 and put the marker
                    // outside the rim.
                    if (((interpreter.Satellites[satt].IsFixed) || (interpreter.Satellites[satt].IsTracked)) && (interpreter.Satellites[satt].Elevation.DecimalDegrees >= 0))
                    {
                        Font f = new Font(FontFamily.GenericMonospace, maxsize, FontStyle.Regular);
                        SizeF ms = g.MeasureString(interpreter.Satellites[satt].PseudorandomNumber.ToString(), f);
                        // Shrinks the font one point at a time from 15 until the number fits
                        // inside the marker, then takes one more point off as margin; each
                        // replaced font is disposed by its using block.
                        while ((ms.Width > ew) || (ms.Height > eh))
                        {
                            using (Font old = f) f = new Font(FontFamily.GenericMonospace, old.Size - 1, FontStyle.Regular);
                            ms = g.MeasureString(interpreter.Satellites[satt].PseudorandomNumber.ToString(), f);
                        }
                        using (Font old = f) f = new Font(FontFamily.GenericMonospace, old.Size - 1, FontStyle.Regular);

                        // Zenith (90) gives factor 0 at the center and the horizon (0) gives
                        // factor 1 at the rim; e.g. elevation 45 gives 0.5, halfway out.
                        double factor = (90 - interpreter.Satellites[satt].Elevation.DecimalDegrees) / 90;
                        Point p = CalculateEndpoint(interpreter.Satellites[satt].Azimuth.DecimalDegrees, factor, heading, clientrect);

                        // Satellites with IsFixed set are green; those only tracked are light
                        // gray.
                        Color c = Color.Green;
                        if (!interpreter.Satellites[satt].IsFixed) c = Color.LightGray;

                        g.FillEllipse(new SolidBrush(c), 
                            p.X - (int)(ew / 2f), 
                            p.Y - (int)(eh / 2f), 
                            ew, 
                            eh);
                        // The number is measured again with the final, smaller font so it is
                        // centered on the marker.
                        ms = g.MeasureString(interpreter.Satellites[satt].PseudorandomNumber.ToString(), f);
                        g.DrawString(interpreter.Satellites[satt].PseudorandomNumber.ToString(), f, new SolidBrush(ForeColor),
                            p.X - (int)(ms.Width / 2f),
                            p.Y - (int)(ms.Height / 2f));
                        // Enclose
                        g.DrawEllipse(new Pen(ForeColor), 
                            p.X - (int)(ew / 2f), 
                            p.Y - (int)(eh / 2f), 
                            ew,
                            eh);

                        f.Dispose();

                    }
                } // for

            }

        }

        #endregion

        #region Bar mode

        /// <summary>
        /// Fills the strip gray, then writes the counts of found, tracked and fixed satellites. The
        /// 15-point font shrinks until the text fits the strip, then loses one more point. Without
        /// an interpreter, only the empty strip is drawn.
        /// </summary>
        private void DrawInfobar(Graphics offg, Rectangle clientrect)
        {
            offg.FillRectangle(new SolidBrush(System.Drawing.Color.Gray), clientrect.X, clientrect.Y, clientrect.Width - 1, clientrect.Height - 1);
            offg.DrawRectangle(new Pen(BorderColor), clientrect.X, clientrect.Y, clientrect.Width - 1, clientrect.Height - 1);
            if (interpreter != null)
            {
                Font f = new Font(FontFamily.GenericMonospace, 15, FontStyle.Regular);
                String msg = interpreter.Satellites.Count + " found / "
                    + interpreter.Satellites.TrackedSatellites.Count + " tracked / "
                    + interpreter.Satellites.FixedSatellites.Count + " fixed";
                SizeF ms = offg.MeasureString(msg, f);
                while ((ms.Width > clientrect.Width) || (ms.Height > clientrect.Height))
                {
                    using (Font old = f) f = new Font(FontFamily.GenericMonospace, old.Size - 1, FontStyle.Regular);
                    ms = offg.MeasureString(msg, f);
                }
                using (Font old = f) f = new Font(FontFamily.GenericMonospace, old.Size - 1, FontStyle.Regular);

                // The text is centered using the size measured for the last fitting font, which is
                // one point larger than the font actually drawn.
                offg.DrawString(msg, f, new SolidBrush(ForeColor), clientrect.X + (clientrect.Width / 2 - ms.Width / 2), clientrect.Y + (clientrect.Height / 2 - ms.Height / 2));
                f.Dispose();
            }
        }

        /// <summary>
        /// Gives each reported satellite an equal share of the width. Labels are sized so that
        /// every number fits its bar, and each bar's height is set by its signal-to-noise ratio.
        /// </summary>
        private void DrawBars(Graphics offg, Rectangle clientrect)
        {
            if ((interpreter != null) && (interpreter.Satellites.Count > 0))
            {

                int sseparation = 2;
                int swidth = (int)((float)(clientrect.Width - ((interpreter.Satellites.Count - 1) * sseparation)) / interpreter.Satellites.Count);
                // Tries gaps of 2 to 6 pixels, looking for one where bars plus gaps add up to
                // exactly Width-1. Example: width 240 with 5 satellites gives totals of 238, 237,
                // 236 and 240 for gaps 2 to 5, then gap 6 gives swidth 43 and 5*43+4*6 = 239, so
                // the loop stops at 6.
                while ((sseparation < 7) && ((swidth) * interpreter.Satellites.Count + (sseparation * (interpreter.Satellites.Count - 1)) != (clientrect.Width - 1)))
                {
                    sseparation += 1;
                    swidth = (int)((float)(clientrect.Width - ((interpreter.Satellites.Count - 1) * sseparation)) / interpreter.Satellites.Count);
                }
                // A gap of 7 means no candidate matched, so the layout goes back to a 2-pixel gap
                // and its bar width.
                if (sseparation > 6)
                {
                    sseparation = 2;
                    swidth = (int)((float)(clientrect.Width - ((interpreter.Satellites.Count - 1) * sseparation)) / interpreter.Satellites.Count);
                }

                // Heights are scaled against the full-signal SNR value, so a satellite at that
                // value fills the whole bar height.
                SignalToNoiseRatio max = SignalToNoiseRatio.FullSignal;
                int scale = max.Value;

                // The first pass starts each label at 15 points and keeps the smallest size at
                // which a label fits its bar. All labels are then drawn one point smaller than
                // that.
                float maxsize = 15;
                for (int satt = 0; satt < interpreter.Satellites.Count; satt++)
                {
                    Font f = new Font(FontFamily.GenericMonospace, maxsize, FontStyle.Regular);
                    SizeF ms = offg.MeasureString(interpreter.Satellites[satt].PseudorandomNumber.ToString(), f);
                    while (ms.Width > swidth)
                    {
                        using (Font old = f) f = new Font(FontFamily.GenericMonospace, old.Size - 1, FontStyle.Regular);
                        ms = offg.MeasureString(interpreter.Satellites[satt].PseudorandomNumber.ToString(), f);
                    }
                    if (f.Size < maxsize) maxsize = f.Size;
                    f.Dispose();
                }
                Font f2 = new Font(FontFamily.GenericMonospace, maxsize - 1, FontStyle.Regular);

                // x advances by one bar plus one gap per satellite; with the 5-satellite example
                // above, bars start at 0, 49, 98 and so on.
                int x = 0;
                for (int satt = 0; satt < interpreter.Satellites.Count; satt++)
                {
                    SizeF ms = offg.MeasureString(interpreter.Satellites[satt].PseudorandomNumber.ToString(), f2);
                    // The height is proportional to SNR; e.g. an SNR of half the full value gives
                    // a bar half the area's height.
                    float height = clientrect.Height * (float)interpreter.Satellites[satt].SignalToNoiseRatio.Value / scale;
                    // A satellite that is neither fixed nor tracked is filled with the background
                    // color, so only its outline and number show.
                    Color c = BackColor;
                    if (interpreter.Satellites[satt].IsFixed) c = Color.Green;
                    else if (interpreter.Satellites[satt].IsTracked) c = Color.LightGray;
                    using (SolidBrush brush = new SolidBrush(c)) offg.FillRectangle(brush, clientrect.X + x, clientrect.Y + clientrect.Height - (int)height, swidth, (int)height);
                    using (Pen pen = new Pen(BorderColor)) offg.DrawRectangle(pen, clientrect.X + x, clientrect.Y, swidth, clientrect.Height);
                    using (SolidBrush brush = new SolidBrush(ForeColor)) offg.DrawString(interpreter.Satellites[satt].PseudorandomNumber.ToString(), f2, brush,
                        (float)(clientrect.X + x + ((swidth / 2) - (ms.Width / 2))),
                        (float)clientrect.Y + clientrect.Height - ms.Height);

                    x += swidth + sseparation;
                }
                f2.Dispose();
            }
        }

        #endregion

        /// <summary>
        /// The tick only requests a repaint; OnPaint reads the current satellite list itself.
        /// </summary>
        private void myTimer_Tick(object sender, EventArgs e)
        {
            Invalidate();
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
        #endregion
    }
}
