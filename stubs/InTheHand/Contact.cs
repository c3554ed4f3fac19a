// Stands in for InTheHand.WindowsMobile.PocketOutlook.Contact, ContactCollection and
// ContactFolder ("Mobile In The Hand"). Contacts come from Outlook/contacts.txt.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace InTheHand.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// A contact: one line "Name;Email;Mobile" of contacts.txt (missing fields are "").
    /// </summary>
    public class Contact
    {
        internal Contact(string line)
        {
            string[] fields = line.Split(';');
            this.FileAs = fields[0].Trim();
            this.Email1Address = fields.Length > 1 ? fields[1].Trim() : "";
            this.MobileTelephoneNumber = fields.Length > 2 ? fields[2].Trim() : "";
        }

        /// <summary>The name the contact is filed and shown under.</summary>
        public string FileAs { get; private set; }

        /// <summary>The e-mail address.</summary>
        public string Email1Address { get; private set; }

        /// <summary>The mobile phone number.</summary>
        public string MobileTelephoneNumber { get; private set; }

        /// <summary>
        /// The name (for lists); the address or number if the name is empty.
        /// </summary>
        public override string ToString()
        {
            if (this.FileAs.Length > 0)
            {
                return this.FileAs;
            }
            return this.Email1Address.Length > 0 ? this.Email1Address : this.MobileTelephoneNumber;
        }
    }

    /// <summary>
    /// The contacts of a folder, in file order.
    /// </summary>
    public class ContactCollection : ReadOnlyCollection<Contact>
    {
        internal ContactCollection(IList<Contact> contacts) : base(contacts)
        {
        }
    }

    /// <summary>
    /// The contacts folder, read from contacts.txt when it is opened.
    /// </summary>
    public class ContactFolder : IDisposable
    {
        private readonly ContactCollection items;

        internal ContactFolder()
        {
            List<Contact> contacts = new List<Contact>();
            foreach (string line in OutlookStore.ReadLines("contacts.txt"))
            {
                contacts.Add(new Contact(line));
            }
            this.items = new ContactCollection(contacts);
        }

        /// <summary>The contacts.</summary>
        public ContactCollection Items
        {
            get
            {
                return this.items;
            }
        }

        /// <summary>
        /// The file is read whole when the folder is opened, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
