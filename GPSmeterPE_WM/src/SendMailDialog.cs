/*
 * Mails the current GPS position (formatted position, altitude, bearing and a Google Maps query)
 * to either a Pocket Outlook contact or a typed address. The constructor fills the message text,
 * loads email account names and the contacts that have a first email address, and picks the
 * contact option when any such contact exists. Two radio-button handlers keep the address box and
 * contact list enabled in step with the choice, and CurrenteMail resolves whichever source is
 * active. Send asks for confirmation, sends through the account chosen by name and closes the
 * dialog.
 */
namespace GPSmeterPE_WM
{
    using System;
    using System.Windows.Forms;
    using MASPware.Windows.Forms;
    using GPSmeter_core;

    public class SendMailDialog : Form
    {
        private System.ComponentModel.IContainer components = null;
        private MainMenu mainMenu1;
        private MenuItem MI_action1;
        private MenuItem MI_action2;
        private RadioButton RAB_custom;
        private RadioButton RAB_po;
        private TextBox TB_email;
        private TextBox TB_message;
        private ComboBox COB_contacts;
        /// <summary>
        /// Header strip docked at the top; its text is replaced with a translated title in the
        /// constructor.
        /// </summary>
        private DialogHeader DH;
        /// <summary>
        /// Holds account names as strings only; the Send handler casts SelectedItem back to string
        /// and looks the account up by that name.
        /// </summary>
        private ComboBox COB_eaccount;

        #region Constructor
        public SendMailDialog()
        {
            // The wait cursor covers the Pocket Outlook enumeration below and is reset at the end
            // of the constructor.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            System.Windows.Forms.Cursor.Show();

            InitializeComponent();
            // The message box stays editable; whatever it holds when sending, trimmed, becomes the
            // mail body.
            this.TB_message.Text = MeasurementsManager.FormatPosition(GPSinterface.CurrentPosition) + " - " + MeasurementsManager.FormatLength(GPSinterface.CurrentAltitude, true, false) + " - " + Math.Round(GPSinterface.CurrentBearing) + "°";
            string lat = GPSinterface.CurrentPosition.Latitude.DecimalDegrees.ToString();
            string lon = GPSinterface.CurrentPosition.Longitude.DecimalDegrees.ToString();
            // DecimalDegrees.ToString follows the current culture, so a culture with a decimal
            // comma yields e.g. "48,5"; replacing commas gives "48.5", and the single comma added
            // between the two values stays the only separator in the query.
            this.TB_message.Text += "\r\nGoogle Maps: http://maps.google.com/maps?q=" + lat.Replace(",", ".") + "," + lon.Replace(",", ".");

            // The menu and label texts set in InitializeComponent are overwritten here with
            // translated strings.
            this.MI_action1.Text = ConfigManager.myLanguageManager.Translate("Send");
            this.MI_action2.Text = ConfigManager.myLanguageManager.Translate("Cancel");
            this.DH.Text = ConfigManager.myLanguageManager.Translate("Send current position to email recipient");
            this.RAB_custom.Text = ConfigManager.myLanguageManager.Translate("Enter custom email address:");
            this.RAB_po.Text = ConfigManager.myLanguageManager.Translate("Choose email address from database:");

            InTheHand.WindowsMobile.PocketOutlook.OutlookSession OS = new InTheHand.WindowsMobile.PocketOutlook.OutlookSession();
            this.COB_eaccount.Items.Clear();
            InTheHand.WindowsMobile.PocketOutlook.EmailAccountCollection EC = OS.EmailAccounts;
            for (int i = 0; i < EC.Count; i++)
            {
                // Only names are kept; the account collection is disposed right after this loop
                // and opened again in a new session when sending.
                this.COB_eaccount.Items.Add(EC[i].Name);
            }
            EC.Dispose();
            // With no accounts the combo has no selection, which the Send handler reports as an
            // error.
            if (this.COB_eaccount.Items.Count > 0)
                this.COB_eaccount.SelectedIndex = 0;
   
            this.COB_contacts.Items.Clear();
            InTheHand.WindowsMobile.PocketOutlook.ContactFolder cont = OS.Contacts;

            for (int i = 0; i < cont.Items.Count; i++)
            {
                // Contacts without a first email address are skipped, so every entry in the list
                // gives a non-empty address in CurrenteMail.
                if ((cont.Items[i]).Email1Address != null && (cont.Items[i]).Email1Address.Length>0)
                {
                    // The Contact object itself is added, so CurrenteMail can cast the selected
                    // item back and read Email1Address.
                    this.COB_contacts.Items.Add(cont.Items[i]);
                }
            }
            cont.Dispose();
            OS.Dispose();
            // Contacts are preferred when at least one has an address; otherwise typing an address
            // is the only usable option.
            if (this.COB_contacts.Items.Count > 0)
            {
                this.COB_contacts.SelectedIndex = 0;
                this.RAB_po.Checked = true;
                this.RAB_custom.Checked = false;
            }
            else
            {
                this.RAB_custom.Checked = true;
                this.RAB_po.Checked = false;
            }
            // Both handlers run directly so the enabled state of the address box and contact list
            // matches the radio buttons even if setting Checked raised no event. The contact
            // option is checked only when contacts exist, so this call never shows the no-contacts
            // message. Running the custom handler second means its focus call wins when that
            // option is active.
            this.RAB_po_CheckedChanged(null, EventArgs.Empty);
            this.RAB_custom_CheckedChanged(null, EventArgs.Empty);
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            System.Windows.Forms.Cursor.Hide();

        }
        #endregion

