/*
 * Shows the points of the current measurement as a paged table, filled only while the measurement
 * is stopped or paused. Unpausing the tab or pressing a page button calls Refill. Refill starts a
 * background thread that first loads an unloaded measurement fully, then hands over to the UI
 * thread to rebuild one page into a reused DataTable. The page begins at the shared startIndex,
 * which the buttons move by a tenth or a quarter of the point count. A newer refill ends an older
 * page fill through the shared refillerThread and update fields, and selecting a row puts that
 * point's number and timestamp in the header.
 */
using System;
using System.Data;
using System.Drawing;
using System.Data.OleDb;
using System.ComponentModel;
using System.Windows.Forms;
using GPSmeter_core;

namespace GPSmeterPE_WM.Tabs
{
	public class MEdit_TAB : UserControl
	{
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.Panel PNL_top;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel PNL_left;
		private System.Windows.Forms.Panel PNL_right;
		private System.Windows.Forms.Panel PNL_info;
		private System.Windows.Forms.Panel PNL_info_right;
		private System.Windows.Forms.Panel PNL_info_left;
		private System.Windows.Forms.Panel PNL_info_bottom;
		private System.Windows.Forms.Label LBL_info;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Button BTN_right_fast;
		private System.Windows.Forms.Button BTN_right_slow;
		private System.Windows.Forms.Button BTN_left_fast;
		private System.Windows.Forms.Button BTN_left_slow;
		private System.Windows.Forms.Panel PNL_header;
		private System.Windows.Forms.Label LBL_header;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Panel panel6;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Setting Paused to false starts a refill; setting it to true only records the value.
		/// </summary>
		private bool paused = false;
		private System.Threading.Thread refillerThread = null;
		/// <summary>
		/// Zero-based index of the first point on the page; the buttons keep it between 0 and Count
		/// - 1, and UpdateGrid resets it to 0 when it is past the end.
		/// </summary>
		private int startIndex = 0;
		/// <summary>
		/// Refill clears this before starting a thread and UpdateGrid sets it before its row loop;
		/// the loop and the final binding go on only while it stays true.
		/// </summary>
		private bool update = false;
		/// <summary>
		/// Built once with translated column names, then cleared and refilled; rows are written by
		/// those same translated names.
		/// </summary>
		private DataTable dt = null;
		
		public MEdit_TAB()
		{
			InitializeComponent();
			
			progressBar1.Hide();
		}
		
		public void LocalizeForm()
		{
		}
		
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose (disposing);
		}
		
		private void InitializeComponent()
		{
			dataGrid1 = new System.Windows.Forms.DataGrid();
			PNL_top = new System.Windows.Forms.Panel();
			panel1 = new System.Windows.Forms.Panel();
			PNL_left = new System.Windows.Forms.Panel();
			PNL_right = new System.Windows.Forms.Panel();
			PNL_info = new System.Windows.Forms.Panel();
			LBL_info = new System.Windows.Forms.Label();
			BTN_left_fast = new System.Windows.Forms.Button();
			BTN_left_slow = new System.Windows.Forms.Button();
			BTN_right_fast = new System.Windows.Forms.Button();
			BTN_right_slow = new System.Windows.Forms.Button();
			PNL_info_right = new System.Windows.Forms.Panel();
			PNL_info_left = new System.Windows.Forms.Panel();
			PNL_info_bottom = new System.Windows.Forms.Panel();
			progressBar1 = new System.Windows.Forms.ProgressBar();
			PNL_header = new System.Windows.Forms.Panel();
			LBL_header = new System.Windows.Forms.Label();
			panel3 = new System.Windows.Forms.Panel();
			panel4 = new System.Windows.Forms.Panel();
			panel6 = new System.Windows.Forms.Panel();
			PNL_info.SuspendLayout();
			PNL_header.SuspendLayout();
			SuspendLayout();
			
			
			this.dataGrid1.BackgroundColor = Color.FromArgb(128, 128, 128);
			this.dataGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid1.Location = new System.Drawing.Point(5, 21);
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.Size = new System.Drawing.Size(265, 174);
			this.dataGrid1.TabIndex = 0;
			this.dataGrid1.CurrentCellChanged += new System.EventHandler(this.dataGrid1_CurrentCellChanged);
			
			this.PNL_top.BackColor = Color.FromArgb(175, 200, 200);
			this.PNL_top.Dock = System.Windows.Forms.DockStyle.Top;
			this.PNL_top.Location = new System.Drawing.Point(0, 0);
			this.PNL_top.Name = "PNL_top";
			this.PNL_top.Size = new System.Drawing.Size(275, 5);
			
			this.panel1.BackColor = Color.FromArgb(175, 200, 200);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 231);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(275, 5);
			
