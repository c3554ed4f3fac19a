/*
 * Shows measuring time as a header, a centred time value under a rule at the bottom, and two text
 * lines above it. In Live mode a timer reads the current measurement from MeasurementsManager on
 * each tick, fills all four strings, repaints and resets its interval to the measurement's
 * metering interval. In Custom mode ticks change nothing, and callers set the texts through the
 * write-only properties. Pausing stops the timer; unpausing updates once and restarts it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
namespace GPSmeter_core.Controls
{
	public class Time_CTRL : GPSControl
	{
		public enum Mode
		{
			Live,
			Custom
		}
		System.Windows.Forms.Timer myTimer;
		string header = "";
		string timeval = "";
		string nomoveval = "";
		string bottom = "";
		Mode myMode = Mode.Live;

		private System.ComponentModel.IContainer components = null;
		public Time_CTRL()
		{
			InitializeComponent();
		}
		public Mode MyMode
		{
			set
			{
				myMode = value;
			}
			get
			{
				return myMode;
			}
		}
		public override bool Paused
		{
			set
			{
				// Unpausing runs one update at once so the display is current before the first
				// tick; pausing only stops the timer and leaves the last values shown.
				base.Paused = value;
				if (!base.Paused)
					myTimer_Tick(null, EventArgs.Empty);
				myTimer.Enabled = !base.Paused;
			}
			get
			{
				return base.Paused;
			}
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			// Everything is drawn into an off-screen bitmap and copied in one DrawImage, and
			// OnPaintBackground does nothing, so the control does not flicker between erase and
			// draw.
			Image image = new Bitmap(this.Width, this.Height);			
			Graphics bufgr = Graphics.FromImage(image);
			Font font8B = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
			Font font12R = new Font(FontFamily.GenericMonospace, 12, FontStyle.Regular);
			bufgr.FillRectangle(new SolidBrush(this.BackColor), 0, 0, this.Width - 1, this.Height - 1);			
			bufgr.DrawRectangle(new Pen(this.ForeColor), 0, 0, this.Width, this.Height);			
			// Each text is drawn first in white one pixel right and down, then in ForeColor on
			// top, giving a shadow.
			bufgr.DrawString(header.ToUpper(), font8B, new SolidBrush(Color.White), 3, 2);
			bufgr.DrawString(header.ToUpper(), font8B, new SolidBrush(this.ForeColor), 2, 1);
			SizeF bsize = bufgr.MeasureString(timeval, font12R);
			// In the 130-pixel default height with a 19-pixel text height, the time starts at y
			// 109, the rule sits at 107 and the two-line block above ends at 105.
			bufgr.DrawString(timeval, font12R, new SolidBrush(Color.White), (int)((this.Width - bsize.Width) / 2.0f) + 1, this.Height - (int)bsize.Height - 2 + 1);
			bufgr.DrawString(timeval, font12R, new SolidBrush(this.ForeColor), (int)((this.Width - bsize.Width) / 2.0f), this.Height - (int)bsize.Height - 2);
			bufgr.DrawLine(new Pen(this.ForeColor), this.Width / 12, this.Height - (int)bsize.Height - 4, this.Width - this.Width / 12, this.Height - (int)bsize.Height - 4);
			SizeF testsize;
			string lowerText = bottom + "\r\n" + nomoveval;
			testsize = bufgr.MeasureString(lowerText, font12R);
			bufgr.DrawString(lowerText, font12R, new SolidBrush(Color.White), (int)((this.Width - testsize.Width) / 2.0f) + 1, this.Height - (int)bsize.Height - 6 - (int)testsize.Height + 1);
			bufgr.DrawString(lowerText, font12R, new SolidBrush(this.ForeColor), (int)((this.Width - testsize.Width) / 2.0f), this.Height - (int)bsize.Height - 6 - (int)testsize.Height);
			e.Graphics.DrawImage(image, 0, 0);
			
			font8B.Dispose();font8B = null;
			font12R.Dispose();font12R = null;
			bufgr.Dispose();bufgr = null;
			image.Dispose();image = null;
		}
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			
		}
		public override string Text
		{
			set
			{
				// Only the local header is set; in Live mode the next tick replaces it with the
				// translated word Time.
				header = value;
				this.Invalidate();
			}
		}
		public TimeSpan TimeSpan
		{
			set
			{
				timeval = value.ToString();
				this.Invalidate();
			}
		}
		public TimeSpan NoMoveTimeSpan
		{
			set
			{
				nomoveval = value.ToString();
				this.Invalidate();
			}
		}
		public string BottomText
		{
			set
			{
				bottom = value;
				this.Invalidate();
			}
		}
		private void myTimer_Tick(object sender, System.EventArgs e)
		{
			try
			{
				if (myMode == Mode.Live && MeasurementsManager.CurrentMeasurement != null)
				{	
					header = ConfigManager.myLanguageManager.Translate("Time");
					timeval = MeasurementsManager.FormatTimespan(MeasurementsManager.CurrentMeasurement.MeteringTime, MeasurementsManager.CurrentMeasurement.UseMilisecondsInterval);
					nomoveval = MeasurementsManager.FormatTimespan(MeasurementsManager.CurrentMeasurement.NoMoveTime, MeasurementsManager.CurrentMeasurement.UseMilisecondsInterval);
					// The bottom text is metering time minus no-move time: 10 minutes metered with
					// 3 minutes without movement shows 7 minutes.
					bottom = MeasurementsManager.FormatTimespan(MeasurementsManager.CurrentMeasurement.MeteringTime.Subtract(MeasurementsManager.CurrentMeasurement.NoMoveTime), MeasurementsManager.CurrentMeasurement.UseMilisecondsInterval);
															
					Invalidate();
  					// Set after each update so a changed MeteringInterval takes effect from the
  					// next tick; any exception, such as a missing language manager, is swallowed
  					// and skips the update.
  					myTimer.Interval = MeasurementsManager.CurrentMeasurement.MeteringInterval; //new interval when parameters changed
				}
			}
			catch(Exception)
			{
			}
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			myTimer.Dispose();
			base.Dispose( disposing );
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
			this.myTimer.Tick += new System.EventHandler(this.myTimer_Tick);
			// 
			// Time_CTRL
			// 
			this.Size = new System.Drawing.Size(200, 130);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
