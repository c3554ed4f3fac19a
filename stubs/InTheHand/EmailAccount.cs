// Stands in for InTheHand.WindowsMobile.PocketOutlook.EmailAccount and EmailAccountCollection
// ("Mobile In The Hand"). Accounts come from Outlook/accounts.txt; sending writes the message
// into Outlook/Outbox.
using System;
using System.Collections.Generic;
using System.Text;

namespace InTheHand.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// An e-mail account: one line of accounts.txt.
    /// </summary>
    public class EmailAccount
    {
        internal EmailAccount(string name)
        {
            this.Name = name;
        }

        /// <summary>Name of the account.</summary>
        public string Name { get; private set; }

        /// <summary>
        /// Sends the message from this account: writes it into the outbox as
        /// "Account:", "To:", "Subject:", a blank line and the body.
        /// </summary>
        public void Send(EmailMessage message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            if (message.To.Count == 0)
            {
                throw new InvalidOperationException("The message has no recipient.");
            }
            List<string> addresses = new List<string>();
            foreach (Recipient recipient in message.To)
            {
                addresses.Add(recipient.Address);
            }
            StringBuilder header = new StringBuilder();
            header.Append("Account: ").Append(this.Name).Append('\n');
            header.Append("To: ").Append(string.Join(", ", addresses.ToArray())).Append('\n');
            header.Append("Subject: ").Append(message.Subject ?? "");
            OutlookStore.WriteToOutbox("mail", header.ToString(), message.BodyText);
        }
    }

    /// <summary>
    /// The e-mail accounts, read from accounts.txt when the collection is made.
    /// </summary>
    public class EmailAccountCollection : IDisposable
    {
        private readonly List<EmailAccount> accounts = new List<EmailAccount>();

        internal EmailAccountCollection()
        {
            foreach (string line in OutlookStore.ReadLines("accounts.txt"))
            {
                this.accounts.Add(new EmailAccount(line.Trim()));
            }
        }

        /// <summary>Number of accounts.</summary>
        public int Count
        {
            get
            {
                return this.accounts.Count;
            }
        }

        /// <summary>The account at the index.</summary>
        public EmailAccount this[int index]
        {
            get
            {
                return this.accounts[index];
            }
        }

        /// <summary>The account with the name (ignoring case).</summary>
        /// <exception cref="KeyNotFoundException">There is no such account.</exception>
        public EmailAccount this[string name]
        {
            get
            {
                foreach (EmailAccount account in this.accounts)
                {
                    if (string.Equals(account.Name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        return account;
                    }
                }
                throw new KeyNotFoundException("No e-mail account named '" + name + "'.");
            }
        }

        /// <summary>
        /// The file is read whole when the collection is made, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
