/*
 * A settings tab that, once enabled, sends the device's GPS position to a remote tracking server
 * on a repeating countdown. A one-second timer counts `counter` down. At zero it builds a
 * form-encoded body in `uploadData` and starts a background thread that POSTs it. `uploadData`
 * doubles as the busy marker: a new upload is built only while it is null, and `UploadThread`
 * clears it when finished. Turning tracking off, or calling `StopTracker`, sends a logout request
 * on the calling thread. Outcome, time and byte counts are kept in fields that each timer tick
 * copies into the labels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.IO;
using GeoFramework;
using OpenNETCF.Windows.Forms;
using System.Net;
using System.Text;
using System.Threading;

namespace GPSmeterPE_WM.Tabs
{
	public class quooxTracker_TAB : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.CheckBox checkBox1;
        private OpenNETCF.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox TB_tid;
        private System.Windows.Forms.TextBox TB_quid;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Timer myTimer;
        private System.Windows.Forms.Label LBL_traffic;
        private System.Windows.Forms.Label LBL_status;
        private System.Windows.Forms.Label LBL_laststate;
        private System.Windows.Forms.Label LBL_lastdoneDT;
        private System.Windows.Forms.Label LBL_trafficValue;
        private System.Windows.Forms.Label LBL_infoheader;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label LBL_updateinterval;

		/// <summary>
		/// Most recently started upload thread, kept so `Logout` can abort it.
		/// </summary>
		private System.Threading.Thread uploadThread = null;
		private System.ComponentModel.IContainer components = null;

        private bool paused = false;
		/// <summary>
		/// Target of the next POST: `UpdatePosition` and `UpdateOnlinestatus` set the update
		/// endpoint, and `Logout` switches it to the logout endpoint.
		/// </summary>
		private string uploadURL = "http://www.quoox.net/tracker/control/update.php";
		public enum UploadStates
		{
			none,
			done,
			failed
		}
        /// <summary>
        /// Written by the upload thread and read by the timer tick on the UI thread.
        /// </summary>
        private UploadStates lastUploadState = UploadStates.none;
        /// <summary>
        /// The initial value acts as a "never uploaded" marker, which `myTimer_Tick` detects by its
        /// year.
        /// </summary>
        private DateTime lastUploadDatetime = new DateTime(1977, 7, 27);
        private bool uploading = false;
        /// <summary>
        /// Request body of the pending upload; non-null means an upload is queued or running.
        /// </summary>
        private StringBuilder uploadData = null;
		/// <summary>
		/// Static, so shared by every instance; within this class the counters are only ever
		/// increased, so they accumulate across enable and disable cycles.
		/// </summary>
		private static int trafficIN = 0;
		private static int trafficOUT = 0;

		/// <summary>
		/// Seconds left before the next send; starts at 5, matching the first interval entry.
		/// </summary>
		private int counter = 5;
		public quooxTracker_TAB()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Setting `Text` here raises the TextChanged handlers, which write the trimmed text
			// back to the configuration.
			TB_quid.Text = GPSmeter_core.ConfigManager.quid;
            TB_tid.Text = GPSmeter_core.ConfigManager.tid;
			Localize();

		}

		/// <summary>
		/// Rebuilds the interval entries in the current language. The index is saved first because
		/// clearing the items drops the selection, then restored, with -1 becoming 0. Restoring it
		/// raises SelectedIndexChanged, which reloads `counter`. Entry order must match the mapping
		/// in `UpdateInterval`.
		/// </summary>
		private void Localize()
		{
            int index = comboBox1.SelectedIndex;
            comboBox1.Items.Clear();
            comboBox1.Items.Add(GPSmeter_core.ConfigManager.myLanguageManager.Translate("every <X> seconds").Replace("<X>", "5"));
            comboBox1.Items.Add(GPSmeter_core.ConfigManager.myLanguageManager.Translate("every <X> seconds").Replace("<X>", "10"));
            comboBox1.Items.Add(GPSmeter_core.ConfigManager.myLanguageManager.Translate("every <X> seconds").Replace("<X>", "15"));
            comboBox1.Items.Add(GPSmeter_core.ConfigManager.myLanguageManager.Translate("every <X> seconds").Replace("<X>", "30"));

            comboBox1.SelectedIndex = index < 0 ? 0 : index;

            LBL_infoheader.Text = GPSmeter_core.ConfigManager.myLanguageManager.Translate("Information at <X>").Replace("<X>", "http://www.quoox.net");

            checkBox1.Text = GPSmeter_core.ConfigManager.myLanguageManager.Translate("quoox|TRACKER enabled");
		}

        public bool Paused
        {
            get { return paused; }
            set
            {
                // Setting the flag also refreshes the translated texts through `Localize`; nothing
                // else in this class reads it.
                paused = value;
                Localize();
            }
        }

        public static int TrafficIN
		{
			get { return trafficIN; }
			set { trafficIN = value; }
		}

		public static int TrafficOUT
		{
			get { return trafficOUT; }
			set { trafficOUT = value; }
		}

		public static int Traffic
		{
			// For example, 120 bytes in and 340 out gives 460.
			get { return TrafficIN + TrafficOUT; }
		}

		/// <summary>
		/// Counts as online when the first address resolved for the device's own host name is not
		/// the loopback address. Any exception, including an empty address list, leaves the result
		/// false.
		/// </summary>
		public static bool IsConnected()
		{
            bool result = false;
            try
            {
                String strLocalHost = System.Net.Dns.GetHostName();
                IPHostEntry iphostentry = System.Net.Dns.GetHostEntry(strLocalHost);
                string strIP = iphostentry.AddressList[0].ToString();
                if (strIP.CompareTo(IPAddress.Parse("127.0.0.1").ToString()) != 0) result = true;
            }
            catch (Exception ex)
            {
            }
            return result;
        }

		public UploadStates LastUploadState
		{
			get { return lastUploadState; }
		}

		public DateTime LastUploadDatetime
		{
			get { return lastUploadDatetime; }
		}

		public bool Uploading
		{
			get { return uploading; }
		}

		/// <summary>
		/// Runs on a background thread, or directly from `Logout`. It ASCII-encodes `uploadData`,
		/// POSTs it, and reads the entire reply. OUT counts request bytes and IN counts reply
		/// characters.
		/// </summary>
		private void UploadThread()
		{
			if (uploadData != null)
			{
				uploading = true;
				try
				{
					ASCIIEncoding ae = new ASCIIEncoding();
					byte[] bytes = ae.GetBytes(uploadData.ToString());

					HttpWebRequest httpWReq = (HttpWebRequest) HttpWebRequest.Create(uploadURL);
					
					httpWReq.Method = "POST";
					httpWReq.ContentType = "application/x-www-form-urlencoded";
					httpWReq.ContentLength = bytes.Length;

					Stream httpReqStream = httpWReq.GetRequestStream();
					httpReqStream.Write(bytes, 0, bytes.Length);
					TrafficOUT += bytes.Length;
					httpReqStream.Close();

					WebResponse webResponse = httpWReq.GetResponse();
					Stream stmResponse = webResponse.GetResponseStream();
					StreamReader reader = new StreamReader(stmResponse);
					string strResult = reader.ReadToEnd();
					TrafficIN += strResult.Length;
					reader.Close();
					stmResponse.Close();
					webResponse.Close();
					httpReqStream.Close();

					// Only a reply that trims to exactly "1" is success and stamps the time; any
					// other reply or any exception marks failure.
					if (strResult.Trim().Equals("1"))
					{
						lastUploadState = UploadStates.done;
						lastUploadDatetime = DateTime.Now;
					}	
					else
						lastUploadState = UploadStates.failed;
				}
				catch (Exception ex)
				{

					lastUploadState = UploadStates.failed;
				}

                // Cleared after success and failure alike, so the next countdown can start a new
                // upload.
                uploadData = null;
				uploading = false;
			}
		}

		/// <summary>
		/// Queues a position upload only when none is pending. Altitude, speed and bearing are
		/// rounded to whole numbers, so 123.6 becomes 124; latitude and longitude are sent
		/// unrounded.
		/// </summary>
		private void UpdatePosition(double lat, double lon, double alt, double spd, double dir)
		{
			if ((uploadData == null) && (TB_tid.Text.Trim() != null))
			{
				uploadURL = "http://www.quoox.net/tracker/control/update.php";

				uploadData = new StringBuilder();
                uploadData.Append("quid=" + TB_quid.Text.Trim());
                uploadData.Append("&tid=" + TB_tid.Text.Trim());
                uploadData.Append("&lat=" + GPSmeter_core.Core.PrepareForSave(lat));
                uploadData.Append("&lon=" + GPSmeter_core.Core.PrepareForSave(lon));
                uploadData.Append("&alt=" + GPSmeter_core.Core.PrepareForSave(Math.Round(alt)));
                uploadData.Append("&spd=" + GPSmeter_core.Core.PrepareForSave(Math.Round(spd)));
                uploadData.Append("&dir=" + GPSmeter_core.Core.PrepareForSave(Math.Round(dir)));

				// A background thread does not keep the process alive at exit, and below-normal
				// priority leaves the UI thread ahead of it.
				uploadThread = new Thread(new ThreadStart(UploadThread));
				uploadThread.IsBackground = true;
                uploadThread.Priority = ThreadPriority.BelowNormal;
				uploadThread.Start();
			}
		}

        /// <summary>
        /// Sends only the two IDs; the timer uses this when there is no 3D fix.
        /// </summary>
        private void UpdateOnlinestatus()
		{
			if ((uploadData == null) && (TB_tid.Text.Trim() != null))
			{
				uploadURL = "http://www.quoox.net/tracker/control/update.php";

				uploadData = new StringBuilder();
                uploadData.Append("quid=" + TB_quid.Text.Trim());
                uploadData.Append("&tid=" + TB_tid.Text.Trim());

				uploadThread = new Thread(new ThreadStart(UploadThread));
				uploadThread.IsBackground = true;
                uploadThread.Priority = ThreadPriority.BelowNormal;
				uploadThread.Start();
			}
		}

		/// <summary>
		/// Aborts a pending upload if one exists, then sends the logout request synchronously, so
		/// the caller waits until the server replies or the request fails.
		/// </summary>
		private void Logout()
		{			

			if (uploadData != null)
			{
                try
                {
                    uploadThread.Abort();
                }
                catch (Exception exc)
                {
                }
			}

			if (TB_tid.Text.Trim() != null)
			{
                uploadURL = "http://www.quoox.net/tracker/control/logout.php";

				uploadData = new StringBuilder();
				uploadData.Append("quid=" + TB_quid.Text.Trim());
				uploadData.Append("&tid=" + TB_tid.Text.Trim());

				UploadThread();
			}
		}

        private int UpdateInterval
        {
            get
            {
                // Maps index 0, 1, 2 and 3 to 5, 10, 15 and 30 seconds; any other index, including
                // -1, falls back to 5.
                if (comboBox1.SelectedIndex == 0)
                    return 5;
                else if (comboBox1.SelectedIndex == 1)
                    return 10;
                else if (comboBox1.SelectedIndex == 2)
                    return 15;
                else if (comboBox1.SelectedIndex == 3)
                    return 30;
                return 5;
            }
        }

		/// <summary>
		/// Fires each second while tracking is on. During an upload the countdown is frozen, so a
		/// slow request postpones the next one. With a 10-second interval, ticks show 10 down to 1,
		/// and the tick showing 1 decrements to 0 and sends.
		/// </summary>
		private void myTimer_Tick(object sender, System.EventArgs e)
		{
			if (Uploading)
				LBL_status.Text = "Uploading...";
			else
			{
                LBL_status.Text = GPSmeter_core.ConfigManager.myLanguageManager.Translate("Next upload in <X> seconds").Replace("<X>", counter.ToString()) + "...";

				counter--;
			}

			if (counter == 0)
			{
				// With a connection and a 3D fix the position is sent; with a connection but no
				// fix only the IDs are sent; without a connection only a message is shown. In
				// every case the counter is reloaded.
				if (IsConnected())
				{
					if (GPSmeter_core.GPSinterface.GotFix3D)
						UpdatePosition(GPSmeter_core.GPSinterface.CurrentPosition3D.Latitude.DecimalDegrees,
							GPSmeter_core.GPSinterface.CurrentPosition3D.Longitude.DecimalDegrees, 
							GPSmeter_core.GPSinterface.CurrentPosition3D.Altitude.ToMeters().Value,
							GPSmeter_core.GPSinterface.CurrentSpeed.ToMetersPerSecond().Value,
							GPSmeter_core.GPSinterface.CurrentBearing);
					else
					{
                        LBL_status.Text = GPSmeter_core.ConfigManager.myLanguageManager.Translate("No GPS fix");
						UpdateOnlinestatus();
					}
				}
				else
				{
					LBL_status.Text = GPSmeter_core.ConfigManager.myLanguageManager.Translate("No internet connection available!");
				}

                counter = UpdateInterval;
				
				LBL_traffic.Text = "Traffic IN/OUT:ALL (byte):";
				LBL_trafficValue.Text = TrafficIN + "/" + TrafficOUT + ":" + Traffic;
			}

			LBL_laststate.Text = "Last upload state: " + LastUploadState.ToString();
			// The marker year means no successful upload has happened yet.
			if (LastUploadDatetime.Year != 1977)
				LBL_lastdoneDT.Text = "Last upload: " + LastUploadDatetime.ToLongTimeString();
			else
				LBL_lastdoneDT.Text = "Last upload done: -";
		}

        #region Events

		/// <summary>
		/// Enabling requires both stored IDs to be non-empty and a Yes to the cost warning, whose
		/// default button is No. Otherwise the box is unchecked again, which re-enters this handler
		/// in the else branch. Enabling also locks the ID fields until tracking is turned off.
		/// </summary>
		private void checkBox1_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (checkBox1.Checked)
			{
                if ((GPSmeter_core.ConfigManager.quid.Trim().Length == 0) || 
                    (GPSmeter_core.ConfigManager.tid.Trim().Length == 0))
				{
					MessageBox.Show(GPSmeter_core.ConfigManager.myLanguageManager.Translate("You need to enter your quoox|TRACKER data!"),
						GPSmeter_core.ConfigManager.myLanguageManager.Translate("Data missing!"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					checkBox1.Checked = false;
				}
				else
				{
					DialogResult result = MessageBox.Show(GPSmeter_core.ConfigManager.myLanguageManager.Translate("quoox|TRACKER service may cause additional costs since data is transfered via internet! Do you want to continue?"),
						GPSmeter_core.ConfigManager.myLanguageManager.Translate("Are you sure?"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
					if (result == DialogResult.Yes)
					{
                        counter = UpdateInterval;

						myTimer.Enabled = true;
						groupBox1.Enabled = false;
					}
					else
						checkBox1.Checked = false;
				}
			}
			else
			{
				// Checking the timer skips logout on the re-entry caused by a rejected enable,
				// because the timer was never started.
				if (myTimer.Enabled)
					Logout();
				
				myTimer.Enabled = false;
				groupBox1.Enabled = true;
				LBL_status.Text = "";
				LBL_traffic.Text = "";
				LBL_laststate.Text = "";
				LBL_lastdoneDT.Text = "";
				LBL_trafficValue.Text = "";
			}
		}

		private void TB_quid_TextChanged(object sender, System.EventArgs e)
		{
            // Saved on every edit so the enable check reads current values.
            GPSmeter_core.ConfigManager.quid = TB_quid.Text.Trim();
		}

		private void TB_tid_TextChanged(object sender, System.EventArgs e)
		{
			GPSmeter_core.ConfigManager.tid = TB_tid.Text.Trim();
		}

        #endregion

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Restarts the countdown with the new interval, and also runs when `Localize` restores
            // the selection.
            counter = UpdateInterval;
        }

        /// <summary>
        /// Logs out of the tracker if it is active.
        /// No UI changes!
        /// </summary>
        public void StopTracker()
        {
            // Tests the timer rather than the checkbox, so a logout is sent only while tracking
            // runs; the timer and labels are left as they are.
            if(myTimer.Enabled)
                Logout();
        }


        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed parts are released only on an explicit dispose, not when `disposing` is
            // false.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new OpenNETCF.Windows.Forms.GroupBox();
            this.TB_tid = new System.Windows.Forms.TextBox();
            this.TB_quid = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.myTimer = new System.Windows.Forms.Timer();
            this.LBL_traffic = new System.Windows.Forms.Label();
            this.LBL_status = new System.Windows.Forms.Label();
            this.LBL_laststate = new System.Windows.Forms.Label();
            this.LBL_lastdoneDT = new System.Windows.Forms.Label();
            this.LBL_trafficValue = new System.Windows.Forms.Label();
            this.LBL_infoheader = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.LBL_updateinterval = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBox1
            // 
            this.checkBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.checkBox1.Location = new System.Drawing.Point(3, 77);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(230, 20);
            this.checkBox1.TabIndex = 0;
            this.checkBox1.Text = "Enable quoox|TRACKER";
            this.checkBox1.CheckStateChanged += new System.EventHandler(this.checkBox1_CheckStateChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.groupBox1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(175)), ((System.Byte)(200)), ((System.Byte)(200)));
            this.groupBox1.Controls.Add(this.TB_tid);
            this.groupBox1.Controls.Add(this.TB_quid);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(3, 23);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(230, 52);
            // 
            // TB_tid
            // 
            this.TB_tid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.TB_tid.Location = new System.Drawing.Point(70, 27);
            this.TB_tid.Name = "TB_tid";
            this.TB_tid.Size = new System.Drawing.Size(156, 21);
            this.TB_tid.TabIndex = 4;
            this.TB_tid.TextChanged += new System.EventHandler(this.TB_tid_TextChanged);
            // 
            // TB_quid
            // 
            this.TB_quid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.TB_quid.Location = new System.Drawing.Point(70, 4);
            this.TB_quid.Name = "TB_quid";
            this.TB_quid.Size = new System.Drawing.Size(156, 21);
            this.TB_quid.TabIndex = 3;
            this.TB_quid.TextChanged += new System.EventHandler(this.TB_quid_TextChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(2, 29);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(66, 21);
            this.label2.Text = "tracker ID:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(2, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(66, 21);
            this.label1.Text = "quoox ID:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // myTimer
            // 
            this.myTimer.Interval = 1000;
            this.myTimer.Tick += new System.EventHandler(this.myTimer_Tick);
            // 
            // LBL_traffic
            // 
            this.LBL_traffic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.LBL_traffic.Location = new System.Drawing.Point(3, 183);
            this.LBL_traffic.Name = "LBL_traffic";
            this.LBL_traffic.Size = new System.Drawing.Size(230, 20);
            this.LBL_traffic.Text = "-";
            // 
            // LBL_status
            // 
            this.LBL_status.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.LBL_status.Location = new System.Drawing.Point(3, 123);
            this.LBL_status.Name = "LBL_status";
            this.LBL_status.Size = new System.Drawing.Size(230, 20);
            this.LBL_status.Text = "-";
            // 
            // LBL_laststate
            // 
            this.LBL_laststate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.LBL_laststate.Location = new System.Drawing.Point(3, 143);
            this.LBL_laststate.Name = "LBL_laststate";
            this.LBL_laststate.Size = new System.Drawing.Size(230, 20);
            this.LBL_laststate.Text = "-";
            // 
            // LBL_lastdoneDT
            // 
            this.LBL_lastdoneDT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.LBL_lastdoneDT.Location = new System.Drawing.Point(3, 163);
            this.LBL_lastdoneDT.Name = "LBL_lastdoneDT";
            this.LBL_lastdoneDT.Size = new System.Drawing.Size(230, 20);
            this.LBL_lastdoneDT.Text = "-";
            // 
            // LBL_trafficValue
            // 
            this.LBL_trafficValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.LBL_trafficValue.Location = new System.Drawing.Point(3, 203);
            this.LBL_trafficValue.Name = "LBL_trafficValue";
            this.LBL_trafficValue.Size = new System.Drawing.Size(230, 20);
            this.LBL_trafficValue.Text = "-";
            // 
            // LBL_infoheader
            // 
            this.LBL_infoheader.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.LBL_infoheader.Location = new System.Drawing.Point(3, 3);
            this.LBL_infoheader.Name = "LBL_infoheader";
            this.LBL_infoheader.Size = new System.Drawing.Size(230, 20);
            this.LBL_infoheader.Text = "Information at http://www.quoox.net";
            this.LBL_infoheader.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // comboBox1
            // 
            this.comboBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.comboBox1.Location = new System.Drawing.Point(102, 98);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(127, 22);
            this.comboBox1.TabIndex = 7;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // LBL_updateinterval
            // 
            this.LBL_updateinterval.Location = new System.Drawing.Point(3, 100);
            this.LBL_updateinterval.Name = "LBL_updateinterval";
            this.LBL_updateinterval.Size = new System.Drawing.Size(93, 20);
            this.LBL_updateinterval.Text = "Updateinterval:";
            this.LBL_updateinterval.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // quooxTracker_TAB
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(175)), ((System.Byte)(200)), ((System.Byte)(200)));
            this.Controls.Add(this.LBL_updateinterval);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.LBL_infoheader);
            this.Controls.Add(this.LBL_trafficValue);
            this.Controls.Add(this.LBL_lastdoneDT);
            this.Controls.Add(this.LBL_laststate);
            this.Controls.Add(this.LBL_status);
            this.Controls.Add(this.LBL_traffic);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.checkBox1);
            this.Name = "quooxTracker_TAB";
            this.Size = new System.Drawing.Size(236, 234);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
