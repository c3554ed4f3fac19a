/*
 * Shows a dialog that sends the device's current GPS position by SMS. The constructor fills the
 * message with the formatted position, altitude and rounded bearing, and translates the labels. It
 * lists the Pocket Outlook contacts that have a mobile number. The two radio-button handlers keep
 * exactly one number source active and enable only its input. CurrentNumber reads the number from
 * whichever source is active. The Send menu item uses that number, asks for confirmation, sends
 * the message through OpenNETCF, reports the outcome and closes the dialog.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using OpenNETCF.Windows.Forms;

using GPSmeter_core;

using MASPware.Windows.Forms;


namespace GPSmeterPE_WM
{
    public class SendSMSDialog : Form
    {
        private MainMenu mainMenu1;
        private DialogHeader DH;
        private MenuItem MI_action1;
        private MenuItem MI_action2;
        private ComboBox COB_contacts;
        private TextBox TB_message;
        private TextBox TB_phone;
        private RadioButton RAB_po;
        private RadioButton RAB_custom;
        private Label LBL_charcount;
        private System.ComponentModel.IContainer components = null;

        public SendSMSDialog()
        {
            // The wait cursor covers the contact lookup and is reset at the end of the
            // constructor.
            Cursor.Current = Cursors.WaitCursor;
            Cursor.Show();

            InitializeComponent();

            // InitializeComponent has already wired TextChanged, so setting the text here also
            // fills LBL_charcount.
            TB_message.Text = MeasurementsManager.FormatPosition(GPSinterface.CurrentPosition) + " - " + MeasurementsManager.FormatLength(GPSinterface.CurrentAltitude, true, false) + " - " + Math.Round(GPSinterface.CurrentBearing) + "°";

            MI_action1.Text = ConfigManager.myLanguageManager.Translate("Send");
            MI_action2.Text = ConfigManager.myLanguageManager.Translate("Cancel");

            this.DH.Text = ConfigManager.myLanguageManager.Translate("Send current position to SMS recipient");

            RAB_custom.Text = ConfigManager.myLanguageManager.Translate("Enter custom phone number:");
            RAB_po.Text = ConfigManager.myLanguageManager.Translate("Choose phone number from database:");

            COB_contacts.Items.Clear();

            InTheHand.WindowsMobile.PocketOutlook.OutlookSession myOutlook = new InTheHand.WindowsMobile.PocketOutlook.OutlookSession();

            InTheHand.WindowsMobile.PocketOutlook.ContactFolder Sms_contacts = myOutlook.Contacts;

            // Only contacts with a non-null, non-empty mobile number are added. The Contact
            // objects themselves are stored, so CurrentNumber can cast SelectedItem back to read
            // the number.
            for (int i = 0; i < Sms_contacts.Items.Count; i++)
            {
                if (Sms_contacts.Items[i].MobileTelephoneNumber != null && Sms_contacts.Items[i].MobileTelephoneNumber.Length > 0)
                    COB_contacts.Items.Add(Sms_contacts.Items[i]);
            }

            Sms_contacts.Dispose();

            myOutlook.Dispose();

            // Database mode is the default when at least one contact qualifies; otherwise custom
            // entry is preselected.
            if (COB_contacts.Items.Count > 0)
            {
                COB_contacts.SelectedIndex = 0;
                RAB_po.Checked = true;
                RAB_custom.Checked = false;
            }
            else
            {
                RAB_custom.Checked = true;
                RAB_po.Checked = false;
            }

            // Both handlers are called directly so the enabled state of COB_contacts and TB_phone
            // matches the chosen mode. Calling RAB_po first and RAB_custom second leaves focus on
            // TB_phone when custom entry is active.
            RAB_po_CheckedChanged(null, EventArgs.Empty);
            RAB_custom_CheckedChanged(null, EventArgs.Empty);

            Cursor.Current = Cursors.Default;
            Cursor.Hide();
        }

        private void TB_message_TextChanged(object sender, EventArgs e)
        {
            // For example, a 40-character message shows "40 " followed by the translated word for
            // characters.
            LBL_charcount.Text = TB_message.Text.Length.ToString() + " " + ConfigManager.myLanguageManager.Translate("Characters");
        }

        private void RAB_custom_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking RAB_po here raises its own handler, which disables COB_contacts.
            if (RAB_custom.Checked)
            {
                RAB_po.Checked = false;

                TB_phone.Enabled = true;
                TB_phone.Focus();
            }
            else
            {
                TB_phone.Enabled = false;
            }
        }

        private void RAB_po_CheckedChanged(object sender, EventArgs e)
        {
            if (RAB_po.Checked)
            {
                // With no contacts, database mode is refused with a warning and the dialog
                // switches back to custom entry, whose handler enables TB_phone.
                if (COB_contacts.Items.Count > 0)
                {
                    RAB_custom.Checked = false;

                    COB_contacts.Enabled = true;
                    COB_contacts.Focus();
                }
                else
                {
                    MessageBox.Show(ConfigManager.myLanguageManager.Translate("No contacts found in pocket outlook database!"), ConfigManager.myLanguageManager.Translate("Error!"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);

                    RAB_custom.Checked = true;
                }
            }
            else COB_contacts.Enabled = false;
        }

        /// <summary>
        /// Returns null when there is no usable number. Custom input is trimmed, so "  +4912 "
        /// becomes "+4912", and input of only spaces gives null.
        /// </summary>
        private string CurrentNumber
        {
            get
            {
                if (RAB_po.Checked)
                {
                    if (COB_contacts.SelectedItem != null)
                    {
                        return ((InTheHand.WindowsMobile.PocketOutlook.Contact)COB_contacts.SelectedItem).MobileTelephoneNumber;
                    }
                    else return null;
                }
                else
                {
                    if (TB_phone.Text.Trim().Length > 0) return TB_phone.Text.Trim();
                    else return null;
                }
            }
        }

        private void MI_action1_Click(object sender, EventArgs e)
        {
            // A null number keeps the dialog open and shows an error instead.
            if (CurrentNumber != null)
            {
                // Button2 makes "No" the default answer, because sending may cost money.
                DialogResult Dres = MessageBox.Show(ConfigManager.myLanguageManager.Translate("Your current position will be sent to:") + "\r\n\r\n" + CurrentNumber + "\r\n\r\n" + ConfigManager.myLanguageManager.Translate("Are you sure? (That could cause additional costs!)"), ConfigManager.myLanguageManager.Translate("Send SMS?"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                if (Dres == DialogResult.Yes)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    Cursor.Show();

                    try
                    {
                        using (OpenNETCF.Phone.Sms.Sms sms = new OpenNETCF.Phone.Sms.Sms(OpenNETCF.Phone.Sms.SmsMode.Send))
                        {
                            // A leading "+" marks the number as international; any other number is
                            // passed with an unknown address type.
                            OpenNETCF.Phone.Sms.SmsAddress add = new OpenNETCF.Phone.Sms.SmsAddress(CurrentNumber, CurrentNumber.StartsWith("+") ? OpenNETCF.Phone.AddressType.International : OpenNETCF.Phone.AddressType.Unknown);

                            sms.SendMessage(add, TB_message.Text.Trim());
                        }

                        MessageBox.Show(ConfigManager.myLanguageManager.Translate("Sending SMS done!"), ConfigManager.myLanguageManager.Translate("Done."), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(ConfigManager.myLanguageManager.Translate("Sending SMS failed! Please check your configuration."), ConfigManager.myLanguageManager.Translate("Error!"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    }

                    Cursor.Current = Cursors.Default;
                    Cursor.Hide();
                }

                // The dialog closes after a declined confirmation as well as after a successful or
                // failed send.
                Close();
            }
            else MessageBox.Show(ConfigManager.myLanguageManager.Translate("Please enter or choose a valid phone number!"), ConfigManager.myLanguageManager.Translate("Error!"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }

        private void MI_action2_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose call, not from the finalizer
            // path.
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
            this.MI_action1 = new System.Windows.Forms.MenuItem();
            this.MI_action2 = new System.Windows.Forms.MenuItem();
            this.COB_contacts = new System.Windows.Forms.ComboBox();
            this.TB_message = new System.Windows.Forms.TextBox();
            this.TB_phone = new System.Windows.Forms.TextBox();
            this.RAB_po = new System.Windows.Forms.RadioButton();
            this.RAB_custom = new System.Windows.Forms.RadioButton();
            this.LBL_charcount = new System.Windows.Forms.Label();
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
            // COB_contacts
            // 
            this.COB_contacts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.COB_contacts.Location = new System.Drawing.Point(3, 51);
            this.COB_contacts.Name = "COB_contacts";
            this.COB_contacts.Size = new System.Drawing.Size(234, 22);
            this.COB_contacts.TabIndex = 1;
            // 
            // TB_message
            // 
            this.TB_message.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TB_message.Location = new System.Drawing.Point(3, 120);
            this.TB_message.Multiline = true;
            this.TB_message.Name = "TB_message";
            this.TB_message.Size = new System.Drawing.Size(234, 125);
            this.TB_message.TabIndex = 2;
            this.TB_message.TextChanged += new System.EventHandler(this.TB_message_TextChanged);
            // 
            // TB_phone
            // 
            this.TB_phone.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TB_phone.Location = new System.Drawing.Point(3, 93);
            this.TB_phone.Name = "TB_phone";
            this.TB_phone.Size = new System.Drawing.Size(234, 21);
            this.TB_phone.TabIndex = 3;
            // 
            // RAB_po
            // 
            this.RAB_po.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.RAB_po.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.RAB_po.Location = new System.Drawing.Point(3, 31);
            this.RAB_po.Name = "RAB_po";
            this.RAB_po.Size = new System.Drawing.Size(234, 20);
            this.RAB_po.TabIndex = 4;
            this.RAB_po.Text = "Choose contact from database";
            this.RAB_po.CheckedChanged += new System.EventHandler(this.RAB_po_CheckedChanged);
            // 
            // RAB_custom
            // 
            this.RAB_custom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.RAB_custom.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.RAB_custom.Location = new System.Drawing.Point(3, 73);
            this.RAB_custom.Name = "RAB_custom";
            this.RAB_custom.Size = new System.Drawing.Size(234, 20);
            this.RAB_custom.TabIndex = 5;
            this.RAB_custom.Text = "Enter custom number";
            this.RAB_custom.CheckedChanged += new System.EventHandler(this.RAB_custom_CheckedChanged);
            // 
            // LBL_charcount
            // 
            this.LBL_charcount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.LBL_charcount.Location = new System.Drawing.Point(3, 248);
            this.LBL_charcount.Name = "LBL_charcount";
            this.LBL_charcount.Size = new System.Drawing.Size(234, 20);
            this.LBL_charcount.Text = "label1";
            this.LBL_charcount.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // DH
            // 
            this.DH.Dock = System.Windows.Forms.DockStyle.Top;
            this.DH.Location = new System.Drawing.Point(0, 0);
            this.DH.Name = "DH";
            this.DH.Size = new System.Drawing.Size(240, 25);
            this.DH.TabIndex = 0;
            // 
            // SendSMSDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.LBL_charcount);
            this.Controls.Add(this.RAB_custom);
            this.Controls.Add(this.RAB_po);
            this.Controls.Add(this.TB_phone);
            this.Controls.Add(this.TB_message);
            this.Controls.Add(this.COB_contacts);
            this.Controls.Add(this.DH);
            this.Menu = this.mainMenu1;
            this.Name = "SendSMSDialog";
            this.Text = "GPSmeterPE";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
