/*
 * Draws a compass card that rotates so the current heading is always at the top. It can also show
 * an arrow, bearing, distance, waypoint name and ETA toward a target waypoint. In Live mode a
 * one-second timer reads course, position and speed from GPSinterface, and the current waypoint
 * from WaypointsManager, into private fields; in Custom mode callers fill the same fields through
 * the Set methods. Each paint renders into an offscreen bitmap: OnPaint sizes the circle and picks
 * fonts, PaintCircle draws the card through CalculateEndpoint, and OnPaint then lays the text
 * boxes over it. Clicking toggles a zoomed view with a larger circle.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using GeoFramework;
using GPSmeter_core;

namespace GPSmeter_core.Controls
{
	/// <summary>
	/// Compass-control
	/// </summary>
	public class Compass_CTRL : GPSControl
	{
		#region init

		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Fires every 1000 ms and runs only while the control is not paused; see Paused.
		/// </summary>
		private System.Windows.Forms.Timer myTimer;

		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			this.myTimer.Dispose();
			base.Dispose( disposing );
		}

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
			// Compass_CTRL
			// 
			this.Name = "Compass_CTRL";
			this.Click += new System.EventHandler(this.Compass_CTRL_Click);
			this.ResumeLayout(false);

		}

		#endregion

		#region variables

		/// <summary>
		/// Define in wich mode to display the data.
		/// </summary>
		public enum Mode
		{
			/// <summary>
			/// Display current position's data.
			/// </summary>
			Live,
			/// <summary>
			/// Display arbitrary data.
			/// </summary>
			Custom,
		}

		/// <summary>
		/// In Custom mode the timer leaves every field alone, so only the Set methods change what
		/// is drawn.
		/// </summary>
		private Mode myMode = Mode.Live;

		[DefaultValue(false)]
		private bool showzoomed = false;

		private bool border = true;
		private bool arrow = true;
		private bool circle = true;
		private Color circlecolor = Color.FromArgb(150,175,175);
		private Color bordercolor = Color.Black;
		private Color arrowcolor = Color.FromArgb(200,100,50);
		private bool showWaypoint = true;

		/// <summary>
		/// The circle size and center are recomputed at the start of every paint and read by
		/// CalculateEndpoint, so they are only meaningful during OnPaint.
		/// </summary>
		private int circleheight;
		private int circlewidth;
		private Point center;
		private int heading = 0; //0-360 deg
		/// <summary>
		/// -1 means there is no target: PaintCircle skips the arrow and OnPaint skips the bearing
		/// box.
		/// </summary>
		private int bearing = 0; //-1, 0-360 deg
		/// <summary>
		/// An empty string hides the waypoint name, distance and ETA boxes.
		/// </summary>
		private string distance = ""; //string + symbol
		/// <summary>
		/// Zero is shown as the translated "stopped" text instead of a time.
		/// </summary>
		private TimeSpan etaTS = TimeSpan.Zero;
		private string wptname = "";

		/// <summary>
		/// Both fonts are created and disposed inside each OnPaint and shared with PaintCircle for
		/// the direction labels.
		/// </summary>
		private Font myfont;
		private Font myfont_bold;

		#endregion

		#region properties

		/// <summary>
		/// Get or set the display mode.
		/// See <see cref="Mode"/>.
		/// </summary>
		public Mode MyMode
		{
			get { return myMode; }
			set { myMode = value; }
		}

		/// <summary>
		/// Set if the control should be painted or not.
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
				// Runs one tick straight away on resume, so the display refreshes without waiting
				// up to a second for the timer.
				if(!base.Paused) this.myTimer_Tick(null, EventArgs.Empty);
				myTimer.Enabled = !base.Paused;
			}
		}

		/// <summary>
		/// Get or set whether the display is zoomed.
		/// </summary>
		public bool Zoomed
		{
			get { return showzoomed; }
			// Only this setter repaints; the other appearance setters take effect on the next
			// paint.
			set { showzoomed = value; Invalidate(); }
		}

		/// <summary>
		/// Get or set whether the border should be painted.
		/// </summary>
		[DefaultValue(true)]
		public bool Border
		{
			get { return border; }
			set { border = value; }
		}

		/// <summary>
		/// Get or set whether the waypoint "arrow" should be painted.
		/// </summary>
		[DefaultValue(true)]
		public bool Arrow
		{
			get { return arrow; }
			set { arrow = value; }
		}

		/// <summary>
		/// Get or set whether the compass circle should be painted.
		/// </summary>
		[DefaultValue(true)]
		public bool Circle
		{
			get { return circle; }
			set { circle = value; }
		}

		/// <summary>
		/// Get or set the circle's (compass-background) color.
		/// </summary>
		public Color CircleColor
		{
			get { return circlecolor; }
			set { circlecolor = value; }
		}

		/// <summary>
		/// Get or set the control's border color.
		/// </summary>
		public Color BorderColor
		{
			get { return bordercolor; }
			set { bordercolor = value; }
		}

		/// <summary>
		/// Get or set the waypoint "arrow" color.
		/// </summary>
		public Color ArrowColor
		{
			get { return arrowcolor; }
			set { arrowcolor = value; }
		}

		/// <summary>
		/// Get or set whether the waypoint-indication should be shown.
		/// </summary>
		public bool ShowWaypoint
		{
			get { return showWaypoint; }
			set { showWaypoint = value; }
		}

		#endregion

		#region constructor

		/// <summary>
		/// Initialize the control.
		/// </summary>
		public Compass_CTRL()
		{
			InitializeComponent();
		}

		#endregion

		#region drawing

		/// <summary>
		/// Overridden. Paint the control.
		/// See <see cref="System.Windows.Forms.Control.OnPaint" />.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			//get sizes first
			myfont = new Font(FontFamily.GenericSansSerif, 8.0f, FontStyle.Regular);
			myfont_bold = new Font(FontFamily.GenericSansSerif, 8.0f, FontStyle.Bold);

			// Double buffering: everything is drawn to this bitmap and copied to the screen in one
			// DrawImage, which works together with the empty OnPaintBackground.
			Image offscreen = new Bitmap(this.Width, this.Height);
			Graphics g = Graphics.FromImage(offscreen);
			g.Clear(this.BackColor);
			// Normal view: the circle is 95% of the control height and centered in the client
			// area.
			circleheight = (int)(Height*0.95);
			center = new Point(this.ClientRectangle.Width/2, this.ClientRectangle.Height/2);

			if (showzoomed) //zoomed view
			{
				myfont.Dispose();
				myfont_bold.Dispose();
				myfont = new Font(FontFamily.GenericSansSerif, 12.0f, FontStyle.Regular);
				myfont_bold = new Font(FontFamily.GenericSansSerif, 12.0f, FontStyle.Bold);
				// Zoomed view: the circle is 1.4 times the width, and its top sits 5% of the width
				// below the top edge. For Width 200 this gives circleheight 280 and center
				// (100,160), so the circle spans y 20..300 and runs past the bottom of any control
				// shorter than 1.45 times its width.
				circleheight = (int)(Width*1.4);
				center = new Point(Width/2, circleheight/2+(int)(Width*0.05));
			}
			circlewidth = circleheight;

			this.PaintCircle(g);

			#region border and text

			if (border) //border available -> text available
			{
				//current heading
				Font myfont_borderbold = this.myfont_bold;
				Color myfore = this.ForeColor;
				if (this.Zoomed) myfont_borderbold = new Font(FontFamily.GenericSansSerif, 14.0f, FontStyle.Bold);
				// Greys out the heading text when live data has no 2D fix, so a stale heading is
				// not mistaken for a real one.
				if (MyMode == Mode.Live && !GPSmeter_core.GPSinterface.GotFix2D) myfore = Color.LightGray;
				if (heading<0 || heading>360) heading = 0;
				string text = heading + "°";
				// Pads to three digits, e.g. 7 becomes "007°" and 45 becomes "045°".
				if (heading<10) text = "00" + heading + "°";
				else if (heading<100) text = "0" + heading + "°";
				SizeF textsize = g.MeasureString(text, myfont_borderbold);
				if (this.Zoomed) //zoomed view
				{
					// The box is 1.2 times the text size and sits at the bottom edge of the
					// control, since the zoomed circle fills most of the area above.
					g.FillRectangle(new SolidBrush(this.BackColor), center.X-(int)(textsize.Width*1.2)/2, this.Height-(int)(textsize.Height*1.2), (int)(textsize.Width*1.2), (int)(textsize.Height*1.2));
					g.DrawRectangle(new Pen(this.BorderColor), center.X-(int)(textsize.Width*1.2)/2, this.Height-(int)(textsize.Height*1.2), (int)(textsize.Width*1.2), (int)(textsize.Height*1.2));
					// Draws a white copy one pixel down and right first as a shadow behind the
					// heading text.
					g.DrawString(text, myfont_borderbold, new SolidBrush(Color.White), center.X-(int)(textsize.Width/2)+1, this.Height-(int)(textsize.Height*1.2)+1);
					g.DrawString(text, myfont_borderbold, new SolidBrush(myfore), center.X-(int)(textsize.Width/2), this.Height-(int)(textsize.Height*1.2));
					this.myfont.Dispose();
					this.myfont_bold.Dispose();
					// The waypoint boxes below use these 9-point fonts in zoomed view.
					this.myfont = new Font(FontFamily.GenericSansSerif, 9.0f, FontStyle.Regular);
					this.myfont_bold = new Font(FontFamily.GenericSansSerif, 9.0f, FontStyle.Bold);
				}
				else //normal view
				{
					// The box is centered a quarter of the circle height above the center, halfway
					// between the center and the top of the ring.
					g.FillRectangle(new SolidBrush(this.BackColor), center.X-(int)(textsize.Width*1.2)/2, center.Y-(circleheight/2/2)-(int)(textsize.Height*1.2)/2, (int)(textsize.Width*1.2), (int)(textsize.Height*1.2));
					g.DrawRectangle(new Pen(this.BorderColor), center.X-(int)(textsize.Width*1.2)/2, center.Y-(circleheight/2/2)-(int)(textsize.Height*1.2)/2, (int)(textsize.Width*1.2), (int)(textsize.Height*1.2));
					g.DrawString(text, myfont_borderbold, new SolidBrush(myfore), center.X-(int)(textsize.Width/2), center.Y-(circleheight/2/2)-(int)(textsize.Height/2));
					this.myfont.Dispose();
					// The waypoint boxes below use these 8-point fonts in normal view.
					this.myfont = new Font(FontFamily.GenericSansSerif, 8.0f, FontStyle.Regular);
					this.myfont_bold = new Font(FontFamily.GenericSansSerif, 8.0f, FontStyle.Bold);
				}

				//waypoint-indication
				myfont_borderbold.Dispose();
				if (showWaypoint)
				{
					if (bearing!=-1) //indicating text
					{
						text = bearing + "°";
						if (bearing<10) text = "00" + bearing + "°";
						else if (bearing<100) text = "0" + bearing + "°";
						textsize = g.MeasureString(text, this.myfont);
						g.FillRectangle(new SolidBrush(this.BackColor), this.Width-(int)(textsize.Width*1.1), 0, (int)(textsize.Width*1.1), (int)(textsize.Height*1.1));
						g.DrawRectangle(new Pen(this.BorderColor), this.Width-(int)(textsize.Width*1.1), 0, (int)(textsize.Width*1.1), (int)(textsize.Height*1.1));
						// Centers the text in a box 1.1 times its size placed flush with the
						// top-right corner; the name, distance and ETA boxes use the same pattern
						// in the other corners.
						g.DrawString(text, myfont, new SolidBrush(this.ArrowColor), this.Width-(int)(textsize.Width*1.1/2d)-(int)(textsize.Width/2), (int)(textsize.Height*1.1/2d)-(int)(textsize.Height/2));
					}
					if (distance.Length>0)
					{
						string name = wptname.Trim();
						if (name.Length==0) name = ConfigManager.myLanguageManager.Translate("Waypoint"); //use a default
						// Names longer than ten characters keep seven characters plus "...", so
						// "Lighthouse North" is shown as "Lightho...".
						if (name.Length>10) name = name.Substring(0,7) + "..."; //shorten name
						textsize = g.MeasureString(name, myfont_bold);
						g.FillRectangle(new SolidBrush(this.BackColor), 0, 0, (int)(textsize.Width*1.1), (int)(textsize.Height*1.1));
						g.DrawRectangle(new Pen(this.BorderColor), 0, 0, (int)(textsize.Width*1.1), (int)(textsize.Height*1.1));
						g.DrawString(name, myfont_bold, new SolidBrush(this.ArrowColor), (int)(textsize.Width*1.1/2d)-(int)(textsize.Width/2), (int)(textsize.Height*1.1/2d)-(int)(textsize.Height/2));
						//distance to waypoint
						textsize = g.MeasureString(distance, myfont_bold);
						g.FillRectangle(new SolidBrush(this.BackColor), this.Width-(int)(textsize.Width*1.1), this.Height-(int)(textsize.Height*1.1), (int)(textsize.Width*1.1), (int)(textsize.Height*1.1));
						g.DrawRectangle(new Pen(this.BorderColor), this.Width-(int)(textsize.Width*1.1), this.Height-(int)(textsize.Height*1.1), (int)(textsize.Width*1.1), (int)(textsize.Height*1.1));
						g.DrawString(distance, myfont, new SolidBrush(this.ArrowColor), this.Width-(int)(textsize.Width*1.1/2d)-(int)(textsize.Width/2), this.Height-(int)(textsize.Height*1.1/2d)-(int)(textsize.Height/2));
						//ETA display
						if (etaTS==TimeSpan.Zero) text = "-" + ConfigManager.myLanguageManager.Translate("stopped") + "-";
						else
						{
							text = "ETA ";
							// Builds hh:mm.ss from the Hours, Minutes and Seconds components, so 1
							// h 5 min 9 s becomes "ETA 01:05.09s".
							if (etaTS.Hours<10) text += "0" + etaTS.Hours + ":"; else text += etaTS.Hours + ":";
							if (etaTS.Minutes<10) text += "0" + etaTS.Minutes + "."; else text += etaTS.Minutes + ".";
							if (etaTS.Seconds<10) text += "0" + etaTS.Seconds + "s"; else text += etaTS.Seconds + "s";
						}
						textsize = g.MeasureString(text, myfont_bold);
						g.FillRectangle(new SolidBrush(this.BackColor), 0, this.Height-(int)(textsize.Height*1.1), (int)(textsize.Width*1.1), (int)(textsize.Height*1.1));
						g.DrawRectangle(new Pen(this.BorderColor), 0, this.Height-(int)(textsize.Height*1.1), (int)(textsize.Width*1.1), (int)(textsize.Height*1.1));
						g.DrawString(text, myfont, new SolidBrush(this.ArrowColor), (int)(textsize.Width*1.1/2d)-(int)(textsize.Width/2), this.Height-(int)(textsize.Height*1.1/2d)-(int)(textsize.Height/2));
					}
				}
				// Width-1 and Height-1 keep the right and bottom edges of the frame inside the
				// bitmap.
				g.DrawRectangle(new Pen(this.BorderColor), 0, 0, Width-1, Height-1);
			}
			#endregion

			e.Graphics.DrawImage(offscreen, 0, 0);

			myfont.Dispose();
			myfont_bold.Dispose();
			g.Dispose();
			offscreen.Dispose();
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			//not use background because of optimizing issue
		}

		private void PaintCircle(Graphics g)
		{
			// Thin ticks appear every step1 degrees; long, labeled ticks every step2 degrees.
			int step1 = 10;
			int step2 = 30;
			#region normal

			//north from current heading
			int northdir = heading - 90;
			if (northdir<0) northdir += 360;

			if (circle)
			{
				//draw circle
				g.FillEllipse(new SolidBrush(CircleColor), center.X-circlewidth/2, center.Y-circleheight/2, circlewidth, circleheight);
				g.DrawEllipse(new Pen(this.ForeColor, 2), center.X-circlewidth/2, center.Y-circleheight/2, circlewidth, circleheight);

				//bearing
				Point[] myiconpoints = new Point[3];
				// Green needle toward north (degree 0), reaching 75% of the radius from a base 10%
				// wide at east and west; the red needle reuses the base with its tip moved to
				// south.
				myiconpoints[0] = CalculateEndpoint(0, 0.75);
				myiconpoints[1] = CalculateEndpoint(270, 0.1);
				myiconpoints[2] = CalculateEndpoint(90, 0.1);
				g.FillPolygon(new SolidBrush(Color.Green), myiconpoints);
				g.DrawPolygon(new Pen(this.ForeColor), myiconpoints);
				myiconpoints[0] = CalculateEndpoint(180, 0.75);
				g.FillPolygon(new SolidBrush(Color.Red), myiconpoints);
				g.DrawPolygon(new Pen(this.ForeColor), myiconpoints);

				//circle
				Point p1;
				Point p2;
				Point p3;
				Point p4;
				int max = 360;
				int dir;
				for (int i=0; i<max; i++)
				{
					dir = northdir+i;
					// Wraps the direction into 0..359, so the checks below match 0, 90, 180 and
					// 270 exactly.
					if (dir>359) dir -= 360;

					p1 = CalculateEndpoint(dir, 1);
					p2 = CalculateEndpoint(dir, 0.95);
					p3 = CalculateEndpoint(dir, 0.925);
					p4 = CalculateEndpoint(dir, 0.875);
					// Every 30 degrees gets a long tick from the rim to 92.5% of the radius, 4 px
					// wide at the four cardinal points and 2 px elsewhere, with a label at 87.5%;
					// the other multiples of 10 get a thin tick to 95%.
					if (dir%step2==0)
					{
						if (dir==90 || dir==180 || dir==270 || dir==0)
							g.DrawLine(new Pen(this.ForeColor, 4), p1.X, p1.Y, p3.X, p3.Y);
						else
							g.DrawLine(new Pen(this.ForeColor, 2), p1.X, p1.Y, p3.X, p3.Y);
						//directions
						string dirtext;
						Font drawfont;
						switch (dir)
						{
							case 0:
								// Cardinal points are labeled with the first letter of the
								// translated word, upper-cased.
								dirtext = ConfigManager.myLanguageManager.Translate("North").Substring(0,1).ToUpper();
								drawfont = this.myfont_bold;
								break;
							case 90:
								dirtext = ConfigManager.myLanguageManager.Translate("East").Substring(0,1).ToUpper();
								drawfont = this.myfont_bold;
								break;
							case 180:
								dirtext = ConfigManager.myLanguageManager.Translate("South").Substring(0,1).ToUpper();
								drawfont = this.myfont_bold;
								break;
							case 270:
								dirtext = ConfigManager.myLanguageManager.Translate("West").Substring(0,1).ToUpper();
								drawfont = this.myfont_bold;
								break;
							default:
								dirtext = dir.ToString();
								drawfont = this.myfont;
								break;
						}
						SizeF size = g.MeasureString(dirtext, drawfont);
						Point diff = this.CalculateTextpositionDifference(size, dir);
						// Subtracting the offset places the label inward from the tick point,
						// toward the center.
						g.DrawString(dirtext, drawfont, new SolidBrush(this.ForeColor), p4.X-diff.X, p4.Y-diff.Y);
					}
					else if (dir%step1==0) g.DrawLine(new Pen(this.ForeColor), p1.X, p1.Y, p2.X, p2.Y);
				}

				//current heading
				myiconpoints = new Point[12];
				// Marker at the top of the card: a tip at 90% of the radius plus 11 rim points
				// from heading-5 to heading+5 degrees, forming a wedge.
				myiconpoints[0] = CalculateEndpoint(heading, 0.9);
				for (int i=0; i<=10; i++)
				{
					if (heading-5+i>360) myiconpoints[1+i] = CalculateEndpoint(heading-5+i-360, 1);
					else myiconpoints[1+i] = CalculateEndpoint(heading-5+i, 1);
				}
				g.FillPolygon(new SolidBrush(this.ForeColor), myiconpoints);
			}

			#endregion
			//waypoint/arrow
			if (Arrow && showWaypoint && bearing>=0 && bearing<=360)
			{
				// 32 points: the tip at the bearing plus 31 points from bearing+165 to bearing+195
				// degrees. The arrow's base is therefore the arc opposite the bearing, and its
				// point lies on the bearing.
				Point[] arrowpoints = new Point[5+5+22];
				arrowpoints[0] = CalculateEndpoint(bearing, 0.9);
				for (int i=0; i<=30; i++)
				{
					if (bearing+165+i>360) arrowpoints[1+i] = CalculateEndpoint(bearing+165+i-360, 0.9);
					else arrowpoints[1+i] = CalculateEndpoint(bearing+165+i, 0.9);
				}
				g.FillPolygon(new SolidBrush(this.ArrowColor), arrowpoints);
				g.DrawPolygon(new Pen(this.ForeColor), arrowpoints);
			}
	
			if (circle)
			{
				//center
				g.FillEllipse(new SolidBrush(this.ForeColor), center.X-(int)(circlewidth*0.1)/2, center.Y-(int)(circleheight*0.1)/2, (int)(circlewidth*0.1), (int)(circleheight*0.1));
			}
		}

		/// <summary>
		/// Converts a compass direction into a pixel point on the card at factor times the radius.
		/// Subtracting 90 turns screen angle 0 (pointing right, y down) into up, and subtracting
		/// heading rotates the card. For heading 45, direction 45 gives -90 (straight up) and north
		/// gives -135 (upper left).
		/// </summary>
		private Point CalculateEndpoint(double degree, double factor)
		{
			degree -= 90;
			degree -= heading; //start with north
			double angle = degree*Math.PI/180;
			Point endpoint = new Point((int)(Math.Cos(angle)*(circlewidth/2)*factor)+center.X, (int)(Math.Sin(angle)*(this.circleheight/2)*factor)+center.Y);
			return endpoint;
		}

		/// <summary>
		/// Returns the offset to subtract from a tick point so that the label box lies inside the
		/// ring. At the top (angle -90) the offset is (w/2, 0), so the text hangs centered below
		/// the point; on the right (angle 0) it is (w, h/2), so the text ends at the point.
		/// </summary>
		private Point CalculateTextpositionDifference(SizeF size, double degree)
		{
			Point sizecenter = new Point((int)size.Width/2, (int)size.Height/2);
			degree -= 90;
			degree -= heading; //start with north
			double angle = degree*Math.PI/180;
			Point endpoint = new Point((int)(Math.Cos(angle)*(size.Width/2))+sizecenter.X, (int)(Math.Sin(angle)*(size.Height/2))+sizecenter.Y);
			return endpoint;
		}

		#endregion

		#region control drawing functions

		/// <summary>
		/// Set the waypoint name in the compass.
		/// </summary>
		/// <param name="wpt">The waypoint's name to display.</param>
		public void SetWaypointName(string wpt)
		{
			wptname = wpt;
			Invalidate();
		}

		/// <summary>
		/// Set the heading (values between 0 and 360 are recognized).
		/// </summary>
		/// <param name="deg">Degree as degree-decimal.</param>
		public void SetHeading(int deg)
		{
			// Values outside 0..360 are ignored and keep the previous heading.
			if (deg>=0 && deg<=360)
			{
				this.heading = deg;
				Invalidate();
			}
		}

		/// <summary>
		/// Set the bearing (values between 0 and 360 are recognized).
		/// </summary>
		/// <param name="deg">Degree as degree-decimal.</param>
		public void SetBearing(int deg)
		{
			// -1 is also out of range and ignored, so within this class only the timer's reset can
			// hide the bearing display.
			if (deg>=0 && deg<=360)
			{
				this.bearing = deg;
				Invalidate();
			}
		}

		/// <summary>
		/// Set the distance to the waypoint.
		/// </summary>
		/// <param name="ds">Distance as string with unit.</param>
		public void SetDistance(string ds)
		{
			distance = ds;
			this.Invalidate();
		}

		/// <summary>
		/// Set ETA.
		/// </summary>
		/// <param name="eta">TimeSpan impact time.</param>
		public void SetETA(TimeSpan eta)
		{
			etaTS = eta;
			this.Invalidate();
		}

		private void myTimer_Tick(object sender, EventArgs e)
		{
			// Errors from the GPS data are ignored so the program doesn't crash.
			try
			{
				// Does nothing while GPS course is out of range, so the last drawn values stay on
				// screen.
				if (MyMode == Mode.Live &&
					GPSmeter_core.GPSinterface.CurrentBearing>=0 &&
					GPSmeter_core.GPSinterface.CurrentBearing<=360) //otherwise it isn't valid
				{
					this.heading = (int)GPSmeter_core.GPSinterface.CurrentBearing;

					if (WaypointsManager.CurrentWaypoint!=null &&
						showWaypoint &&
						GPSinterface.CurrentPosition3D!=null) //otherwise this isn't OK
					{
						Waypoint current = WaypointsManager.CurrentWaypoint;
						this.wptname = current.Name;

						//calculate ETA
						//calculate with steady speed (i.e. at gps fixup speed) - could be inaccurate
						TimeSpan eta = TimeSpan.Zero;
						// Without positive speed the ETA stays zero, which OnPaint shows as
						// "stopped".
						if (GPSinterface.CurrentSpeed.Value>0) eta = current.Position3D.TimeTo(GPSinterface.CurrentPosition3D, GPSinterface.CurrentSpeed);

						//calculate distance between current position and waypoint
						Position3D wptpos = current.Position3D;
						Distance dist = GPSinterface.CurrentPosition3D.DistanceTo(wptpos);
						Azimuth bear = GPSinterface.CurrentPosition3D.BearingTo(wptpos);
						// The cast truncates the degrees, e.g. 359.8 becomes 359.
						this.bearing = (int)bear.DecimalDegrees;
						this.distance = MeasurementsManager.FormatLength(dist, true, false);
						this.etaTS = eta;
					}
					else
					{
						// Resets all waypoint fields, which hides the arrow and every waypoint
						// text box.
						this.bearing = -1;
						this.distance = "";
						this.etaTS = TimeSpan.Zero;
						this.wptname = "";
					}
					this.Invalidate();
				}
			}
			catch (Exception)
			{
			}
		}

		#endregion

		#region clickevents

		private void Compass_CTRL_Click(object sender, EventArgs e)
		{
			// Goes through the Zoomed property so that the toggle also repaints.
			this.Zoomed = !this.Zoomed;
		}

		#endregion
	}
}
