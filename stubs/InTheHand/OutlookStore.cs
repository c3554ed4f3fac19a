// Part of the stand-in for InTheHand.WindowsMobile.PocketOutlook ("Mobile In The Hand"): the
// Pocket Outlook database of the device is replaced by plain text files in a folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace InTheHand.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// The plain-file store: the folder "Outlook" in the program's folder.
    ///   contacts.txt  one contact a line: Name;Email;Mobile
    ///   accounts.txt  one e-mail account name a line
    ///   Outbox/       one text file per sent message (created when needed)
    /// A missing file means no contacts / no accounts. Blank lines are skipped.
    /// </summary>
    public static class OutlookStore
    {
        internal static string Folder
        {
            get
            {
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Outlook");
            }
        }

        /// <summary>
        /// The non-blank lines of a file of the store; none if it does not exist.
        /// </summary>
        internal static List<string> ReadLines(string fileName)
        {
            List<string> lines = new List<string>();
            string path = Path.Combine(Folder, fileName);
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                {
                    if (line.Trim().Length > 0)
                    {
                        lines.Add(line);
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// Writes a message as a new file into Outbox: the header lines, a blank line, the body.
        /// The file is named by time and kind, e.g. "20240131-142501-123-mail.txt".
        /// </summary>
        /// <returns>The path of the file.</returns>
        public static string WriteToOutbox(string kind, string header, string body)
        {
            string folder = Path.Combine(Folder, "Outbox");
            Directory.CreateDirectory(folder);

            string nl = Environment.NewLine;
            string text = header.Replace("\n", nl) + nl + nl + (body ?? "").Replace("\r\n", "\n").Replace("\n", nl) + nl;

            string stamp = DateTime.Now.ToString("yyyyMMdd-HHmmss-fff", CultureInfo.InvariantCulture);
            for (int n = 1; ; n++)
            {
                string path = Path.Combine(folder, stamp + (n > 1 ? "-" + n : "") + "-" + kind + ".txt");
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
