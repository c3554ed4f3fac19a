// Stands in for MASPware.Windows.Forms.AboutForm of the MASPware library: the About dialog
// showing name, version, icon, owner and product id, with a box for an unlock key.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MASPware.Windows.Forms
{
    /// <summary>
    /// About dialog. When a formula is given (the program is not registered) it also asks
    /// for an unlock key, which <see cref="RegCode"/> returns after OK.
    /// </summary>
    public class AboutForm : Form
    {
        private DialogHeader DH;
        private PictureBox PB_icon;
        private Label LBL_name;
        private Label LBL_version;
        private Label LBL_owner_text;
        private Label LBL_owner_value;
        private Label LBL_prodid_text;
        private Label LBL_prodid_value;
        private Label LBL_key_text;
        private TextBox TB_key;
        private Button BTN_ok;
        private System.ComponentModel.IContainer components = null;

        private readonly bool askForKey;
        private string regCode = "";

        /// <summary>
        /// Creates the dialog.
        /// </summary>
        /// <param name="appName">Name of the program.</param>
        /// <param name="versionText">Version as shown to the user.</param>
        /// <param name="icon">Program icon (may be null).</param>
        /// <param name="versionCustom">Custom edition ("" if none).</param>
        /// <param name="productId">Product id.</param>
        /// <param name="rpn">Formula of the licence check; null when no key is needed.</param>
        /// <param name="langId">Language id ("DE" gives German captions, else English).</param>
        /// <param name="ownerName">Owner of the device.</param>
        public AboutForm(string appName, string versionText, Image icon, string versionCustom, string productId, string rpn, string langId, string ownerName)
        {
            InitializeComponent();

            bool german = string.Equals(langId, "DE", StringComparison.OrdinalIgnoreCase);
            this.askForKey = rpn != null;

            string version = versionText ?? "";
            if (!string.IsNullOrEmpty(versionCustom) && version.IndexOf(versionCustom, StringComparison.Ordinal) < 0)
            {
                version += " [" + versionCustom + "]";
            }

            this.Text = appName;
            this.DH.Text = (german ? "Über " : "About ") + appName;
            this.PB_icon.Image = icon;
            this.LBL_name.Text = appName;
            this.LBL_version.Text = version;
            this.LBL_owner_text.Text = german ? "Besitzer:" : "Owner:";
            this.LBL_owner_value.Text = string.IsNullOrEmpty(ownerName) ? "-" : ownerName;
            this.LBL_prodid_text.Text = german ? "Produkt-ID:" : "Product ID:";
            this.LBL_prodid_value.Text = string.IsNullOrEmpty(productId) ? "-" : productId;
            this.LBL_key_text.Text = german ? "Freischaltcode:" : "Unlock key:";
            this.LBL_key_text.Visible = this.askForKey;
            this.TB_key.Visible = this.askForKey;
            if (!this.askForKey)
            {
                // No key to ask for: close the gap above the OK button (it is anchored to the bottom).
                this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height - (this.TB_key.Bottom - this.LBL_prodid_value.Bottom));
            }
        }

        /// <summary>
        /// The unlock key entered and confirmed with OK; "" if none.
        /// </summary>
        public string RegCode
        {
            get
            {
                return this.regCode;
            }
        }

        private void BTN_ok_Click(object sender, EventArgs e)
        {
            this.regCode = this.askForKey ? this.TB_key.Text.Trim() : "";
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.DH = new MASPware.Windows.Forms.DialogHeader();
            this.PB_icon = new System.Windows.Forms.PictureBox();
            this.LBL_name = new System.Windows.Forms.Label();
            this.LBL_version = new System.Windows.Forms.Label();
            this.LBL_owner_text = new System.Windows.Forms.Label();
            this.LBL_owner_value = new System.Windows.Forms.Label();
            this.LBL_prodid_text = new System.Windows.Forms.Label();
            this.LBL_prodid_value = new System.Windows.Forms.Label();
            this.LBL_key_text = new System.Windows.Forms.Label();
            this.TB_key = new System.Windows.Forms.TextBox();
            this.BTN_ok = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // DH
            // 
            this.DH.Dock = System.Windows.Forms.DockStyle.Top;
            this.DH.Location = new System.Drawing.Point(0, 0);
            this.DH.Name = "DH";
            this.DH.Size = new System.Drawing.Size(240, 25);
            this.DH.TabIndex = 0;
            this.DH.Text = "About";
            // 
            // PB_icon
            // 
            this.PB_icon.Location = new System.Drawing.Point(5, 31);
            this.PB_icon.Name = "PB_icon";
            this.PB_icon.Size = new System.Drawing.Size(64, 64);
            this.PB_icon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // LBL_name
            // 
            this.LBL_name.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LBL_name.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.LBL_name.Location = new System.Drawing.Point(75, 33);
            this.LBL_name.Name = "LBL_name";
            this.LBL_name.Size = new System.Drawing.Size(160, 22);
            this.LBL_name.Text = "Name";
            // 
            // LBL_version
            // 
            this.LBL_version.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LBL_version.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.LBL_version.Location = new System.Drawing.Point(75, 57);
            this.LBL_version.Name = "LBL_version";
            this.LBL_version.Size = new System.Drawing.Size(160, 38);
            this.LBL_version.Text = "Version";
            // 
            // LBL_owner_text
            // 
            this.LBL_owner_text.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.LBL_owner_text.Location = new System.Drawing.Point(5, 103);
            this.LBL_owner_text.Name = "LBL_owner_text";
            this.LBL_owner_text.Size = new System.Drawing.Size(230, 16);
            this.LBL_owner_text.Text = "Owner:";
            // 
            // LBL_owner_value
            // 
            this.LBL_owner_value.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LBL_owner_value.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.LBL_owner_value.Location = new System.Drawing.Point(5, 119);
            this.LBL_owner_value.Name = "LBL_owner_value";
            this.LBL_owner_value.Size = new System.Drawing.Size(230, 16);
            this.LBL_owner_value.Text = "-";
            // 
            // LBL_prodid_text
            // 
            this.LBL_prodid_text.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.LBL_prodid_text.Location = new System.Drawing.Point(5, 141);
            this.LBL_prodid_text.Name = "LBL_prodid_text";
            this.LBL_prodid_text.Size = new System.Drawing.Size(230, 16);
            this.LBL_prodid_text.Text = "Product ID:";
            // 
            // LBL_prodid_value
            // 
            this.LBL_prodid_value.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LBL_prodid_value.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.LBL_prodid_value.Location = new System.Drawing.Point(5, 157);
            this.LBL_prodid_value.Name = "LBL_prodid_value";
            this.LBL_prodid_value.Size = new System.Drawing.Size(230, 16);
            this.LBL_prodid_value.Text = "-";
            // 
            // LBL_key_text
            // 
            this.LBL_key_text.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.LBL_key_text.Location = new System.Drawing.Point(5, 179);
            this.LBL_key_text.Name = "LBL_key_text";
            this.LBL_key_text.Size = new System.Drawing.Size(230, 16);
            this.LBL_key_text.Text = "Unlock key:";
            // 
            // TB_key
            // 
            this.TB_key.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TB_key.Location = new System.Drawing.Point(5, 195);
            this.TB_key.Name = "TB_key";
            this.TB_key.Size = new System.Drawing.Size(230, 21);
            this.TB_key.TabIndex = 1;
            // 
            // BTN_ok
            // 
            this.BTN_ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BTN_ok.Location = new System.Drawing.Point(163, 226);
            this.BTN_ok.Name = "BTN_ok";
            this.BTN_ok.Size = new System.Drawing.Size(72, 24);
            this.BTN_ok.TabIndex = 2;
            this.BTN_ok.Text = "OK";
            this.BTN_ok.Click += new System.EventHandler(this.BTN_ok_Click);
            // 
            // AboutForm
            // 
            this.AcceptButton = this.BTN_ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 256);
            this.Controls.Add(this.PB_icon);
            this.Controls.Add(this.LBL_name);
            this.Controls.Add(this.LBL_version);
            this.Controls.Add(this.LBL_owner_text);
            this.Controls.Add(this.LBL_owner_value);
            this.Controls.Add(this.LBL_prodid_text);
            this.Controls.Add(this.LBL_prodid_value);
            this.Controls.Add(this.LBL_key_text);
            this.Controls.Add(this.TB_key);
            this.Controls.Add(this.BTN_ok);
            this.Controls.Add(this.DH);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "About";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
