/*
 * Form that lists GPS readings as caption/value label pairs and refreshes the values once a second
 * from GPSinterface. The constructor runs the tick handler once so values appear immediately.
 * Closing the form stops the timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using GPSmeter_core;
using MASPware;


namespace GPSmeterPE_WM
{
	public class StatusForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label LBL_localtime_value;
		private System.Windows.Forms.Label LBL_sattime_value;
		private System.Windows.Forms.Label LBL_fixquality_value;
		private System.Windows.Forms.Label LBL_fixmode_value;
		private System.Windows.Forms.Label LBL_fixstatus_value;
		private System.Windows.Forms.Label LBL_direction_value;
		private System.Windows.Forms.Label LBL_bearing_value;
		private System.Windows.Forms.Label LBL_speed_value;
		private System.Windows.Forms.Label LBL_altitude_value;
		private System.Windows.Forms.Label LBL_longitude_value;
		private System.Windows.Forms.Label LBL_latitude_value;
		private System.Windows.Forms.Label LBL_localtime_text;
		private System.Windows.Forms.Label LBL_sattime_text;
		private System.Windows.Forms.Label LBL_fixquality_text;
		private System.Windows.Forms.Label LBL_fixmode_text;
		private System.Windows.Forms.Label LBL_fixstatus_text;
		private System.Windows.Forms.Label LBL_direction_text;
		private System.Windows.Forms.Label LBL_bearing_text;
		private System.Windows.Forms.Label LBL_speed_text;
		private System.Windows.Forms.Label LBL_altitude_text;
		private System.Windows.Forms.Label LBL_longitude_text;
		private System.Windows.Forms.Label LBL_latitude_text;
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components = null;
		
        protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Captions sit at x=5, bold and right-aligned, with their values at x=101 on the same
		/// rows. timer1 is enabled here with a 1000 ms interval, so it starts ticking as soon as
		/// the form is built.
		/// </summary>
		private void InitializeComponent()
		{
          this.LBL_localtime_value = new System.Windows.Forms.Label();
          this.LBL_sattime_value = new System.Windows.Forms.Label();
          this.LBL_fixquality_value = new System.Windows.Forms.Label();
          this.LBL_fixmode_value = new System.Windows.Forms.Label();
          this.LBL_fixstatus_value = new System.Windows.Forms.Label();
          this.LBL_direction_value = new System.Windows.Forms.Label();
          this.LBL_bearing_value = new System.Windows.Forms.Label();
          this.LBL_speed_value = new System.Windows.Forms.Label();
          this.LBL_altitude_value = new System.Windows.Forms.Label();
          this.LBL_longitude_value = new System.Windows.Forms.Label();
          this.LBL_latitude_value = new System.Windows.Forms.Label();
          this.LBL_localtime_text = new System.Windows.Forms.Label();
          this.LBL_sattime_text = new System.Windows.Forms.Label();
          this.LBL_fixquality_text = new System.Windows.Forms.Label();
          this.LBL_fixmode_text = new System.Windows.Forms.Label();
          this.LBL_fixstatus_text = new System.Windows.Forms.Label();
          this.LBL_direction_text = new System.Windows.Forms.Label();
          this.LBL_bearing_text = new System.Windows.Forms.Label();
          this.LBL_speed_text = new System.Windows.Forms.Label();
          this.LBL_altitude_text = new System.Windows.Forms.Label();
          this.LBL_longitude_text = new System.Windows.Forms.Label();
          this.LBL_latitude_text = new System.Windows.Forms.Label();
          this.timer1 = new System.Windows.Forms.Timer();
          this.SuspendLayout();
          // 
          // LBL_localtime_value
          // 
          this.LBL_localtime_value.Location = new System.Drawing.Point(101, 255);
          this.LBL_localtime_value.Name = "LBL_localtime_value";
          this.LBL_localtime_value.Size = new System.Drawing.Size(136, 35);
          this.LBL_localtime_value.Text = "label12";
          // 
          // LBL_sattime_value
          // 
          this.LBL_sattime_value.Location = new System.Drawing.Point(101, 221);
          this.LBL_sattime_value.Name = "LBL_sattime_value";
          this.LBL_sattime_value.Size = new System.Drawing.Size(136, 35);
          this.LBL_sattime_value.Text = "label13";
          // 
          // LBL_fixquality_value
          // 
          this.LBL_fixquality_value.Location = new System.Drawing.Point(101, 197);
          this.LBL_fixquality_value.Name = "LBL_fixquality_value";
          this.LBL_fixquality_value.Size = new System.Drawing.Size(136, 20);
          this.LBL_fixquality_value.Text = "label14";
          // 
          // LBL_fixmode_value
          // 
          this.LBL_fixmode_value.Location = new System.Drawing.Point(101, 173);
          this.LBL_fixmode_value.Name = "LBL_fixmode_value";
          this.LBL_fixmode_value.Size = new System.Drawing.Size(136, 20);
          this.LBL_fixmode_value.Text = "label15";
          // 
          // LBL_fixstatus_value
          // 
          this.LBL_fixstatus_value.Location = new System.Drawing.Point(101, 149);
          this.LBL_fixstatus_value.Name = "LBL_fixstatus_value";
          this.LBL_fixstatus_value.Size = new System.Drawing.Size(136, 20);
          this.LBL_fixstatus_value.Text = "label16";
          // 
          // LBL_direction_value
          // 
          this.LBL_direction_value.Location = new System.Drawing.Point(101, 125);
          this.LBL_direction_value.Name = "LBL_direction_value";
          this.LBL_direction_value.Size = new System.Drawing.Size(136, 20);
          this.LBL_direction_value.Text = "label17";
          // 
          // LBL_bearing_value
          // 
          this.LBL_bearing_value.Location = new System.Drawing.Point(101, 101);
          this.LBL_bearing_value.Name = "LBL_bearing_value";
          this.LBL_bearing_value.Size = new System.Drawing.Size(136, 20);
          this.LBL_bearing_value.Text = "label18";
          // 
          // LBL_speed_value
          // 
          this.LBL_speed_value.Location = new System.Drawing.Point(101, 77);
          this.LBL_speed_value.Name = "LBL_speed_value";
          this.LBL_speed_value.Size = new System.Drawing.Size(136, 20);
          this.LBL_speed_value.Text = "label19";
          // 
          // LBL_altitude_value
          // 
          this.LBL_altitude_value.Location = new System.Drawing.Point(101, 53);
          this.LBL_altitude_value.Name = "LBL_altitude_value";
          this.LBL_altitude_value.Size = new System.Drawing.Size(136, 20);
          this.LBL_altitude_value.Text = "label20";
          // 
          // LBL_longitude_value
          // 
          this.LBL_longitude_value.Location = new System.Drawing.Point(101, 29);
          this.LBL_longitude_value.Name = "LBL_longitude_value";
          this.LBL_longitude_value.Size = new System.Drawing.Size(136, 20);
          this.LBL_longitude_value.Text = "label21";
          // 
          // LBL_latitude_value
          // 
          this.LBL_latitude_value.Location = new System.Drawing.Point(101, 5);
          this.LBL_latitude_value.Name = "LBL_latitude_value";
          this.LBL_latitude_value.Size = new System.Drawing.Size(136, 20);
          this.LBL_latitude_value.Text = "label22";
          // 
          // LBL_localtime_text
          // 
          this.LBL_localtime_text.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
          this.LBL_localtime_text.Location = new System.Drawing.Point(5, 255);
          this.LBL_localtime_text.Name = "LBL_localtime_text";
          this.LBL_localtime_text.Size = new System.Drawing.Size(95, 20);
          this.LBL_localtime_text.Text = "Local Time:";
          this.LBL_localtime_text.TextAlign = System.Drawing.ContentAlignment.TopRight;
          // 
          // LBL_sattime_text
          // 
          this.LBL_sattime_text.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
          this.LBL_sattime_text.Location = new System.Drawing.Point(5, 221);
          this.LBL_sattime_text.Name = "LBL_sattime_text";
          this.LBL_sattime_text.Size = new System.Drawing.Size(95, 20);
          this.LBL_sattime_text.Text = "Satellite Time:";
          this.LBL_sattime_text.TextAlign = System.Drawing.ContentAlignment.TopRight;
          // 
          // LBL_fixquality_text
          // 
          this.LBL_fixquality_text.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
          this.LBL_fixquality_text.Location = new System.Drawing.Point(5, 197);
          this.LBL_fixquality_text.Name = "LBL_fixquality_text";
          this.LBL_fixquality_text.Size = new System.Drawing.Size(95, 20);
          this.LBL_fixquality_text.Text = "Fix-Quality:";
          this.LBL_fixquality_text.TextAlign = System.Drawing.ContentAlignment.TopRight;
          // 
          // LBL_fixmode_text
          // 
          this.LBL_fixmode_text.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
          this.LBL_fixmode_text.Location = new System.Drawing.Point(5, 173);
          this.LBL_fixmode_text.Name = "LBL_fixmode_text";
          this.LBL_fixmode_text.Size = new System.Drawing.Size(95, 20);
          this.LBL_fixmode_text.Text = "Fix-Mode:";
          this.LBL_fixmode_text.TextAlign = System.Drawing.ContentAlignment.TopRight;
          // 
          // LBL_fixstatus_text
          // 
          this.LBL_fixstatus_text.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
          this.LBL_fixstatus_text.Location = new System.Drawing.Point(5, 149);
          this.LBL_fixstatus_text.Name = "LBL_fixstatus_text";
          this.LBL_fixstatus_text.Size = new System.Drawing.Size(95, 20);
          this.LBL_fixstatus_text.Text = "Fix-Status:";
          this.LBL_fixstatus_text.TextAlign = System.Drawing.ContentAlignment.TopRight;
          // 
          // LBL_direction_text
          // 
          this.LBL_direction_text.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
          this.LBL_direction_text.Location = new System.Drawing.Point(5, 125);
          this.LBL_direction_text.Name = "LBL_direction_text";
          this.LBL_direction_text.Size = new System.Drawing.Size(95, 20);
          this.LBL_direction_text.Text = "Direction:";
          this.LBL_direction_text.TextAlign = System.Drawing.ContentAlignment.TopRight;
          // 
          // LBL_bearing_text
          // 
          this.LBL_bearing_text.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
          this.LBL_bearing_text.Location = new System.Drawing.Point(5, 101);
          this.LBL_bearing_text.Name = "LBL_bearing_text";
          this.LBL_bearing_text.Size = new System.Drawing.Size(95, 20);
          this.LBL_bearing_text.Text = "Bearing:";
          this.LBL_bearing_text.TextAlign = System.Drawing.ContentAlignment.TopRight;
          // 
          // LBL_speed_text
          // 
          this.LBL_speed_text.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
          this.LBL_speed_text.Location = new System.Drawing.Point(5, 77);
          this.LBL_speed_text.Name = "LBL_speed_text";
          this.LBL_speed_text.Size = new System.Drawing.Size(95, 20);
          this.LBL_speed_text.Text = "Speed:";
          this.LBL_speed_text.TextAlign = System.Drawing.ContentAlignment.TopRight;
          // 
          // LBL_altitude_text
          // 
          this.LBL_altitude_text.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
          this.LBL_altitude_text.Location = new System.Drawing.Point(5, 53);
          this.LBL_altitude_text.Name = "LBL_altitude_text";
          this.LBL_altitude_text.Size = new System.Drawing.Size(95, 20);
          this.LBL_altitude_text.Text = "Altitude:";
          this.LBL_altitude_text.TextAlign = System.Drawing.ContentAlignment.TopRight;
          // 
          // LBL_longitude_text
          // 
          this.LBL_longitude_text.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
          this.LBL_longitude_text.Location = new System.Drawing.Point(5, 29);
          this.LBL_longitude_text.Name = "LBL_longitude_text";
          this.LBL_longitude_text.Size = new System.Drawing.Size(95, 20);
          this.LBL_longitude_text.Text = "Longitude:";
          this.LBL_longitude_text.TextAlign = System.Drawing.ContentAlignment.TopRight;
          // 
          // LBL_latitude_text
          // 
          this.LBL_latitude_text.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
          this.LBL_latitude_text.Location = new System.Drawing.Point(5, 5);
          this.LBL_latitude_text.Name = "LBL_latitude_text";
          this.LBL_latitude_text.Size = new System.Drawing.Size(95, 20);
          this.LBL_latitude_text.Text = "Latitude:";
          this.LBL_latitude_text.TextAlign = System.Drawing.ContentAlignment.TopRight;
          // 
          // timer1
          // 
          this.timer1.Enabled = true;
          this.timer1.Interval = 1000;
          this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
          // 
          // StatusForm
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
          this.AutoScroll = true;
          this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(175)), ((System.Byte)(200)), ((System.Byte)(200)));
          this.ClientSize = new System.Drawing.Size(240, 294);
          this.Controls.Add(this.LBL_localtime_value);
          this.Controls.Add(this.LBL_sattime_value);
          this.Controls.Add(this.LBL_fixquality_value);
          this.Controls.Add(this.LBL_fixmode_value);
          this.Controls.Add(this.LBL_fixstatus_value);
          this.Controls.Add(this.LBL_direction_value);
          this.Controls.Add(this.LBL_bearing_value);
          this.Controls.Add(this.LBL_speed_value);
          this.Controls.Add(this.LBL_altitude_value);
          this.Controls.Add(this.LBL_longitude_value);
          this.Controls.Add(this.LBL_latitude_value);
          this.Controls.Add(this.LBL_localtime_text);
          this.Controls.Add(this.LBL_sattime_text);
          this.Controls.Add(this.LBL_fixquality_text);
          this.Controls.Add(this.LBL_fixmode_text);
          this.Controls.Add(this.LBL_fixstatus_text);
          this.Controls.Add(this.LBL_direction_text);
          this.Controls.Add(this.LBL_bearing_text);
          this.Controls.Add(this.LBL_speed_text);
          this.Controls.Add(this.LBL_altitude_text);
          this.Controls.Add(this.LBL_longitude_text);
          this.Controls.Add(this.LBL_latitude_text);
          this.ForeColor = System.Drawing.Color.Black;
          this.Name = "StatusForm";
          this.Text = "GPSmeterPE";
          this.Closed += new System.EventHandler(this.StatusForm_Closed);
          this.ResumeLayout(false);
        }
		#endregion


		public StatusForm()
		{
			InitializeComponent();

            // Called directly with a null sender so the designer placeholder texts such as
            // "label12" are replaced before the first timer tick.
            timer1_Tick(null, EventArgs.Empty);
		}

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // While disconnected, every GPS value label is blanked and the fix status reads
            // "Disconnected!". Only the local time keeps updating.
            if (GPSinterface.IsConnected)
            {
                LBL_latitude_value.Text = GPSinterface.Interpreter.Position.Latitude.ToString();
                LBL_longitude_value.Text = GPSinterface.Interpreter.Position.Longitude.ToString();
                LBL_altitude_value.Text = GPSinterface.Interpreter.Altitude.ToLocalUnitType().ToString();
                LBL_speed_value.Text = GPSinterface.Interpreter.Speed.ToLocalUnitType().ToString();
                LBL_bearing_value.Text = GPSinterface.Interpreter.Bearing.ToString();
                LBL_direction_value.Text = GPSinterface.Interpreter.Bearing.ToString("c");
                LBL_fixmode_value.Text = GPSinterface.Interpreter.FixMode.ToString();
                LBL_fixquality_value.Text = GPSinterface.Interpreter.FixQuality.ToString();
                // The status shown depends only on GotFix2D. FixMode and FixQuality are shown on
                // separate labels.
                if (GPSinterface.GotFix2D)
                {
                    LBL_fixstatus_value.Text = "Fix Obtained!";
                }
                else
                {
                    LBL_fixstatus_value.Text = "Fix Lost!";
                }
                // The satellite time is converted with ToLocalTime so it can be compared with the
                // local clock shown below it.
                LBL_sattime_value.Text = GPSinterface.Interpreter.DateTime.ToLocalTime().ToString();
            }
            else
            {
                LBL_latitude_value.Text = "";
                LBL_longitude_value.Text = "";
                LBL_altitude_value.Text = "";
                LBL_speed_value.Text = "";
                LBL_bearing_value.Text = "";
                LBL_direction_value.Text = "";
                LBL_fixmode_value.Text = "";
                LBL_fixquality_value.Text = "";
                LBL_fixstatus_value.Text = "Disconnected!";
                LBL_sattime_value.Text = "";
            }
            LBL_localtime_value.Text = DateTime.Now.ToString();
        }

        private void StatusForm_Closed(object sender, EventArgs e)
        {
            // Disabling the timer stops further ticks from writing to the labels of the closed
            // form.
            timer1.Enabled = false;
        }

	}
}
