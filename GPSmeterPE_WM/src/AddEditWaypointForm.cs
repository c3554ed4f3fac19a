/*
 * Dialog that creates a new waypoint or edits an existing one, across General, Position and Image
 * tabs. Either constructor builds the controls, translates their texts, then fills them from a
 * waypoint: an empty one for adding, or the one the waypoints manager returns for the given ID.
 * The private Waypoint property reads the controls back into a new waypoint. Save passes it to the
 * manager as an addition or a replacement depending on myWypID, writes it to file and closes. The
 * picture box holds its own bitmap: filling and loading put a new bitmap in it, and loading and
 * clearing dispose the one shown before.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GeoFramework;
using GeoFramework.Gps;
using MASPware.Windows.Forms;


namespace GPSmeterPE_WM
{
    public class AddEditWaypointForm : Form
    {
        private MainMenu mainMenu1;
        private TabControl tabControl1;
        private TabPage TP_general;
        private TabPage TP_position;
        private TextBox TB_name;
        private TextBox TB_description;
        private MenuItem MI_save;
        private MenuItem MI_cancel;
        private Label LBL_description;
        private Label LBL_name;
        private TabPage TP_image;
        private Button BTN_search;
        private Button BTN_clear;
        private PictureBox pictureBox1;
        private OpenFileDialog openFileDialog1;
        private Button BTN_cur;
        private DialogHeader DH;
        private GPSmeterPE_WM.Controls.CoordsEnterControl coordsEnterControl1;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.MI_save = new System.Windows.Forms.MenuItem();
            this.MI_cancel = new System.Windows.Forms.MenuItem();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.TP_general = new System.Windows.Forms.TabPage();
            this.TB_description = new System.Windows.Forms.TextBox();
            this.TB_name = new System.Windows.Forms.TextBox();
            this.LBL_description = new System.Windows.Forms.Label();
            this.LBL_name = new System.Windows.Forms.Label();
            this.TP_position = new System.Windows.Forms.TabPage();
            this.BTN_cur = new System.Windows.Forms.Button();
            this.TP_image = new System.Windows.Forms.TabPage();
            this.BTN_search = new System.Windows.Forms.Button();
            this.BTN_clear = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.DH = new MASPware.Windows.Forms.DialogHeader();
            this.coordsEnterControl1 = new GPSmeterPE_WM.Controls.CoordsEnterControl();
            this.tabControl1.SuspendLayout();
            this.TP_general.SuspendLayout();
            this.TP_position.SuspendLayout();
            this.TP_image.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.MI_save);
            this.mainMenu1.MenuItems.Add(this.MI_cancel);
            // 
            // MI_save
            // 
            this.MI_save.Text = "Save";
            this.MI_save.Click += new System.EventHandler(this.MI_save_Click);
            // 
            // MI_cancel
            // 
            this.MI_cancel.Text = "Cancel";
            this.MI_cancel.Click += new System.EventHandler(this.MI_cancel_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.TP_general);
            this.tabControl1.Controls.Add(this.TP_position);
            this.tabControl1.Controls.Add(this.TP_image);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 25);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(240, 243);
            this.tabControl1.TabIndex = 0;
            // 
            // TP_general
            // 
            this.TP_general.Controls.Add(this.TB_description);
            this.TP_general.Controls.Add(this.TB_name);
            this.TP_general.Controls.Add(this.LBL_description);
            this.TP_general.Controls.Add(this.LBL_name);
            this.TP_general.Location = new System.Drawing.Point(0, 0);
            this.TP_general.Name = "TP_general";
            this.TP_general.Size = new System.Drawing.Size(240, 220);
            this.TP_general.Text = "General";
            // 
            // TB_description
            // 
            this.TB_description.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom;
            this.TB_description.Location = new System.Drawing.Point(5, 62);
            this.TB_description.Multiline = true;
            this.TB_description.Name = "TB_description";
            this.TB_description.Size = new System.Drawing.Size(230, 150);
            this.TB_description.TabIndex = 1;
            // 
            // TB_name
            // 
            this.TB_name.Location = new System.Drawing.Point(5, 21);
            this.TB_name.Name = "TB_name";
            this.TB_name.Size = new System.Drawing.Size(230, 21);
            this.TB_name.TabIndex = 0;
            // 
            // LBL_description
            // 
            this.LBL_description.Location = new System.Drawing.Point(5, 46);
            this.LBL_description.Name = "LBL_description";
            this.LBL_description.Size = new System.Drawing.Size(230, 20);
            this.LBL_description.Text = "Description";
            // 
            // LBL_name
            // 
            this.LBL_name.Location = new System.Drawing.Point(5, 5);
            this.LBL_name.Name = "LBL_name";
            this.LBL_name.Size = new System.Drawing.Size(230, 20);
            this.LBL_name.Text = "Name";
            // 
            // TP_position
            // 
            this.TP_position.AutoScroll = true;
            this.TP_position.Controls.Add(this.coordsEnterControl1);
            this.TP_position.Controls.Add(this.BTN_cur);
            this.TP_position.Location = new System.Drawing.Point(0, 0);
            this.TP_position.Name = "TP_position";
            this.TP_position.Size = new System.Drawing.Size(240, 220);
            this.TP_position.Text = "Position";
            // 
            // BTN_cur
            // 
            this.BTN_cur.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.BTN_cur.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(175)))), ((int)(((byte)(175)))));
            this.BTN_cur.Location = new System.Drawing.Point(10, 170);
            this.BTN_cur.Name = "BTN_cur";
            this.BTN_cur.Size = new System.Drawing.Size(220, 40);
            this.BTN_cur.TabIndex = 6;
            this.BTN_cur.Text = "Use current GPS position";
            this.BTN_cur.Click += new System.EventHandler(this.BTN_cur_Click);
            // 
            // TP_image
            // 
            this.TP_image.Controls.Add(this.BTN_search);
            this.TP_image.Controls.Add(this.BTN_clear);
            this.TP_image.Controls.Add(this.pictureBox1);
            this.TP_image.Location = new System.Drawing.Point(0, 0);
            this.TP_image.Name = "TP_image";
            this.TP_image.Size = new System.Drawing.Size(232, 217);
            this.TP_image.Text = "TP_image";
            // 
            // BTN_search
            // 
            this.BTN_search.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.BTN_search.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(175)))), ((int)(((byte)(175)))));
            this.BTN_search.Location = new System.Drawing.Point(107, 193);
            this.BTN_search.Name = "BTN_search";
            this.BTN_search.Size = new System.Drawing.Size(128, 20);
            this.BTN_search.TabIndex = 2;
            this.BTN_search.Text = "Clear";
            this.BTN_search.Click += new System.EventHandler(this.BTN_search_Click);
            // 
            // BTN_clear
            // 
            this.BTN_clear.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.BTN_clear.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(175)))), ((int)(((byte)(175)))));
            this.BTN_clear.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.BTN_clear.Location = new System.Drawing.Point(5, 193);
            this.BTN_clear.Name = "BTN_clear";
            this.BTN_clear.Size = new System.Drawing.Size(98, 20);
            this.BTN_clear.TabIndex = 1;
            this.BTN_clear.Text = "Clear";
            this.BTN_clear.Click += new System.EventHandler(this.BTN_clear_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom;
            this.pictureBox1.Location = new System.Drawing.Point(1, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(230, 183);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // DH
            // 
            this.DH.Dock = System.Windows.Forms.DockStyle.Top;
            this.DH.Location = new System.Drawing.Point(0, 0);
            this.DH.Name = "DH";
            this.DH.Size = new System.Drawing.Size(240, 25);
            this.DH.TabIndex = 1;
            // 
            // coordsEnterControl1
            // 
            this.coordsEnterControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.coordsEnterControl1.Location = new System.Drawing.Point(10, 11);
            this.coordsEnterControl1.Name = "coordsEnterControl1";
            this.coordsEnterControl1.Size = new System.Drawing.Size(220, 160);
            this.coordsEnterControl1.TabIndex = 9;
            // 
            // AddEditWaypointForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.DH);
            this.Menu = this.mainMenu1;
            this.Name = "AddEditWaypointForm";
            this.Text = "GPSmeterPE";
            this.Resize += new System.EventHandler(this.AddEditWaypointForm_Resize);
            this.tabControl1.ResumeLayout(false);
            this.TP_general.ResumeLayout(false);
            this.TP_position.ResumeLayout(false);
            this.TP_image.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// ID of the waypoint being edited; -1 means the form adds a new waypoint on save, which is
        /// why only a successful lookup in the editing constructor changes it.
        /// </summary>
        private int myWypID = -1;

        /// <summary>
        /// Add mode: myWypID stays -1 and the controls start from a default waypoint.
        /// </summary>
        public AddEditWaypointForm()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the translated texts overwrite the designer's
            // fixed texts.
            this.LocalizeForm();
            this.DH.Text = GPSmeter_core.ConfigManager.myLanguageManager.Translate("Add waypoint");
            this.FillWithWaypointData(new GPSmeter_core.Waypoint());

        }

        /// <summary>
        /// Edit mode for wypID; if the manager has no waypoint for that ID, the form falls back to
        /// add mode with empty data.
        /// </summary>
        public AddEditWaypointForm(int wypID)
        {
            InitializeComponent();
            this.LocalizeForm();
            this.DH.Text = GPSmeter_core.ConfigManager.myLanguageManager.Translate("Edit waypoint");
            GPSmeter_core.Waypoint currWyp = GPSmeter_core.WaypointsManager.Get(wypID);
            if (currWyp != null)
            {
                myWypID = wypID;
                this.FillWithWaypointData(currWyp);
            }
            else this.FillWithWaypointData(new GPSmeter_core.Waypoint());
        }

        private void LocalizeForm()
        {
            this.MI_save.Text = GPSmeter_core.ConfigManager.myLanguageManager.Translate("Save");
            this.MI_cancel.Text = GPSmeter_core.ConfigManager.myLanguageManager.Translate("Cancel");

            this.LBL_name.Text = GPSmeter_core.ConfigManager.myLanguageManager.Translate("Name");
            this.LBL_description.Text = GPSmeter_core.ConfigManager.myLanguageManager.Translate("Description");
            this.TP_general.Text = GPSmeter_core.ConfigManager.myLanguageManager.Translate("General");
            this.TP_position.Text = GPSmeter_core.ConfigManager.myLanguageManager.Translate("Position");
            this.TP_image.Text = GPSmeter_core.ConfigManager.myLanguageManager.Translate("Image");
            this.BTN_cur.Text = GPSmeter_core.ConfigManager.myLanguageManager.Translate("Use current GPS position");
            this.BTN_clear.Text = GPSmeter_core.ConfigManager.myLanguageManager.Translate("Clear");
            // Only this button gets "..." appended, marking that it opens a file dialog; this also
            // replaces the designer's "Clear" text.
            this.BTN_search.Text = GPSmeter_core.ConfigManager.myLanguageManager.Translate("Search") + "...";
        }

        /// <summary>
        /// Copies every field of wyp into the controls; the picture box is left untouched when the
        /// waypoint has no image.
        /// </summary>
        private void FillWithWaypointData(GPSmeter_core.Waypoint wyp)
        {
            this.TB_name.Text = wyp.Name;
            this.TB_description.Text = wyp.Description;
            this.coordsEnterControl1.Position = wyp.Position;
            this.coordsEnterControl1.Altitude = wyp.Altitude;
            if (wyp.Image != null) this.pictureBox1.Image = new Bitmap(wyp.Image); // a copy: Clear disposes the image shown
        }

        /// <summary>
        /// Returns null instead of a waypoint when there is no position, when the altitude is
        /// Distance.Invalid, or when any step throws, so callers need only one null check.
        /// </summary>
        private GPSmeter_core.Waypoint Waypoint
        {
            get
            {
                try
                {
                    GPSmeter_core.Waypoint result;
                    if (this.coordsEnterControl1.Position == null) return null;
                    if (this.coordsEnterControl1.Altitude == Distance.Invalid) return null;
                    result = new GPSmeter_core.Waypoint();
                    // Side effect: an empty or blank name is written back into the text box as the
                    // translated word plus the core timestamp, so the user sees the generated
                    // name.
                    if (this.TB_name.Text.Trim().Length == 0) this.TB_name.Text = GPSmeter_core.ConfigManager.myLanguageManager.Translate("Waypoint") + " " + GPSmeter_core.Core.Timestamp;
                    result.Name = this.TB_name.Text.Trim();
                    result.Description = this.TB_description.Text.Trim();
                    result.Latitude = this.coordsEnterControl1.Position.Latitude;
                    result.Longitude = this.coordsEnterControl1.Position.Longitude;
                    result.Altitude = this.coordsEnterControl1.Altitude;
                    // Passes on the image object currently shown in the picture box, not a new
                    // bitmap.
                    if (this.pictureBox1.Image != null) result.Image = this.pictureBox1.Image;
                    return result;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        private void MI_cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// On success the waypoint is stored in the manager, then written to file, and the form
        /// closes. On null it shows a warning and stays open so the values can be corrected.
        /// </summary>
        private void MI_save_Click(object sender, EventArgs e)
        {
            GPSmeter_core.Waypoint wyp = this.Waypoint;
            if (wyp != null)
            {
                // myWypID decides between adding and replacing: -1 adds, any other value replaces
                // the waypoint with that ID.
                if (myWypID == -1) GPSmeter_core.WaypointsManager.Add(wyp);
                else GPSmeter_core.WaypointsManager.Replace(myWypID, wyp);

                GPSmeter_core.WaypointsManager.Waypoint2File(wyp);

                this.Close();
            }
            else MessageBox.Show(
                GPSmeter_core.ConfigManager.myLanguageManager.Translate("Please recheck your values! Waypoint cannot be created using this data!"),
                GPSmeter_core.ConfigManager.myLanguageManager.Translate("Wrong values set!"),
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning,
                MessageBoxDefaultButton.Button1);
        }

        private void AddEditWaypointForm_Resize(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Disposes the shown bitmap before clearing the reference so its resources are released.
        /// Clicking with no image shown does nothing.
        /// </summary>
        private void BTN_clear_Click(object sender, EventArgs e)
        {
            if (this.pictureBox1.Image != null)
            {
                this.pictureBox1.Image.Dispose();
                this.pictureBox1.Image = null;
            }
        }

        /// <summary>
        /// Only .jpg files are offered, and cancelling the dialog leaves the current image
        /// unchanged.
        /// </summary>
        private void BTN_search_Click(object sender, EventArgs e)
        {
            this.openFileDialog1.Filter = "JPEG|*.jpg";
            DialogResult choice = this.openFileDialog1.ShowDialog();
            if (choice == DialogResult.OK)
            {
                try
                {
                    // The new bitmap is loaded before the old one is disposed, so a file that
                    // fails to load leaves the current image in place and only shows the error
                    // box.
                    Image newImg = new Bitmap(this.openFileDialog1.FileName);
                    if (this.pictureBox1.Image != null) this.pictureBox1.Image.Dispose(); // the form's own copy, as Clear disposes it
                    this.pictureBox1.Image = newImg;
                }
                catch (Exception)
                {
                    MessageBox.Show(GPSmeter_core.ConfigManager.myLanguageManager.Translate("Cannot load image. Please recheck your image format!"),
                        GPSmeter_core.ConfigManager.myLanguageManager.Translate("Error loading image!"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// Requires a 2D fix and a non-null position; the altitude is copied along with it. If that
        /// altitude is Distance.Invalid, the Waypoint property later refuses to build a waypoint
        /// and Save shows its warning.
        /// </summary>
        private void BTN_cur_Click(object sender, EventArgs e)
        {
            if (GPSmeter_core.GPSinterface.GotFix2D && GPSmeter_core.GPSinterface.CurrentPosition != null)
            {
                this.coordsEnterControl1.Position = GPSmeter_core.GPSinterface.CurrentPosition;
                this.coordsEnterControl1.Altitude = GPSmeter_core.GPSinterface.CurrentAltitude;
            }
            else MessageBox.Show(GPSmeter_core.ConfigManager.myLanguageManager.Translate("No GPS position is available!"),
                GPSmeter_core.ConfigManager.myLanguageManager.Translate("Error!"),
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning,
                MessageBoxDefaultButton.Button1);
        }

    }
}
