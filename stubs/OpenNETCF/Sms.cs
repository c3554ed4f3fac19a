// Stands in for OpenNETCF.Phone.Sms (Sms, SmsMode, SmsAddress) of the OpenNETCF Smart Device
// Framework. There is no phone here: a sent SMS is written as a text file into the outbox of
// the plain-file Outlook store of the InTheHand stand-in.
using System;

namespace OpenNETCF.Phone.Sms
{
    /// <summary>
    /// What an <see cref="Sms"/> is opened for.
    /// </summary>
    public enum SmsMode
    {
        /// <summary>Sending messages.</summary>
        Send = 1
    }

    /// <summary>
    /// The phone number an SMS goes to.
    /// </summary>
    public class SmsAddress
    {
        public SmsAddress(string address, AddressType type)
        {
            this.Address = address;
            this.Type = type;
        }

        /// <summary>The phone number.</summary>
        public string Address { get; private set; }

        /// <summary>Kind of the number.</summary>
        public AddressType Type { get; private set; }
    }

    /// <summary>
    /// Access to the SMS service.
    /// </summary>
    public class Sms : IDisposable
    {
        private bool disposed;

        /// <summary>
        /// Opens the service. Sending is the only mode there is here.
        /// </summary>
        public Sms(SmsMode mode)
        {
        }

        /// <summary>
        /// Sends the text to the address: writes it into the SMS outbox.
        /// </summary>
        public void SendMessage(SmsAddress destination, string text)
        {
            if (this.disposed)
            {
                throw new ObjectDisposedException("Sms");
            }
            if (destination == null || string.IsNullOrEmpty(destination.Address))
            {
                throw new ArgumentException("No phone number.", "destination");
            }
            InTheHand.WindowsMobile.PocketOutlook.OutlookStore.WriteToOutbox("sms", "To: " + destination.Address, text);
        }

        public void Dispose()
        {
            this.disposed = true;
        }
    }
}
