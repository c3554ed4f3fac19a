// Stands in for OpenNETCF.Phone.Sms (Sms, SmsMode, SmsAddress) of the OpenNETCF Smart Device
// Framework. There is no phone here: a sent SMS is written as a text file into the outbox of
// the plain-file Outlook store (see SmsOutbox below).
using System;
using System.Globalization;
using System.IO;
using System.Text;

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
            SmsOutbox.Write("To: " + destination.Address, text);
        }

        public void Dispose()
        {
            this.disposed = true;
        }
    }

    /// <summary>
    /// The SMS outbox: the folder Outlook/Outbox in the program's folder, one text file per
    /// message, named by time and kind ("...-sms.txt"). Same folder and format as the
    /// e-mail outbox of the InTheHand stand-in (its OutlookStore).
    /// </summary>
    internal static class SmsOutbox
    {
        internal static string Write(string header, string body)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Outlook", "Outbox");
            Directory.CreateDirectory(folder);

            string nl = Environment.NewLine;
            string text = header + nl + nl + (body ?? "").Replace("\r\n", "\n").Replace("\n", nl) + nl;

            string stamp = DateTime.Now.ToString("yyyyMMdd-HHmmss-fff", CultureInfo.InvariantCulture);
            for (int n = 1; ; n++)
            {
                string path = Path.Combine(folder, stamp + (n > 1 ? "-" + n : "") + "-sms.txt");
                FileStream fs;
                try
                {
                    fs = new FileStream(path, FileMode.CreateNew, FileAccess.Write);
                }
                catch (IOException) when (File.Exists(path))
                {
                    // Name taken (two messages in the same millisecond): try the next one.
                    continue;
                }
                using (StreamWriter writer = new StreamWriter(fs, new UTF8Encoding(false)))
                {
                    writer.Write(text);
                }
                return path;
            }
        }
    }
}
