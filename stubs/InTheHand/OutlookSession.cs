// Stands in for InTheHand.WindowsMobile.PocketOutlook.OutlookSession ("Mobile In The Hand"):
// the session on the Pocket Outlook database, here the plain-file store (see OutlookStore).
using System;

namespace InTheHand.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// Session on the Outlook store. Each property reads the store afresh.
    /// </summary>
    public class OutlookSession : IDisposable
    {
        /// <summary>
        /// The contacts (Outlook/contacts.txt).
        /// </summary>
        public ContactFolder Contacts
        {
            get
            {
                return new ContactFolder();
            }
        }

        /// <summary>
        /// The e-mail accounts (Outlook/accounts.txt).
        /// </summary>
        public EmailAccountCollection EmailAccounts
        {
            get
            {
                return new EmailAccountCollection();
            }
        }

        /// <summary>
        /// Nothing is held open between reads, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
