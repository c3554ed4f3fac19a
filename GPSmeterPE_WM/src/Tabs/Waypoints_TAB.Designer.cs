using System;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;


namespace GPSmeterPE_WM.Tabs
{
    public partial class Waypoints_TAB : UserControl
    {
        private System.Windows.Forms.ContextMenu CM;
        private System.Windows.Forms.MenuItem CMI_add;
        private System.Windows.Forms.MenuItem CMI_edit;
        private System.Windows.Forms.MenuItem CMI_delete;
        private System.Windows.Forms.Panel PNL_main;
        private System.Windows.Forms.Timer myTimer;
        private System.Windows.Forms.Panel PNL_detail;
        private System.Windows.Forms.Label LBL_bearing_text;
        private System.Windows.Forms.Label LBL_bearing;
        private System.Windows.Forms.Label LBL_distance;
        private System.Windows.Forms.Label LBL_distance_text;
        private System.Windows.Forms.Label LBL_eta_text;
        private System.Windows.Forms.Label LBL_eta;
        private GPSmeter_core.Controls.Compass_CTRL compass_CTRL1;
        private OpenNETCF.Windows.Forms.Button2 BTN_add;
        private OpenNETCF.Windows.Forms.Button2 BTN_edit;
        private OpenNETCF.Windows.Forms.Button2 BTN_delete;
        private OpenNETCF.Windows.Forms.Button2 BTN_switch;
        private System.Windows.Forms.ImageList IL_dummy;
        private System.Windows.Forms.Panel PNL_sepa_left;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.Panel PNL_sepa_right;
        private System.Windows.Forms.Panel PNL_sepa_bottom;
        private System.Windows.Forms.Label LBL_status;
        private System.Windows.Forms.Panel PNL_separator;
        private System.Windows.Forms.MenuItem MI_exportcurrent;
        private System.Windows.Forms.MenuItem MI_exportall;
        private SaveFileDialog saveFileDialog1;
        private OpenFileDialog openFileDialog1;
        private System.Windows.Forms.MenuItem menuItem2;
        private OpenNETCF.Windows.Forms.Button2 BTN_switchlisticonview;
        private ImageList IL_dummy2;
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            myTimer.Dispose();
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        /// 
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(Waypoints_TAB));
            this.CM = new System.Windows.Forms.ContextMenu();
            this.CMI_add = new System.Windows.Forms.MenuItem();
            this.CMI_edit = new System.Windows.Forms.MenuItem();
            this.CMI_delete = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.MI_exportcurrent = new System.Windows.Forms.MenuItem();
            this.MI_exportall = new System.Windows.Forms.MenuItem();
            this.PNL_main = new System.Windows.Forms.Panel();
            this.PNL_sepa_bottom = new System.Windows.Forms.Panel();
            this.PNL_sepa_right = new System.Windows.Forms.Panel();
            this.PNL_sepa_left = new System.Windows.Forms.Panel();
            this.listView1 = new System.Windows.Forms.ListView();
            this.IL_dummy = new System.Windows.Forms.ImageList();
            this.PNL_detail = new System.Windows.Forms.Panel();
            this.compass_CTRL1 = new GPSmeter_core.Controls.Compass_CTRL();
            this.LBL_eta_text = new System.Windows.Forms.Label();
            this.LBL_eta = new System.Windows.Forms.Label();
            this.LBL_bearing_text = new System.Windows.Forms.Label();
            this.LBL_bearing = new System.Windows.Forms.Label();
            this.LBL_distance = new System.Windows.Forms.Label();
            this.LBL_distance_text = new System.Windows.Forms.Label();
            this.myTimer = new System.Windows.Forms.Timer();
            this.BTN_add = new OpenNETCF.Windows.Forms.Button2();
            this.BTN_edit = new OpenNETCF.Windows.Forms.Button2();
            this.BTN_delete = new OpenNETCF.Windows.Forms.Button2();
            this.BTN_switch = new OpenNETCF.Windows.Forms.Button2();
            this.LBL_status = new System.Windows.Forms.Label();
            this.PNL_separator = new System.Windows.Forms.Panel();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.BTN_switchlisticonview = new OpenNETCF.Windows.Forms.Button2();
            this.IL_dummy2 = new System.Windows.Forms.ImageList();
            this.PNL_main.SuspendLayout();
            this.PNL_detail.SuspendLayout();
            this.SuspendLayout();
            // 
            // CM
            // 
            this.CM.MenuItems.Add(this.CMI_add);
            this.CM.MenuItems.Add(this.CMI_edit);
            this.CM.MenuItems.Add(this.CMI_delete);
            this.CM.MenuItems.Add(this.menuItem2);
            this.CM.MenuItems.Add(this.MI_exportcurrent);
            this.CM.MenuItems.Add(this.MI_exportall);
            // 
            // CMI_add
            // 
            this.CMI_add.Text = "Add";
            this.CMI_add.Click += new System.EventHandler(this.CMI_add_Click);
            // 
            // CMI_edit
            // 
            this.CMI_edit.Text = "Edit";
            this.CMI_edit.Click += new System.EventHandler(this.CMI_edit_Click);
            // 
            // CMI_delete
            // 
            this.CMI_delete.Text = "Delete";
            this.CMI_delete.Click += new System.EventHandler(this.CMI_delete_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "-";
            // 
            // MI_exportcurrent
            // 
            this.MI_exportcurrent.Text = "Export current";
            this.MI_exportcurrent.Click += new System.EventHandler(this.MI_exportcurrent_Click);
            // 
            // MI_exportall
            // 
            this.MI_exportall.Text = "Export all";
            this.MI_exportall.Click += new System.EventHandler(this.MI_exportall_Click);
            // 
            // PNL_main
            // 
            this.PNL_main.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(175)))), ((int)(((byte)(175)))));
            this.PNL_main.Controls.Add(this.PNL_sepa_bottom);
            this.PNL_main.Controls.Add(this.PNL_sepa_right);
            this.PNL_main.Controls.Add(this.PNL_sepa_left);
            this.PNL_main.Controls.Add(this.listView1);
            this.PNL_main.Controls.Add(this.PNL_detail);
            this.PNL_main.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PNL_main.Location = new System.Drawing.Point(0, 50);
            this.PNL_main.Name = "PNL_main";
            this.PNL_main.Size = new System.Drawing.Size(240, 126);
            // 
            // PNL_sepa_bottom
            // 
            this.PNL_sepa_bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(175)))), ((int)(((byte)(175)))));
            this.PNL_sepa_bottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PNL_sepa_bottom.Location = new System.Drawing.Point(2, 124);
            this.PNL_sepa_bottom.Name = "PNL_sepa_bottom";
            this.PNL_sepa_bottom.Size = new System.Drawing.Size(236, 2);
            // 
            // PNL_sepa_right
            // 
            this.PNL_sepa_right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(175)))), ((int)(((byte)(175)))));
            this.PNL_sepa_right.Dock = System.Windows.Forms.DockStyle.Right;
            this.PNL_sepa_right.Location = new System.Drawing.Point(238, 0);
            this.PNL_sepa_right.Name = "PNL_sepa_right";
            this.PNL_sepa_right.Size = new System.Drawing.Size(2, 126);
            // 
            // PNL_sepa_left
            // 
            this.PNL_sepa_left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(175)))), ((int)(((byte)(175)))));
            this.PNL_sepa_left.Dock = System.Windows.Forms.DockStyle.Left;
            this.PNL_sepa_left.Location = new System.Drawing.Point(0, 0);
            this.PNL_sepa_left.Name = "PNL_sepa_left";
            this.PNL_sepa_left.Size = new System.Drawing.Size(2, 126);
            // 
            // listView1
            // 
            this.listView1.ContextMenu = this.CM;
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.LargeImageList = this.IL_dummy;
            this.listView1.Location = new System.Drawing.Point(0, 0);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(240, 126);
            this.listView1.TabIndex = 23;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.listView1_KeyPress);
            // 
            // IL_dummy
            // 
            this.IL_dummy.ImageSize = new System.Drawing.Size(32, 32);
            // 
            // PNL_detail
            // 
            this.PNL_detail.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(175)))), ((int)(((byte)(175)))));
            this.PNL_detail.Controls.Add(this.compass_CTRL1);
            this.PNL_detail.Controls.Add(this.LBL_eta_text);
            this.PNL_detail.Controls.Add(this.LBL_eta);
            this.PNL_detail.Controls.Add(this.LBL_bearing_text);
            this.PNL_detail.Controls.Add(this.LBL_bearing);
            this.PNL_detail.Controls.Add(this.LBL_distance);
            this.PNL_detail.Controls.Add(this.LBL_distance_text);
            this.PNL_detail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PNL_detail.Location = new System.Drawing.Point(0, 0);
            this.PNL_detail.Name = "PNL_detail";
            this.PNL_detail.Size = new System.Drawing.Size(240, 126);
            // 
            // compass_CTRL1
            // 
            this.compass_CTRL1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(175)))), ((int)(((byte)(175)))));
            this.compass_CTRL1.CircleColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(222)))), ((int)(((byte)(222)))));
            this.compass_CTRL1.Location = new System.Drawing.Point(97, 3);
            this.compass_CTRL1.Name = "compass_CTRL1";
            this.compass_CTRL1.Size = new System.Drawing.Size(137, 120);
            this.compass_CTRL1.TabIndex = 6;
            // 
            // LBL_eta_text
            // 
            this.LBL_eta_text.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.LBL_eta_text.Location = new System.Drawing.Point(3, 83);
            this.LBL_eta_text.Name = "LBL_eta_text";
            this.LBL_eta_text.Size = new System.Drawing.Size(91, 20);
            this.LBL_eta_text.Text = "label1";
            // 
            // LBL_eta
            // 
            this.LBL_eta.Location = new System.Drawing.Point(3, 103);
            this.LBL_eta.Name = "LBL_eta";
            this.LBL_eta.Size = new System.Drawing.Size(91, 20);
            this.LBL_eta.Text = "label1";
            // 
            // LBL_bearing_text
            // 
            this.LBL_bearing_text.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.LBL_bearing_text.Location = new System.Drawing.Point(3, 43);
            this.LBL_bearing_text.Name = "LBL_bearing_text";
            this.LBL_bearing_text.Size = new System.Drawing.Size(91, 20);
            this.LBL_bearing_text.Text = "label1";
            // 
            // LBL_bearing
            // 
            this.LBL_bearing.Location = new System.Drawing.Point(3, 63);
            this.LBL_bearing.Name = "LBL_bearing";
            this.LBL_bearing.Size = new System.Drawing.Size(91, 20);
            this.LBL_bearing.Text = "label1";
            // 
            // LBL_distance
            // 
            this.LBL_distance.Location = new System.Drawing.Point(3, 23);
            this.LBL_distance.Name = "LBL_distance";
            this.LBL_distance.Size = new System.Drawing.Size(91, 20);
            this.LBL_distance.Text = "label1";
            // 
            // LBL_distance_text
            // 
            this.LBL_distance_text.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.LBL_distance_text.Location = new System.Drawing.Point(3, 3);
            this.LBL_distance_text.Name = "LBL_distance_text";
            this.LBL_distance_text.Size = new System.Drawing.Size(91, 20);
            this.LBL_distance_text.Text = "label1";
            // 
            // myTimer
            // 
            this.myTimer.Interval = 1000;
            this.myTimer.Tick += new System.EventHandler(this.myTime_Tick);
            // 
            // BTN_add
            // 
            this.BTN_add.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_add.BackgroundImage")));
            this.BTN_add.ImageList = this.IL_dummy;
            this.BTN_add.Location = new System.Drawing.Point(2, 2);
            this.BTN_add.Name = "BTN_add";
            this.BTN_add.Size = new System.Drawing.Size(32, 32);
            this.BTN_add.TabIndex = 7;
            this.BTN_add.Click += new System.EventHandler(this.BTN_add_Click);
            // 
            // BTN_edit
            // 
            this.BTN_edit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_edit.BackgroundImage")));
            this.BTN_edit.DisabledBackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_edit.DisabledBackgroundImage")));
            this.BTN_edit.ImageList = this.IL_dummy;
            this.BTN_edit.Location = new System.Drawing.Point(70, 2);
            this.BTN_edit.Name = "BTN_edit";
            this.BTN_edit.Size = new System.Drawing.Size(32, 32);
            this.BTN_edit.TabIndex = 8;
            this.BTN_edit.Click += new System.EventHandler(this.BTN_edit_Click);
            // 
            // BTN_delete
            // 
            this.BTN_delete.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_delete.BackgroundImage")));
            this.BTN_delete.DisabledBackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_delete.DisabledBackgroundImage")));
            this.BTN_delete.ImageList = this.IL_dummy;
            this.BTN_delete.Location = new System.Drawing.Point(104, 2);
            this.BTN_delete.Name = "BTN_delete";
            this.BTN_delete.Size = new System.Drawing.Size(32, 32);
            this.BTN_delete.TabIndex = 9;
            this.BTN_delete.Click += new System.EventHandler(this.BTN_delete_Click);
            // 
            // BTN_switch
            // 
            this.BTN_switch.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_switch.BackgroundImage")));
            this.BTN_switch.DisabledBackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_switch.DisabledBackgroundImage")));
            this.BTN_switch.ImageList = this.IL_dummy;
            this.BTN_switch.Location = new System.Drawing.Point(172, 2);
            this.BTN_switch.Name = "BTN_switch";
            this.BTN_switch.Size = new System.Drawing.Size(32, 32);
            this.BTN_switch.TabIndex = 10;
            this.BTN_switch.Click += new System.EventHandler(this.BTN_switch_Click);
            // 
            // LBL_status
            // 
            this.LBL_status.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(175)))), ((int)(((byte)(175)))));
            this.LBL_status.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.LBL_status.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.LBL_status.Location = new System.Drawing.Point(0, 38);
            this.LBL_status.Name = "LBL_status";
            this.LBL_status.Size = new System.Drawing.Size(240, 12);
            this.LBL_status.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // PNL_separator
            // 
            this.PNL_separator.BackColor = System.Drawing.Color.Black;
            this.PNL_separator.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PNL_separator.Location = new System.Drawing.Point(0, 37);
            this.PNL_separator.Name = "PNL_separator";
            this.PNL_separator.Size = new System.Drawing.Size(240, 1);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // BTN_switchlisticonview
            // 
            this.BTN_switchlisticonview.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_switchlisticonview.BackgroundImage")));
            this.BTN_switchlisticonview.DisabledBackgroundImage = ((System.Drawing.Image)(resources.GetObject("BTN_switchlisticonview.DisabledBackgroundImage")));
            this.BTN_switchlisticonview.ImageList = this.IL_dummy;
            this.BTN_switchlisticonview.Location = new System.Drawing.Point(206, 2);
            this.BTN_switchlisticonview.Name = "BTN_switchlisticonview";
            this.BTN_switchlisticonview.Size = new System.Drawing.Size(32, 32);
            this.BTN_switchlisticonview.TabIndex = 14;
            this.BTN_switchlisticonview.Click += new System.EventHandler(this.BTN_switchlisticonview_Click);
            // 
            // IL_dummy2
            // 
            this.IL_dummy2.ImageSize = new System.Drawing.Size(32, 32);
            // 
            // Waypoints_TAB
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(175)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.Controls.Add(this.BTN_switchlisticonview);
            this.Controls.Add(this.BTN_switch);
            this.Controls.Add(this.BTN_delete);
            this.Controls.Add(this.BTN_edit);
            this.Controls.Add(this.BTN_add);
            this.Controls.Add(this.PNL_separator);
            this.Controls.Add(this.LBL_status);
            this.Controls.Add(this.PNL_main);
            this.Name = "Waypoints_TAB";
            this.Size = new System.Drawing.Size(240, 176);
            this.Resize += new System.EventHandler(this.Waypoints_TAB_Resize);
            this.PNL_main.ResumeLayout(false);
            this.PNL_detail.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
