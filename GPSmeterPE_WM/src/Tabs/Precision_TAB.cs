/*
 * Shows the current horizontal and vertical DOP beside user-set maximum thresholds and whether
 * fixes are being accepted. Two track bars, with a range of 1 to 8, send new maximums to
 * GPSinterface. A timer re-reads the configured maximums and GPS readings and redraws the labels.
 * Setting Paused stops the timer. Clearing it refreshes once and then restarts the timer.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GPSmeter_core;

namespace GPSmeterPE_WM.Tabs
{
	public partial class Precision_TAB : UserControl
	{
		bool paused = false;
		public Precision_TAB()
		{
			InitializeComponent();
		}

		private void TB_hdop_ValueChanged(object sender, EventArgs e)
		{
			GPSinterface.SetMaximumHDOP(TB_hdop.Value);
		}

		private void TB_vdop_ValueChanged(object sender, EventArgs e)
		{
			GPSinterface.SetMaximumVDOP(TB_vdop.Value);
		}

		#region Visibility Changes (timer handling)
		public bool Paused
		{
			get { return paused; }
			set
			{
				paused = value;
				// Unpausing redraws at once instead of waiting a full timer interval.
				if(!paused) myTimer_Tick(null,EventArgs.Empty);
				myTimer.Enabled = !paused;
			}
		}
		#endregion

		private void myTimer_Tick(object sender, EventArgs e)
		{
			// Any exception during a refresh is dropped, and the next tick tries again.
			try
			{
				// The bars accept only 1 to 8, so stored maximums above 8 are sent to GPSinterface
				// as 8 before the bars are set.
				if (ConfigManager.maxhdop > 8) { GPSinterface.SetMaximumHDOP(8);} 
				if (ConfigManager.maxvdop > 8) { GPSinterface.SetMaximumVDOP(8); } 
	
					// Writing a different value raises ValueChanged, which passes it back through
					// SetMaximumVDOP or SetMaximumHDOP.
					TB_vdop.Value = ConfigManager.maxvdop;
					TB_hdop.Value = ConfigManager.maxhdop;

					LBL_current_HDOP.Text = ConfigManager.myLanguageManager.Translate("Current")
															   + " HDOP: " + GPSinterface.CurrentHDOP.Value + " (" + GPSinterface.CurrentHDOPRating + ")";
					LBL_maximumHDOP.Text = "HDOP " + ConfigManager.myLanguageManager.Translate("Threshold value") + ": " + GPSinterface.CurrentMaximumHDOP + " (" + GPSinterface.GetDOPRating(GPSinterface.CurrentMaximumHDOP) + ")";
					LBL_current_VDOP.Text = ConfigManager.myLanguageManager.Translate("Current")
															   + " VDOP: " + GPSinterface.CurrentVDOP.Value + " (" + GPSinterface.CurrentVDOPRating + ")";
					LBL_maximumVDOP.Text = "VDOP " + ConfigManager.myLanguageManager.Translate("Threshold value") + ": " + GPSinterface.CurrentMaximumVDOP + " (" + GPSinterface.GetDOPRating(GPSinterface.CurrentMaximumVDOP) + ")";

					// Example: a current HDOP of 3.5 with a maximum of 2 turns the line red, while
					// an equal value counts as accepted.
					if (GPSinterface.CurrentHDOP.Value > ConfigManager.maxhdop)
					{
						LBL_precision_horizontal.ForeColor = Color.Red;
						LBL_precision_horizontal.Text = ConfigManager.myLanguageManager.Translate("Positions are being ignored!");
					}
					else
					{
						LBL_precision_horizontal.ForeColor = Color.Black;
						LBL_precision_horizontal.Text = ConfigManager.myLanguageManager.Translate("Positions are being accepted.");
					}
					if (GPSinterface.CurrentVDOP.Value > ConfigManager.maxvdop)
					{
						LBL_precision_vertical.ForeColor = Color.Red;
						LBL_precision_vertical.Text = ConfigManager.myLanguageManager.Translate("Altitudes are being ignored!");
					}
					else
					{
						LBL_precision_vertical.ForeColor = Color.Black;
						LBL_precision_vertical.Text = ConfigManager.myLanguageManager.Translate("Altitudes are being accepted.");
					}
			} catch (Exception) {}
		}
	}
}
