/*
 * Shows a summary tab whose labels are refreshed from the static MeasurementsManager,
 * WaypointsManager, GPSinterface and ConfigManager state: the counts of measurements and
 * waypoints, the current GPS position with altitude, and the details of the current measurement.
 * The Paused property drives the refresh: unpausing runs one refresh at once and then enables the
 * one-second timer, and pausing stops it. LocalizeForm translates the fixed captions at
 * construction, while only the tick handler writes the value labels.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using OpenNETCF.Windows.Forms;

using GPSmeter_core;
using GeoFramework;

namespace GPSmeterPE_WM.Tabs
{
	public class Summary_TAB : System.Windows.Forms.UserControl
	{
		private OpenNETCF.Windows.Forms.GroupBox GRPB_current;
		private System.Windows.Forms.Label LBL_current_text;
		private System.Windows.Forms.Label LBL_waypoints_text;
		private System.Windows.Forms.Label LBL_current;
		private System.Windows.Forms.Label LBL_waypoints;
		private System.Windows.Forms.Label LBL_measurements;
		private System.Windows.Forms.Label LBL_measurements_text;
		private System.Windows.Forms.Label LBL_cur_points;
		private System.Windows.Forms.Label LBL_cur_duration;
		private System.Windows.Forms.Label LBL_cur_length;
		private System.Windows.Forms.Label LBL_cur_name;
		private System.Windows.Forms.Label LBL_cur_created;
		private System.Windows.Forms.Label LBL_cur_points_value;
		private System.Windows.Forms.Label LBL_cur_length_value;
		private System.Windows.Forms.Label LBL_cur_duration_value;
		private System.Windows.Forms.Label LBL_cur_created_value;
		private System.Windows.Forms.Label LBL_cur_name_value;
		private System.Windows.Forms.Timer myTimer;
		/// <summary>
		/// Starts true to match the timer, which is not enabled at creation, so nothing refreshes
		/// until the owner sets Paused to false.
		/// </summary>
		private bool paused = true;
		private System.ComponentModel.IContainer components = null;

		public Summary_TAB()
		{
			// Must run before LocalizeForm, because the labels it writes are created here.
			InitializeComponent();
			LocalizeForm();
		}

		/// <summary>
		/// Sets only the caption labels and the group box title, appending a colon after most
		/// translations. The value labels are left to the tick handler.
		/// </summary>
		public void LocalizeForm()
		{
      this.LBL_current_text.Text = ConfigManager.myLanguageManager.Translate("Current position");
      this.LBL_measurements_text.Text = ConfigManager.myLanguageManager.Translate("Measurements")+":";
      this.LBL_waypoints_text.Text = ConfigManager.myLanguageManager.Translate("Waypoints")+":";

      this.GRPB_current.Text = ConfigManager.myLanguageManager.Translate("Current Measurement");
      this.LBL_cur_created.Text = ConfigManager.myLanguageManager.Translate("Created")+":";
      this.LBL_cur_duration.Text = ConfigManager.myLanguageManager.Translate("Duration")+":";
      this.LBL_cur_length.Text = ConfigManager.myLanguageManager.Translate("Length")+":";
      this.LBL_cur_name.Text = ConfigManager.myLanguageManager.Translate("Name")+":";
      this.LBL_cur_points.Text = ConfigManager.myLanguageManager.Translate("Points recorded")+":";
		}

		public bool Paused
		{
			get { return paused; }
			set 
			{
				paused = value;
				// Refreshes right away so the tab shows current data without waiting up to a
				// second for the first tick. The null sender is not used by the handler.
				if(!paused) myTimer_Tick(null, EventArgs.Empty);
				myTimer.Enabled = !paused; 
			}
		}

		private void myTimer_Tick(object sender, EventArgs e)
		{
			// Any exception ends the refresh silently, so labels written before the failure keep
			// their new text and the rest keep their old text.
			try
			{
				this.LBL_measurements.Text = ""+MeasurementsManager.Count;
				this.LBL_waypoints.Text = ""+WaypointsManager.Count;
				// The position label is filled only when CurrentPosition is not null. Otherwise it
				// shows the translated no-fix text between dashes.
				if(GPSinterface.CurrentPosition != null)
				{
					this.LBL_current.Text = MeasurementsManager.FormatPosition(GPSinterface.CurrentPosition3D);
					// Altitude is appended after a space only when it is not Distance.Empty,
					// giving the formatted position, a space, then the formatted length.
					if(GPSinterface.CurrentAltitude != Distance.Empty) this.LBL_current.Text += " "+MeasurementsManager.FormatLength(GPSinterface.CurrentAltitude, true, false);
				}
				else
				{
					this.LBL_current.Text = "- "+ConfigManager.myLanguageManager.Translate("No GPS fix")+" -";
				}
				if(MeasurementsManager.CurrentMeasurement != null)
				{
					LBL_cur_created_value.Text = MeasurementsManager.CurrentMeasurement.Created.ToShortDateString()+" "+MeasurementsManager.CurrentMeasurement.Created.ToShortTimeString();
					LBL_cur_name_value.Text = MeasurementsManager.CurrentMeasurement.Name;
					// While the measurement is loading, its status text replaces the point count,
					// duration and length.
					if(MeasurementsManager.CurrentMeasurement.Status == GPSmeter_core.Measurement.MeasurementStatus.Loading)
					{
						LBL_cur_points_value.Text = MeasurementsManager.CurrentMeasurement.StatusString;
						LBL_cur_duration_value.Text = MeasurementsManager.CurrentMeasurement.StatusString;
						LBL_cur_length_value.Text = MeasurementsManager.CurrentMeasurement.StatusString;
					}
					else
					{
						LBL_cur_points_value.Text = ""+MeasurementsManager.CurrentMeasurement.Count;
						LBL_cur_duration_value.Text = MeasurementsManager.FormatTimespan(MeasurementsManager.CurrentMeasurement.MeteringTime, MeasurementsManager.CurrentMeasurement.UseMilisecondsInterval);
						LBL_cur_length_value.Text = MeasurementsManager.FormatLength(MeasurementsManager.CurrentMeasurement.Distance, true, false);
						// The suffix follows the showgndroutes setting: true appends " [2D]",
						// false appends " [3D]".
						if(ConfigManager.showgndroutes)
							LBL_cur_length_value.Text += " [2D]"; 
						else 
							LBL_cur_length_value.Text += " [3D]";
					}
				}
				else
				{
					LBL_cur_created_value.Text = ConfigManager.myLanguageManager.Translate("No measurement selected");
					LBL_cur_duration_value.Text = ConfigManager.myLanguageManager.Translate("No measurement selected");
					LBL_cur_length_value.Text = ConfigManager.myLanguageManager.Translate("No measurement selected");
					LBL_cur_name_value.Text = ConfigManager.myLanguageManager.Translate("No measurement selected");
					LBL_cur_points_value.Text = ConfigManager.myLanguageManager.Translate("No measurement selected");
				}
			}
			catch(Exception)
			{
			}
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// The timer is not added to components, so it is disposed here separately.
			this.myTimer.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the fixed layout for a 240 by 176 area with a one-second timer. The initial
		/// value-label texts are overwritten by LocalizeForm and by the first tick.
		/// </summary>
		private void InitializeComponent()
		{
			this.GRPB_current = new OpenNETCF.Windows.Forms.GroupBox();
			this.LBL_cur_points_value = new System.Windows.Forms.Label();
			this.LBL_cur_length_value = new System.Windows.Forms.Label();
			this.LBL_cur_duration_value = new System.Windows.Forms.Label();
			this.LBL_cur_created_value = new System.Windows.Forms.Label();
			this.LBL_cur_name_value = new System.Windows.Forms.Label();
			this.LBL_cur_points = new System.Windows.Forms.Label();
			this.LBL_cur_duration = new System.Windows.Forms.Label();
			this.LBL_cur_length = new System.Windows.Forms.Label();
			this.LBL_cur_name = new System.Windows.Forms.Label();
			this.LBL_cur_created = new System.Windows.Forms.Label();
			this.LBL_current_text = new System.Windows.Forms.Label();
			this.LBL_waypoints_text = new System.Windows.Forms.Label();
			this.LBL_current = new System.Windows.Forms.Label();
			this.LBL_waypoints = new System.Windows.Forms.Label();
			this.LBL_measurements = new System.Windows.Forms.Label();
			this.LBL_measurements_text = new System.Windows.Forms.Label();
			this.myTimer = new System.Windows.Forms.Timer();
			this.GRPB_current.SuspendLayout();
			this.SuspendLayout();
			// 
			// GRPB_current
			// 
			this.GRPB_current.BackColor = Color.FromArgb(175, 200, 200);
			this.GRPB_current.Controls.Add(this.LBL_cur_points_value);
			this.GRPB_current.Controls.Add(this.LBL_cur_length_value);
			this.GRPB_current.Controls.Add(this.LBL_cur_duration_value);
			this.GRPB_current.Controls.Add(this.LBL_cur_created_value);
			this.GRPB_current.Controls.Add(this.LBL_cur_name_value);
			this.GRPB_current.Controls.Add(this.LBL_cur_points);
			this.GRPB_current.Controls.Add(this.LBL_cur_duration);
			this.GRPB_current.Controls.Add(this.LBL_cur_length);
			this.GRPB_current.Controls.Add(this.LBL_cur_name);
			this.GRPB_current.Controls.Add(this.LBL_cur_created);
			this.GRPB_current.Location = new System.Drawing.Point(3, 73);
			this.GRPB_current.Name = "GRPB_current";
			this.GRPB_current.Size = new System.Drawing.Size(234, 100);
			this.GRPB_current.Text = "Current Measurement";
			// 
			// LBL_cur_points_value
			// 
			this.LBL_cur_points_value.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.LBL_cur_points_value.Location = new System.Drawing.Point(126, 82);
			this.LBL_cur_points_value.Name = "LBL_cur_points_value";
			this.LBL_cur_points_value.Size = new System.Drawing.Size(105, 16);
			this.LBL_cur_points_value.Text = "Waypoints:";
			// 
			// LBL_cur_length_value
			// 
			this.LBL_cur_length_value.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.LBL_cur_length_value.Location = new System.Drawing.Point(126, 66);
			this.LBL_cur_length_value.Name = "LBL_cur_length_value";
			this.LBL_cur_length_value.Size = new System.Drawing.Size(105, 16);
			this.LBL_cur_length_value.Text = "Waypoints:";
			// 
			// LBL_cur_duration_value
			// 
			this.LBL_cur_duration_value.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.LBL_cur_duration_value.Location = new System.Drawing.Point(126, 50);
			this.LBL_cur_duration_value.Name = "LBL_cur_duration_value";
			this.LBL_cur_duration_value.Size = new System.Drawing.Size(105, 16);
			this.LBL_cur_duration_value.Text = "Waypoints:";
			// 
			// LBL_cur_created_value
			// 
			this.LBL_cur_created_value.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.LBL_cur_created_value.Location = new System.Drawing.Point(126, 34);
			this.LBL_cur_created_value.Name = "LBL_cur_created_value";
			this.LBL_cur_created_value.Size = new System.Drawing.Size(105, 16);
			this.LBL_cur_created_value.Text = "Waypoints:";
			// 
			// LBL_cur_name_value
			// 
			this.LBL_cur_name_value.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.LBL_cur_name_value.Location = new System.Drawing.Point(126, 18);
			this.LBL_cur_name_value.Name = "LBL_cur_name_value";
			this.LBL_cur_name_value.Size = new System.Drawing.Size(105, 16);
			this.LBL_cur_name_value.Text = "Waypoints:";
			// 
			// LBL_cur_points
			// 
			this.LBL_cur_points.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.LBL_cur_points.Location = new System.Drawing.Point(3, 82);
			this.LBL_cur_points.Name = "LBL_cur_points";
			this.LBL_cur_points.Size = new System.Drawing.Size(124, 16);
			this.LBL_cur_points.Text = "Points recorded:";
			this.LBL_cur_points.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// LBL_cur_duration
			// 
			this.LBL_cur_duration.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.LBL_cur_duration.Location = new System.Drawing.Point(3, 50);
			this.LBL_cur_duration.Name = "LBL_cur_duration";
			this.LBL_cur_duration.Size = new System.Drawing.Size(124, 16);
			this.LBL_cur_duration.Text = "Duration:";
			this.LBL_cur_duration.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// LBL_cur_length
			// 
			this.LBL_cur_length.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.LBL_cur_length.Location = new System.Drawing.Point(3, 66);
			this.LBL_cur_length.Name = "LBL_cur_length";
			this.LBL_cur_length.Size = new System.Drawing.Size(124, 16);
			this.LBL_cur_length.Text = "Length:";
			this.LBL_cur_length.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// LBL_cur_name
			// 
			this.LBL_cur_name.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.LBL_cur_name.Location = new System.Drawing.Point(3, 18);
			this.LBL_cur_name.Name = "LBL_cur_name";
			this.LBL_cur_name.Size = new System.Drawing.Size(124, 16);
			this.LBL_cur_name.Text = "Name:";
			this.LBL_cur_name.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// LBL_cur_created
			// 
			this.LBL_cur_created.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.LBL_cur_created.Location = new System.Drawing.Point(3, 34);
			this.LBL_cur_created.Name = "LBL_cur_created";
			this.LBL_cur_created.Size = new System.Drawing.Size(124, 16);
			this.LBL_cur_created.Text = "Created:";
			this.LBL_cur_created.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// LBL_current_text
			// 
			this.LBL_current_text.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.LBL_current_text.Location = new System.Drawing.Point(2, 2);
			this.LBL_current_text.Name = "LBL_current_text";
			this.LBL_current_text.Size = new System.Drawing.Size(100, 16);
			this.LBL_current_text.Text = "Current position:";
			this.LBL_current_text.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// LBL_waypoints_text
			// 
			this.LBL_waypoints_text.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.LBL_waypoints_text.Location = new System.Drawing.Point(2, 54);
			this.LBL_waypoints_text.Name = "LBL_waypoints_text";
			this.LBL_waypoints_text.Size = new System.Drawing.Size(100, 16);
			this.LBL_waypoints_text.Text = "Waypoints:";
			this.LBL_waypoints_text.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// LBL_current
			// 
			this.LBL_current.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.LBL_current.Location = new System.Drawing.Point(108, 2);
			this.LBL_current.Name = "LBL_current";
			this.LBL_current.Size = new System.Drawing.Size(129, 32);
			this.LBL_current.Text = "Current position:";
			// 
			// LBL_waypoints
			// 
			this.LBL_waypoints.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.LBL_waypoints.Location = new System.Drawing.Point(107, 54);
			this.LBL_waypoints.Name = "LBL_waypoints";
			this.LBL_waypoints.Size = new System.Drawing.Size(129, 16);
			this.LBL_waypoints.Text = "Waypoints:";
			// 
			// LBL_measurements
			// 
			this.LBL_measurements.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.LBL_measurements.Location = new System.Drawing.Point(107, 38);
			this.LBL_measurements.Name = "LBL_measurements";
			this.LBL_measurements.Size = new System.Drawing.Size(129, 16);
			this.LBL_measurements.Text = "Waypoints:";
			// 
			// LBL_measurements_text
			// 
			this.LBL_measurements_text.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.LBL_measurements_text.Location = new System.Drawing.Point(2, 38);
			this.LBL_measurements_text.Name = "LBL_measurements_text";
			this.LBL_measurements_text.Size = new System.Drawing.Size(100, 16);
			this.LBL_measurements_text.Text = "Measurements:";
			this.LBL_measurements_text.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// myTimer
			// 
			this.myTimer.Interval = 1000;
			this.myTimer.Tick += new System.EventHandler(this.myTimer_Tick);
			// 
			// Summary_TAB
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = Color.FromArgb(175, 200, 200);
			this.Controls.Add(this.LBL_measurements);
			this.Controls.Add(this.LBL_measurements_text);
			this.Controls.Add(this.LBL_waypoints);
			this.Controls.Add(this.LBL_current);
			this.Controls.Add(this.LBL_waypoints_text);
			this.Controls.Add(this.LBL_current_text);
			this.Controls.Add(this.GRPB_current);
			this.Name = "Summary_TAB";
			this.Size = new System.Drawing.Size(240, 176);
			this.GRPB_current.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