			this.PNL_left.BackColor = Color.FromArgb(175, 200, 200);
			this.PNL_left.Dock = System.Windows.Forms.DockStyle.Left;
			this.PNL_left.Location = new System.Drawing.Point(0, 5);
			this.PNL_left.Name = "PNL_left";
			this.PNL_left.Size = new System.Drawing.Size(5, 226);
			
			this.PNL_right.BackColor = Color.FromArgb(175, 200, 200);
			this.PNL_right.Dock = System.Windows.Forms.DockStyle.Right;
			this.PNL_right.Location = new System.Drawing.Point(270, 5);
			this.PNL_right.Name = "PNL_right";
			this.PNL_right.Size = new System.Drawing.Size(5, 226);
			
			this.PNL_info.BackColor = System.Drawing.SystemColors.Control;
			this.PNL_info.Controls.Add(this.LBL_info);
			this.PNL_info.Controls.Add(this.BTN_left_fast);
			this.PNL_info.Controls.Add(this.BTN_left_slow);
			this.PNL_info.Controls.Add(this.BTN_right_fast);
			this.PNL_info.Controls.Add(this.BTN_right_slow);
			this.PNL_info.Controls.Add(this.PNL_info_right);
			this.PNL_info.Controls.Add(this.PNL_info_left);
			this.PNL_info.Controls.Add(this.PNL_info_bottom);
			this.PNL_info.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.PNL_info.Location = new System.Drawing.Point(5, 215);
			this.PNL_info.Name = "PNL_info";
			this.PNL_info.Size = new System.Drawing.Size(265, 16);
			
			this.LBL_info.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LBL_info.Font = new Font("Tahoma", 8F, FontStyle.Regular);
			this.LBL_info.Location = new System.Drawing.Point(61, 0);
			this.LBL_info.Name = "LBL_info";
			this.LBL_info.Size = new System.Drawing.Size(143, 15);
			this.LBL_info.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			
			this.BTN_left_fast.Dock = System.Windows.Forms.DockStyle.Left;
			this.BTN_left_fast.Location = new System.Drawing.Point(21, 0);
			this.BTN_left_fast.Name = "BTN_left_fast";
			this.BTN_left_fast.Size = new System.Drawing.Size(40, 15);
			this.BTN_left_fast.TabIndex = 7;
			this.BTN_left_fast.Text = "<<";
			this.BTN_left_fast.Click += new EventHandler(BTN_left_fast_Click);
			
			this.BTN_left_slow.Dock = System.Windows.Forms.DockStyle.Left;
			this.BTN_left_slow.Location = new System.Drawing.Point(1, 0);
			this.BTN_left_slow.Name = "BTN_left_slow";
			this.BTN_left_slow.Size = new System.Drawing.Size(20, 15);
			this.BTN_left_slow.TabIndex = 6;
			this.BTN_left_slow.Text = "<";
			this.BTN_left_slow.Click += new EventHandler(BTN_left_slow_Click);
			
			this.BTN_right_fast.Dock = System.Windows.Forms.DockStyle.Right;
			this.BTN_right_fast.Location = new System.Drawing.Point(204, 0);
			this.BTN_right_fast.Name = "BTN_right_fast";
			this.BTN_right_fast.Size = new System.Drawing.Size(40, 15);
			this.BTN_right_fast.TabIndex = 5;
			this.BTN_right_fast.Text = ">>";
			this.BTN_right_fast.Click += new EventHandler(BTN_right_fast_Click);
			
