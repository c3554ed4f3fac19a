// Stands in for InTheHand.WindowsMobile.PocketOutlook.EmailMessage, RecipientCollection and
// Recipient ("Mobile In The Hand"): an e-mail to be sent with EmailAccount.Send.
using System.Collections.ObjectModel;

namespace InTheHand.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// An e-mail message.
    /// </summary>
    public class EmailMessage
    {
        private readonly RecipientCollection to = new RecipientCollection();

        /// <summary>Text of the message.</summary>
        public string BodyText { get; set; }

        /// <summary>Subject line.</summary>
        public string Subject { get; set; }

        /// <summary>The recipients.</summary>
        public RecipientCollection To
        {
            get
            {
                return this.to;
            }
        }
    }

    /// <summary>
    /// The recipients of a message.
    /// </summary>
    public class RecipientCollection : Collection<Recipient>
    {
    }

    /// <summary>
    /// A recipient of a message.
    /// </summary>
    public class Recipient
    {
        public Recipient(string address)
        {
            this.Address = address;
        }

        /// <summary>The e-mail address.</summary>
        public string Address { get; private set; }
    }
}