        #region Private methods

        #region Event handler
        /// <summary>
        /// Exclusivity is kept by hand: checking one option clears the other, which runs the other
        /// handler and disables its input.
        /// </summary>
        private void RAB_custom_CheckedChanged(object sender, EventArgs e)
        {
            if (this.RAB_custom.Checked)
            {
                this.RAB_po.Checked = false;
                this.TB_email.Enabled = true;
                this.TB_email.Focus();
            }
            else
            {
                this.TB_email.Enabled = false;
            }
        }

        private void RAB_po_CheckedChanged(object sender, EventArgs e)
        {
            if (this.RAB_po.Checked)
            {
                if (this.COB_contacts.Items.Count > 0)
                {
                    this.RAB_custom.Checked = false;
                    this.COB_contacts.Enabled = true;
                    this.COB_contacts.Focus();
                }
                else
                {
                    // Reached when the contact option is chosen with an empty list; the choice
                    // falls back to the custom address so one option stays checked.
                    MessageBox.Show(ConfigManager.myLanguageManager.Translate("No contacts found in pocket outlook database!"), ConfigManager.myLanguageManager.Translate("Error!"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    this.RAB_custom.Checked = true;
                }
            }
            else
                this.COB_contacts.Enabled = false;
        }

        /// <summary>
        /// Returns null when the active source gives nothing: no contact selected, or typed text
        /// that is empty after trimming. Text made only of spaces gives null, and surrounding
        /// spaces are removed from a real address.
        /// </summary>
        private string CurrenteMail
        {
            get
            {
                if (this.RAB_po.Checked)
                {
                    if (this.COB_contacts.SelectedItem != null)
                    {
                        return ((InTheHand.WindowsMobile.PocketOutlook.Contact)this.COB_contacts.SelectedItem).Email1Address;
                    }
                    else
                        return null;
                }
                else
                {
                    if (this.TB_email.Text.Trim().Length > 0)
                        return this.TB_email.Text.Trim();
                    else
                        return null;
                }
            }
        }

        private void MI_action1_Click(object sender, EventArgs e)
        {
            // The property is read again for the prompt and for the recipient, each time from the
            // current control state.
            if (this.CurrenteMail != null)
            {
                // The default button is No (Button2), so pressing the default does not send.
                DialogResult res = MessageBox.Show(ConfigManager.myLanguageManager.Translate("Your current position will be sent to:") + "\r\n\r\n" + this.CurrenteMail + "\r\n\r\n" + ConfigManager.myLanguageManager.Translate("Are you sure? (That could cause additional costs!)"), ConfigManager.myLanguageManager.Translate("Send mail?"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (res == DialogResult.Yes)
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    System.Windows.Forms.Cursor.Show();
                    // A missing account is only checked after the user has confirmed sending.
                    if (this.COB_eaccount.SelectedItem == null)
                    {
                        MessageBox.Show(ConfigManager.myLanguageManager.Translate("No configured email accounts found!"), ConfigManager.myLanguageManager.Translate("Error!"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {

                        try
                        {

                            InTheHand.WindowsMobile.PocketOutlook.EmailMessage EM = new InTheHand.WindowsMobile.PocketOutlook.EmailMessage();
                            EM.BodyText = this.TB_message.Text.Trim();
                            // The subject is a fixed prefix plus a translated phrase; the body is
                            // the edited message text, trimmed.
                            EM.Subject = "[MASPware GPSmeterPE] " + ConfigManager.myLanguageManager.Translate("My current position");
                            EM.To.Add(new InTheHand.WindowsMobile.PocketOutlook.Recipient(this.CurrenteMail));
                            InTheHand.WindowsMobile.PocketOutlook.OutlookSession OS = new InTheHand.WindowsMobile.PocketOutlook.OutlookSession();
                            InTheHand.WindowsMobile.PocketOutlook.EmailAccountCollection EC = OS.EmailAccounts;
                            // The account is found through the collection's string indexer, using
                            // the name shown in the combo.
                            EC[(string)this.COB_eaccount.SelectedItem].Send(EM);
                            EC.Dispose();
                            OS.Dispose();
                            MessageBox.Show(ConfigManager.myLanguageManager.Translate("Sending email done!"), ConfigManager.myLanguageManager.Translate("Done."), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        }
                        catch (Exception)
                        {
                            // Any exception while building or sending the message ends here, so
                            // all failures get the same message.
                            MessageBox.Show(ConfigManager.myLanguageManager.Translate("Sending email failed! Please check your configuration."), ConfigManager.myLanguageManager.Translate("Error!"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                        }

                    }
                    // The cursor reset runs after both a successful send and a caught failure.
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                    System.Windows.Forms.Cursor.Hide();

                }
                // The dialog closes whether the user answered Yes or No and whether sending
                // worked; only a missing address keeps it open.
                this.Close();
            }
            else
                MessageBox.Show(ConfigManager.myLanguageManager.Translate("Please enter or choose a valid email address!"), ConfigManager.myLanguageManager.Translate("Error!"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Cancel closes without sending anything.
        /// </summary>
        private void MI_action2_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region Component Designer generated code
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.MI_action1 = new System.Windows.Forms.MenuItem();
            this.MI_action2 = new System.Windows.Forms.MenuItem();
            this.RAB_custom = new System.Windows.Forms.RadioButton();
            this.RAB_po = new System.Windows.Forms.RadioButton();
            this.TB_email = new System.Windows.Forms.TextBox();
            this.TB_message = new System.Windows.Forms.TextBox();
            this.COB_contacts = new System.Windows.Forms.ComboBox();
            this.COB_eaccount = new System.Windows.Forms.ComboBox();
            this.DH = new MASPware.Windows.Forms.DialogHeader();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.MI_action1);
            this.mainMenu1.MenuItems.Add(this.MI_action2);
            // 
            // MI_action1
            // 
            this.MI_action1.Text = "Send";
            this.MI_action1.Click += new System.EventHandler(this.MI_action1_Click);
            // 
            // MI_action2
            // 
            this.MI_action2.Text = "Cancel";
            this.MI_action2.Click += new System.EventHandler(this.MI_action2_Click);
            // 
            // RAB_custom
            // 
            this.RAB_custom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RAB_custom.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.RAB_custom.Location = new System.Drawing.Point(3, 101);
            this.RAB_custom.Name = "RAB_custom";
            this.RAB_custom.Size = new System.Drawing.Size(234, 20);
            this.RAB_custom.TabIndex = 10;
            this.RAB_custom.Text = "Enter custom number";
            this.RAB_custom.CheckedChanged += new System.EventHandler(this.RAB_custom_CheckedChanged);
            // 
            // RAB_po
            // 
            this.RAB_po.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RAB_po.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.RAB_po.Location = new System.Drawing.Point(3, 59);
            this.RAB_po.Name = "RAB_po";
            this.RAB_po.Size = new System.Drawing.Size(234, 20);
            this.RAB_po.TabIndex = 9;
            this.RAB_po.Text = "Choose contact from database";
            this.RAB_po.CheckedChanged += new System.EventHandler(this.RAB_po_CheckedChanged);
            // 
            // TB_email
            // 
            this.TB_email.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TB_email.Location = new System.Drawing.Point(3, 121);
            this.TB_email.Name = "TB_email";
            this.TB_email.Size = new System.Drawing.Size(234, 21);
            this.TB_email.TabIndex = 8;
            // 
            // TB_message
            // 
            this.TB_message.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TB_message.Location = new System.Drawing.Point(3, 148);
            this.TB_message.Multiline = true;
            this.TB_message.Name = "TB_message";
            this.TB_message.Size = new System.Drawing.Size(234, 105);
            this.TB_message.TabIndex = 7;
            // 
            // COB_contacts
            // 
            this.COB_contacts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.COB_contacts.Location = new System.Drawing.Point(3, 79);
            this.COB_contacts.Name = "COB_contacts";
            this.COB_contacts.Size = new System.Drawing.Size(234, 22);
            this.COB_contacts.TabIndex = 6;
            // 
            // COB_eaccount
            // 
            this.COB_eaccount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.COB_eaccount.Location = new System.Drawing.Point(3, 31);
            this.COB_eaccount.Name = "COB_eaccount";
            this.COB_eaccount.Size = new System.Drawing.Size(234, 22);
            this.COB_eaccount.TabIndex = 12;
            // 
            // DH
            // 
            this.DH.Dock = System.Windows.Forms.DockStyle.Top;
            this.DH.Location = new System.Drawing.Point(0, 0);
            this.DH.Name = "DH";
            this.DH.Size = new System.Drawing.Size(240, 25);
            this.DH.TabIndex = 11;
            // 
            // SendMailDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.COB_eaccount);
            this.Controls.Add(this.DH);
            this.Controls.Add(this.RAB_custom);
            this.Controls.Add(this.RAB_po);
            this.Controls.Add(this.TB_email);
            this.Controls.Add(this.TB_message);
            this.Controls.Add(this.COB_contacts);
            this.Menu = this.mainMenu1;
            this.Name = "SendMailDialog";
            this.Text = "GPSmeterPE";
            this.ResumeLayout(false);
        }
        #endregion

        #endregion

    }

}