			this.BTN_right_slow.Dock = System.Windows.Forms.DockStyle.Right;
			this.BTN_right_slow.Location = new System.Drawing.Point(244, 0);
			this.BTN_right_slow.Name = "BTN_right_slow";
			this.BTN_right_slow.Size = new System.Drawing.Size(20, 15);
			this.BTN_right_slow.TabIndex = 4;
			this.BTN_right_slow.Text = ">";
			this.BTN_right_slow.Click += new EventHandler(BTN_right_slow_Click);

			this.PNL_info_right.BackColor = System.Drawing.Color.Black;
			this.PNL_info_right.Dock = System.Windows.Forms.DockStyle.Right;
			this.PNL_info_right.Location = new System.Drawing.Point(264, 0);
			this.PNL_info_right.Name = "PNL_info_right";
			this.PNL_info_right.Size = new System.Drawing.Size(1, 15);
			
			this.PNL_info_left.BackColor = System.Drawing.Color.Black;
			this.PNL_info_left.Dock = System.Windows.Forms.DockStyle.Left;
			this.PNL_info_left.Location = new System.Drawing.Point(0, 0);
			this.PNL_info_left.Name = "PNL_info_left";
			this.PNL_info_left.Size = new System.Drawing.Size(1, 15);
			
			this.PNL_info_bottom.BackColor = System.Drawing.Color.Black;
			this.PNL_info_bottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.PNL_info_bottom.Location = new System.Drawing.Point(0, 15);
			this.PNL_info_bottom.Name = "PNL_info_bottom";
			this.PNL_info_bottom.Size = new System.Drawing.Size(265, 1);
			
			this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.progressBar1.Location = new System.Drawing.Point(5, 195);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(265, 20);
			
			this.PNL_header.BackColor = System.Drawing.SystemColors.Control;
			this.PNL_header.Controls.Add(this.panel6);
			this.PNL_header.Controls.Add(this.LBL_header);
			this.PNL_header.Controls.Add(this.panel3);
			this.PNL_header.Controls.Add(this.panel4);
			this.PNL_header.Dock = System.Windows.Forms.DockStyle.Top;
			this.PNL_header.Location = new System.Drawing.Point(5, 5);
			this.PNL_header.Name = "PNL_header";
			this.PNL_header.Size = new System.Drawing.Size(265, 16);
			
