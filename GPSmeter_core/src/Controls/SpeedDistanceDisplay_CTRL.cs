/*
 * Shows one numeric reading with a caption: the control's Text at the top left, a main value in
 * large type near the middle, and a unit or remainder line at the bottom. While not paused, a
 * one-second timer picks the figure for the selected Mode from GPSinterface or the current
 * measurement. It passes that figure to the Distance or Speed setter, which formats it into two
 * strings for the next paint. In Custom mode the timer sets neither values nor caption, so they
 * come only from callers assigning Distance, Speed or Text. Each piece of text is drawn twice,
 * white and offset by one pixel and then in the main color, giving a shadow.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using GeoFramework;
using GeoFramework.Gps;
using GeoFramework.Gps.Nmea;

namespace GPSmeter_core.Controls
{
    public class SpeedDistanceDisplay_CTRL : GPSControl
    {
        public enum Mode
        {
            CurrentSpeed,
            CurrentAltitude,
            AverageSpeedOverall,
            AverageSpeedMotion,
            RouteLength,
            Beeline,
            Custom
        }
        /// <summary>
        /// Custom is the mode until MyMode is assigned.
        /// </summary>
        private Mode myMode = Mode.Custom;

        public Mode MyMode
        {
            get { return myMode; }
            // There is no Invalidate here: the timer reads the new mode on its next tick, which
            // refreshes both the values and the caption.
            set { myMode = value; }
        }

        System.Windows.Forms.Timer myTimer;
        private string value1 = "";               // main value to display only storage
        private string value2 = "";               // additional/supplemantal value to display only storage
        private bool showsign = false;            // shows a sign for positive values

        private System.ComponentModel.IContainer components = null;

        public SpeedDistanceDisplay_CTRL()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resuming runs one tick immediately so the display updates at once instead of a second
        /// later. After that the timer runs only while not paused.
        /// </summary>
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


        protected override void OnPaint(PaintEventArgs e)
        {
            Image offscreenImage = new Bitmap(Width, Height);
            Graphics offg = Graphics.FromImage(offscreenImage);
            Font f = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Regular);
            Font f2 = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            Font f3 = new Font(FontFamily.GenericSansSerif, 16, FontStyle.Bold);
            Color c = ForeColor;
            // A reading taken without the fix it needs (3D for altitude, 2D for speed) is drawn in
            // light gray instead of ForeColor.
            if (myMode == Mode.CurrentAltitude && !GPSinterface.GotFix3D) c = Color.LightGray;
            if (myMode == Mode.CurrentSpeed && !GPSinterface.GotFix2D) c = Color.LightGray;

            offg.FillRectangle(new SolidBrush(BackColor), 0, 0, Width - 1, Height - 1);
            offg.DrawRectangle(new Pen(ForeColor), 0, 0, Width - 1, Height - 1);
            // The caption is drawn white at (3,2) and then in the main color at (2,1), a one-pixel
            // shadow; both values below repeat this pattern.
            offg.DrawString(Text.ToUpper(), f2, new SolidBrush(Color.White), 3, 2);
            offg.DrawString(Text.ToUpper(), f2, new SolidBrush(c), 2, 1);
            SizeF ms1 = offg.MeasureString(value1, f3);
            // The main value is centered horizontally and placed 2 pixels above the vertical
            // middle; e.g. Height 130 and text 25 high gives (int)(65 - 12.5) - 2 = 50.
            offg.DrawString(value1, f3, new SolidBrush(Color.White), (int)((Width - ms1.Width) / 2) + 1, (int)(Height / 2 - ms1.Height / 2) - 2 + 1);
            offg.DrawString(value1, f3, new SolidBrush(c), (int)((Width - ms1.Width) / 2), (int)(Height / 2 - ms1.Height / 2) - 2);
            // The second line is centered horizontally and sits 2 pixels above the bottom edge.
            ms1 = offg.MeasureString(value2, f);
            offg.DrawString(value2, f, new SolidBrush(Color.White), (int)((Width - ms1.Width) / 2) + 1, Height - ms1.Height - 2 + 1);
            offg.DrawString(value2, f, new SolidBrush(c), (int)((Width - ms1.Width) / 2), Height - ms1.Height - 2);
            e.Graphics.DrawImage(offscreenImage, 0, 0);

            f.Dispose(); f = null;
            f2.Dispose(); f2 = null;
            f3.Dispose(); f3 = null;
            offg.Dispose(); offg = null;
            offscreenImage.Dispose(); offscreenImage = null;
            base.OnPaint(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Write-only. Formats a distance according to the configured length unit. At or above one
        /// large unit (1000 m, 5280 ft, 6076 ft), value1 is the whole large units and value2 the
        /// rounded remainder in the small unit. Below that, value1 is the rounded small-unit count
        /// and value2 names the unit. The setter does not invalidate; the next paint shows the
        /// result.
        /// </summary>
        public GeoFramework.Distance Distance
        {
            set
            {
                // Sets the correct unit
                switch (ConfigManager.LenghtUnit)
                {
                    case ConfigManager.LenghtUnits.metric:
                        {
                            if (value.ToMeters().Value >= 1000)
                            {
                                // Example: 2345.6 m gives value1 "2 km" and value2 "346 m".
                                value1 = Math.Floor(value.ToKilometers().Value) + " km";
                                value2 = Math.Round(value.ToMeters().Value % 1000) + " m";
                            }
                            else
                            {
                                value1 = Math.Round(value.ToMeters().Value).ToString();
                                value2 = ConfigManager.myLanguageManager.Translate("Meters") + " [m]";
                            }
                            break;
                        } // case metric
                    case ConfigManager.LenghtUnits.statute:
                        {
                            if (value.ToFeet().Value >= 5280)
                            {
                                // Example: 6000 ft gives value1 "1 mi" and value2 "720 ft".
                                value1 = Math.Floor(value.ToStatuteMiles().Value) + " mi";
                                value2 = Math.Round(value.ToFeet().Value % 5280) + " ft";
                            }
                            else
                            {
                                value1 = Math.Round(value.ToFeet().Value).ToString();
                                value2 = ConfigManager.myLanguageManager.Translate("Feet") + " [ft]";
                            }
                            break;
                        } // case statute
                    case ConfigManager.LenghtUnits.nautical:
                        {
                            // 6076 feet serves as both the threshold and the remainder base; e.g.
                            // 7000 ft gives "1 nm" and "924 ft".
                            if (value.ToFeet().Value >= 6076)
                            {
                                value1 = Math.Floor(value.ToNauticalMiles().Value) + " nm";
                                value2 = Math.Round(value.ToFeet().Value % 6076) + " ft";
                            }
                            else
                            {
                                value1 = Math.Round(value.ToFeet().Value).ToString();
                                value2 = ConfigManager.myLanguageManager.Translate("Feet") + " [ft]";
                            }
                            break;
                        } // case nautical
                }
                // Only strictly positive values get a "+"; zero gets no sign.
                if (showsign) if (value.Value > 0) value1 = "+"+value1;
            } // set
        }

        /// <summary>
        /// Write-only. Any non-zero speed is formatted without its unit by MeasurementsManager, and
        /// value2 gets the bracketed abbreviation for the configured speed unit. Like Distance, it
        /// does not invalidate.
        /// </summary>
        public GeoFramework.Speed Speed
        {
            set
            {
                  // test for zero, don't want to show infinity
                   if (value.Value == 0)
                    {
                       // A zero average shows "0", while a zero current speed shows the translated
                       // STOP word, and the unit line is cleared.
                       if ((myMode == Mode.AverageSpeedMotion) || (myMode == Mode.AverageSpeedOverall)) value1 = "0"; else value1 = ConfigManager.myLanguageManager.Translate("STOP");
                       value2 = "";
                    }
                else
                {

                    // set display of speed in value1
                    value1 = MeasurementsManager.FormatSpeed_nounit(value);

                    // find the correct unit abreviation for value2
                    switch (ConfigManager.SpeedUnit)
                    {
                        // A unit not listed in this switch leaves value2 holding its previous
                        // text.
                        case ConfigManager.SpeedUnits.FeetPerSecond:
                            {
                                value2 = "[ft/s]";
                                break;
                            }
                        case ConfigManager.SpeedUnits.KilometersPerHour:
                            {
                                value2 = "[km/h]";
                                break;
                            }
                        case ConfigManager.SpeedUnits.KilometersPerSecond:
                            {
                                value2 = "[km/s]";
                                break;
                            }
                        case ConfigManager.SpeedUnits.MetersPerSecond:
                            {
                                value2 = "[m/s]";
                                break;
                            }
                        case ConfigManager.SpeedUnits.StatuteMilesPerHour:
                            {
                                value2 = "[mph]";
                                break;
                            }
                        case ConfigManager.SpeedUnits.Knots:
                            {
                                value2 = "[kts]";
                                break;
                            }
                        case ConfigManager.SpeedUnits.MinutesPerKilometer:
                            {
                                value2 = "[/km]";
                                break;
                            }
                        case ConfigManager.SpeedUnits.MinutesPerMile:
                            {
                                value2 = "[/mi]";
                                break;
                            }
                    } // switch on units
                }
            } // set
        }

        public bool ShowSign
        {
            get { return showsign; }
            set { showsign = value; }
        }



        // paint interval is one second
        private void myTimer_Tick(object sender, EventArgs e)
        {
            // An exception anywhere in this block is swallowed. Assignments already made stay in
            // place, later ones and the Invalidate call are skipped, and the display keeps its
            // previous values until the next tick.
            try
            {
                // be sure the right translation is displayed
                if (myMode == Mode.CurrentSpeed) Text = ConfigManager.myLanguageManager.Translate("Speed");
                if (myMode == Mode.CurrentAltitude) Text = ConfigManager.myLanguageManager.Translate("Altitude");
                // The two average modes prefix their translated caption with a fixed short label.
                if (myMode == Mode.AverageSpeedOverall) Text = "Øv "+ConfigManager.myLanguageManager.Translate("overall");
                if (myMode == Mode.AverageSpeedMotion) Text = "Øv " + ConfigManager.myLanguageManager.Translate("moving only");

                // update values directly
                if (myMode == Mode.CurrentSpeed) Speed = GPSinterface.CurrentSpeed;
                // Altitude goes through the Distance setter, so it follows the length-unit
                // formatting and the ShowSign rule.
                if (myMode == Mode.CurrentAltitude) Distance = GPSinterface.CurrentAltitude;

                // Measurement-based modes update only while a current measurement exists;
                // otherwise the last shown values remain.
                if ((myMode == Mode.RouteLength) && (MeasurementsManager.CurrentMeasurement != null))
                    Distance = MeasurementsManager.CurrentMeasurement.Distance;
                
                
                if (myMode == Mode.Beeline)
                {
                    Text = ConfigManager.myLanguageManager.Translate("Beeline");
                    // The caption gets " [2D]" when ConfigManager.showgndroutes is set and " [3D]"
                    // otherwise.
                    if (ConfigManager.showgndroutes) Text += " [2D]"; else Text += " [3D]";
                }
                if (myMode == Mode.RouteLength)
                {
                    Text = ConfigManager.myLanguageManager.Translate("Route length");
                    if (ConfigManager.showgndroutes) Text += " [2D]"; else Text += " [3D]";
                }
                if ((myMode == Mode.Beeline) && (MeasurementsManager.CurrentMeasurement != null))
                    Distance = MeasurementsManager.CurrentMeasurement.BeelineDistance;

                if ((myMode == Mode.AverageSpeedOverall) && (MeasurementsManager.CurrentMeasurement != null))
                    Speed = MeasurementsManager.CurrentMeasurement.AverageSpeedOverall;

                if ((myMode == Mode.AverageSpeedMotion) && (MeasurementsManager.CurrentMeasurement != null))
                    Speed = MeasurementsManager.CurrentMeasurement.AverageSpeedMotion;

                
                
                Invalidate();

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
            // The timer is disposed directly because it is created without the components
            // container, so components.Dispose would not reach it.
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
            // SpeedDistanceDisplay_CTRL
            // 
            this.Name = "SpeedDistanceDisplay_CTRL";
            this.Size = new System.Drawing.Size(200, 130);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion








    }
}