			this.LBL_header.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LBL_header.Font = new Font("Tahoma", 8F, FontStyle.Regular);
			this.LBL_header.Location = new System.Drawing.Point(1, 0);
			this.LBL_header.Name = "LBL_header";
			this.LBL_header.Size = new System.Drawing.Size(263, 16);
			this.LBL_header.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			
			this.panel3.BackColor = System.Drawing.Color.Black;
			this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel3.Location = new System.Drawing.Point(264, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(1, 16);
			
			this.panel4.BackColor = System.Drawing.Color.Black;
			this.panel4.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel4.Location = new System.Drawing.Point(0, 0);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(1, 16);
			
			this.panel6.BackColor = System.Drawing.Color.Black;
			this.panel6.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel6.Location = new System.Drawing.Point(1, 0);
			this.panel6.Name = "panel6";
			this.panel6.Size = new System.Drawing.Size(263, 1);
			
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = Color.FromArgb(175, 200, 200);
			this.Controls.Add(this.dataGrid1);
			this.Controls.Add(this.PNL_header);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.PNL_info);
			this.Controls.Add(this.PNL_right);
			this.Controls.Add(this.PNL_left);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.PNL_top);
			this.Name = "MEdit_TAB";
			this.Size = new System.Drawing.Size(275, 236);
			PNL_info.ResumeLayout(false);
			PNL_header.ResumeLayout(false);
			ResumeLayout(false);
		}
		
		public bool Paused
		{
			get
			{
				return paused;
			}
			set
			{
				paused = value;
				
				if (!paused)
					Refill();
			}
		}
		
		/// <summary>
		/// Replaces any earlier refill thread; the new one is a background thread at below-normal
		/// priority.
		/// </summary>
		private void Refill()
		{
			if (refillerThread != null)
				refillerThread.Abort();
			
			update = false;
			refillerThread = new System.Threading.Thread(new System.Threading.ThreadStart(RefillRunner));
			refillerThread.IsBackground = true;
			refillerThread.Priority = System.Threading.ThreadPriority.BelowNormal;
			refillerThread.Start();
		}
		
		private delegate void d_UpdateDataGrid();

		private void RefillRunner()
		{
			// Unloaded measurements have no points: load them full first
			Measurement current = MeasurementsManager.CurrentMeasurement;
			if (current != null && current.Status == Measurement.MeasurementStatus.Unloaded)
			{
				current.LoadFull();
				// Waits in 100 ms steps while the status is Loading, so the points exist before
				// the grid reads them.
				do System.Threading.Thread.Sleep(100);
				while (current.Status == Measurement.MeasurementStatus.Loading);
			}
			
			// UpdateGrid works on controls, so from the background thread it is run on the UI
			// thread through Invoke.
			if (this.InvokeRequired)
				this.Invoke(new d_UpdateDataGrid(UpdateGrid));
			else
				UpdateGrid();
		}
		
		private void UpdateGrid()
		{
			if (MeasurementsManager.CurrentMeasurement != null)
			{
				if (MeasurementsManager.CurrentMeasurement.Status == Measurement.MeasurementStatus.Stopped ||
				    MeasurementsManager.CurrentMeasurement.Status == Measurement.MeasurementStatus.Paused)
				{
					// The grid is disabled and unbound while the table is rebuilt, and bound again
					// only if the fill finishes uninterrupted.
					dataGrid1.Enabled = false;
					dataGrid1.SuspendLayout();
					dataGrid1.DataSource = null;
					
					if (dt == null)
					{
						dt = new DataTable();
						DataColumn idColumn = new DataColumn(ConfigManager.myLanguageManager.Translate("ID"), System.Type.GetType("System.Int32"));
						
						dt.Columns.Add(idColumn);
						dt.Columns.Add(ConfigManager.myLanguageManager.Translate("Timestamp"));
						dt.Columns.Add(ConfigManager.myLanguageManager.Translate("Location"));
						dt.Columns.Add(ConfigManager.myLanguageManager.Translate("Altitude"));
						dt.Columns.Add(ConfigManager.myLanguageManager.Translate("Speed"));
						dt.Columns.Add(ConfigManager.myLanguageManager.Translate("Heading"));
					}
					else
						dt.Clear();
					
					if (startIndex > MeasurementsManager.CurrentMeasurement.Count - 1)
						startIndex = 0; // the page of a longer measurement does not fit this one
					
					// Example: 50 points give Max(5, 9) = 9, so a page from 0 ends at 9 and shows
					// ten rows; 200 points give 21 rows, clipped to Count - 1 near the end.
					int endIndex = startIndex + Math.Max((int)(MeasurementsManager.CurrentMeasurement.Count * 0.1), 9); // at least ten points a page
					
					if (endIndex > MeasurementsManager.CurrentMeasurement.Count - 1)
						endIndex = MeasurementsManager.CurrentMeasurement.Count - 1;
					
					// The bar counts absolute point indexes, matching progressBar1.Value = i in
					// the loop.
					progressBar1.Minimum = startIndex;
					progressBar1.Maximum = endIndex;
					progressBar1.Show();
				
					int i = startIndex;
					System.Threading.Thread runner = refillerThread; // a page button pressed meanwhile starts a newer refill
					
					update = true;
					LBL_header.Text = ConfigManager.myLanguageManager.Translate("Visible IDs") + ": " + (i + 1) + " - " + (endIndex + 1);
					
					// Brackets the row adds so the table suspends notifications and index upkeep
					// during the loop.
					dt.BeginLoadData();
					
					while(update && runner == refillerThread && !(i > endIndex))
					{
						progressBar1.Value = i;
						LBL_info.Text = ConfigManager.myLanguageManager.Translate("Loading") + " [" + (i - startIndex + 1) + "/" + (endIndex - startIndex + 1) + "]";
						
						DataRow dr = dt.NewRow();
						
						MeasurementPoint point = MeasurementsManager.CurrentMeasurement.Get(i);
						
						dr[ConfigManager.myLanguageManager.Translate("ID")] = i + 1;
						dr[ConfigManager.myLanguageManager.Translate("Timestamp")] = point.Timestamp.ToShortDateString() + " " + point.Timestamp.ToLongTimeString();
						dr[ConfigManager.myLanguageManager.Translate("Location")] = MeasurementsManager.FormatPosition(point.Position);
						dr[ConfigManager.myLanguageManager.Translate("Altitude")] = MeasurementsManager.FormatLength(point.Altitude, true, false);
						dr[ConfigManager.myLanguageManager.Translate("Speed")] = MeasurementsManager.FormatSpeed(point.Speed);
						dr[ConfigManager.myLanguageManager.Translate("Heading")] = Math.Round(point.Heading, 0) + "°";
						dt.Rows.Add(dr);
						
						// Lets queued UI events, such as page button clicks, run mid-fill; such a
						// click calls Refill, which changes refillerThread and so ends this loop.
						Application.DoEvents();
						
						i++;
					}
					
					dt.EndLoadData();
					
					if (update && runner == refillerThread)
						LBL_info.Text = (startIndex + 1) + " - " + (endIndex + 1) + " [" + (MeasurementsManager.CurrentMeasurement.Count) + "]";
					
					// An interrupted fill leaves the grid unbound for the newer refill to bind.
					if (update && runner == refillerThread)
						dataGrid1.DataSource = dt;
					
					dataGrid1.ResumeLayout();
					dataGrid1.Enabled = true;
					
					progressBar1.Hide();
				}
				else
				{
					LBL_header.Text = ConfigManager.myLanguageManager.Translate("Please stop or pause measurement!");
				}
			}
			else
			{
				LBL_header.Text = ConfigManager.myLanguageManager.Translate("No measurement selected!");
			}
		}
		
		private void BTN_left_slow_Click(object sender, EventArgs e)
		{
			if (MeasurementsManager.CurrentMeasurement == null)
				return;
			// Slow steps move by a tenth of the points and fast ones by a quarter, at least one:
			// with 50 points, 5 and 12.
			startIndex -= Math.Max((int)(MeasurementsManager.CurrentMeasurement.Count * 0.1), 1);
			
			if (startIndex < 0)
				startIndex = 0;
			
			Refill();
		}
		
		private void BTN_left_fast_Click(object sender, EventArgs e)
		{
			if (MeasurementsManager.CurrentMeasurement == null)
				return;
			startIndex -= Math.Max((int)(MeasurementsManager.CurrentMeasurement.Count * 0.25), 1);
			
			if (startIndex < 0)
				startIndex = 0;
			
			Refill();
		}
		
		private void BTN_right_fast_Click(object sender, EventArgs e)
		{
			if (MeasurementsManager.CurrentMeasurement == null)
				return;
			startIndex += Math.Max((int)(MeasurementsManager.CurrentMeasurement.Count * 0.25), 1);
			
			// Clamped to the last point, so that page then shows only that point.
			if (startIndex > MeasurementsManager.CurrentMeasurement.Count - 1)
				startIndex = MeasurementsManager.CurrentMeasurement.Count - 1;
			
			Refill();
		}
		
		private void BTN_right_slow_Click(object sender, EventArgs e)
		{
			if (MeasurementsManager.CurrentMeasurement == null)
				return;
			startIndex += Math.Max((int)(MeasurementsManager.CurrentMeasurement.Count * 0.1), 1);
			
			if (startIndex > MeasurementsManager.CurrentMeasurement.Count - 1)
				startIndex = MeasurementsManager.CurrentMeasurement.Count - 1;
			
			Refill();
		}
		
		private void dataGrid1_CurrentCellChanged(object sender, EventArgs e)
		{
			if (dataGrid1.CurrentRowIndex >= 0)
			{
				if (MeasurementsManager.CurrentMeasurement != null)
				{
					// Grid rows restart at 0 on each page, so adding startIndex gives the point
					// index in the measurement; the header shows it one-based.
					MeasurementPoint point = MeasurementsManager.CurrentMeasurement.Get(dataGrid1.CurrentRowIndex + startIndex);
					
					if (point != null)
						LBL_header.Text = "[" + (dataGrid1.CurrentRowIndex + startIndex + 1) + "] " + point.Timestamp.ToString();
					else
						LBL_header.Text = "";
				}
			}
		}
	}
}
