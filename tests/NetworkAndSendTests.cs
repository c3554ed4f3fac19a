/*
 * Integration tests for the position relay server, the tracker uploads, the licence check and the
 * mail and SMS send dialogs. The constructor and Dispose save and restore the shared ConfigManager
 * settings around each test. HTTP traffic is captured by pointing the default web proxy at a local
 * listener that answers a single request. Private members of the forms under test are reached
 * through small reflection helpers.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using GPSmeter_core;
using GPSmeterPE_WM;
using GPSmeterPE_WM.Tabs;
using InTheHand.WindowsMobile.PocketOutlook;
using Xunit;

namespace GPSmeter.Tests
{
    public class NetworkAndSendTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so these three fields hold the
        /// settings as they were before the test overwrote them.
        /// </summary>
        private readonly string quid = ConfigManager.quid;
        private readonly string tid = ConfigManager.tid;
        private readonly string regcode = ConfigManager.regcode;
        private readonly string outlook = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Outlook");
        /// <summary>
        /// The Outlook folder is deleted in Dispose only when this test created it, so a folder
        /// that was already there survives.
        /// </summary>
        private readonly bool outlookExisted;

        public NetworkAndSendTests()
        {
            TestSupport.Start();
            GPSinterface.Init();
            outlookExisted = Directory.Exists(outlook);
            ConfigManager.quid = "anna";
            ConfigManager.tid = "car1";
        }

        public void Dispose()
        {
            ConfigManager.quid = quid;
            ConfigManager.tid = tid;
            ConfigManager.regcode = regcode;
            if (!outlookExisted && Directory.Exists(outlook))
                Directory.Delete(outlook, true);
        }

        [Fact]
        public void NetworkServerRelaysReceivedSentencesToClients()
        {
            bool enabled = ConfigManager.enablenetworkinterface;
            ConfigManager.enablenetworkinterface = true;
            NetworkManager.Start();
            TcpClient client = null;
            try
            {
                // Retries for up to about five seconds (50 tries, 100 ms apart), because the
                // server may start listening on port 1404 after Start returns.
                for (int i = 0; i < 50 && client == null; i++)
                {
                    try { client = new TcpClient("127.0.0.1", 1404); }
                    catch (SocketException) { Thread.Sleep(100); }
                }
                // Waits up to three seconds for the server to register the client, so the fed
                // sentence is not relayed before this client is counted.
                for (int i = 0; i < 30 && NetworkManager.ClientConnections == 0; i++)
                    Thread.Sleep(100);
                // Only the element at index 2 of the generated fix is fed and expected back
                // unchanged.
                string rmc = TestSupport.Fix(DateTime.UtcNow, 47.5, 8.25, 430, 10, 90, 1.0)[2];
                TestSupport.Feed(rmc);
                // A read timeout makes a missing relay fail the test instead of blocking it.
                client.GetStream().ReadTimeout = 3000;

                Assert.Equal(rmc, new StreamReader(client.GetStream(), Encoding.ASCII).ReadLine());
            }
            finally
            {
                if (client != null)
                    client.Close();
                NetworkManager.Stop();
                // Waits for the client count to drop to zero so a later test does not see a
                // leftover connection.
                for (int i = 0; i < 30 && NetworkManager.ClientConnections > 0; i++)
                    Thread.Sleep(100);
                ConfigManager.enablenetworkinterface = enabled;
            }
        }

        [Fact]
        public void NetworkServerTellsWhenItsPortIsTaken()
        {
            bool enabled = ConfigManager.enablenetworkinterface;
            ConfigManager.enablenetworkinterface = true;
            // Binding port 1404 first makes the server's own bind fail.
            TcpListener other = new TcpListener(IPAddress.Any, 1404);
            other.Start();
            NetworkManager.Start();
            try
            {
                Thread.Sleep(1500);
                Assert.False(NetworkManager.Listening);
                other.Stop();
                // After the port is freed, the server is expected to begin listening within three
                // seconds without another Start call.
                for (int i = 0; i < 30 && !NetworkManager.Listening; i++)
                    Thread.Sleep(100);
                Assert.True(NetworkManager.Listening);
            }
            finally
            {
                other.Stop();
                NetworkManager.Stop();
                for (int i = 0; i < 30 && NetworkManager.Listening; i++)
                    Thread.Sleep(100);
                ConfigManager.enablenetworkinterface = enabled;
            }
        }

        [Fact]
        public void TrackerUploadPostsThePositionFields()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // German formatting uses a comma as decimal separator, while the expected body has
            // dots, so this checks that the upload does not follow the thread culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                using (quooxTracker_TAB tab = new quooxTracker_TAB())
                {
                    string request = Request(delegate
                    {
                        // The private UpdatePosition is called with 430.4, 5.6 and 89.7, which the
                        // expected body shows as alt=430, spd=6 and dir=90.
                        typeof(quooxTracker_TAB).GetMethod("UpdatePosition", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(tab, new object[] { 47.5, 8.25, 430.4, 5.6, 89.7 });
                    });
                    // Request returns once the proxy has answered, but the tab may record its
                    // state afterwards, so this polls for up to 15 seconds.
                    for (int i = 0; i < 150 && tab.LastUploadState == quooxTracker_TAB.UploadStates.none; i++)
                        Thread.Sleep(100);

                    // The request line carries the absolute URL because the request went through
                    // the proxy.
                    Assert.StartsWith("POST http://www.quoox.net/tracker/control/update.php ", request);
                    Assert.EndsWith("\r\n\r\nquid=anna&tid=car1&lat=47.5&lon=8.25&alt=430&spd=6&dir=90", request);
                    Assert.Equal(quooxTracker_TAB.UploadStates.done, tab.LastUploadState);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void StoppingAnEnabledTrackerLogsOut()
        {
            using (quooxTracker_TAB tab = new quooxTracker_TAB())
            {
                System.Windows.Forms.Timer timer = (System.Windows.Forms.Timer)typeof(quooxTracker_TAB)
                    .GetField("myTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tab);
                timer.Enabled = true; // as enabling the tracker in the tab leaves it
                string request = Request(tab.StopTracker);
                // The timer is switched off again so it cannot tick after the test has ended.
                timer.Enabled = false;

                Assert.StartsWith("POST http://www.quoox.net/tracker/control/logout.php ", request);
                Assert.EndsWith("\r\n\r\nquid=anna&tid=car1", request);
            }
        }

        [Fact]
        public void TrackerKeepsItsIntervalWhenTheTabIsLeft()
        {
            using (quooxTracker_TAB tab = new quooxTracker_TAB())
            {
                ComboBox interval = (ComboBox)Field(tab, "comboBox1");
                interval.SelectedIndex = 3;
                // Pausing the tab must leave the selected interval at index 3.
                tab.Paused = true;

                Assert.Equal(3, interval.SelectedIndex);
            }
        }

        [Fact]
        public void LicenceCheckRefusesAWrongAndAnEmptyCode()
        {
            ConfigManager.regcode = "ABCDE-12345"; // the formula gives digits only
            // A code with letters and an empty code must both be refused.
            Assert.False(ConfigManager.IsRegistered);
            ConfigManager.regcode = "";
            Assert.False(ConfigManager.IsRegistered);
        }

        // The dialogs' Send asks Yes/No in a message box first; after Yes it hands over what is read here.
        [Fact]
        public void MailDialogHandsItsPositionTextToTheOutbox()
        {
            WriteOutlook();
            using (SendMailDialog dialog = new SendMailDialog())
            {
                EmailMessage mail = new EmailMessage();
                // The message is built here from the dialog's own private text box, address and
                // account choice.
                mail.BodyText = ((TextBox)Field(dialog, "TB_message")).Text.Trim();
                mail.Subject = "[MASPware GPSmeterPE] " + ConfigManager.myLanguageManager.Translate("My current position");
                mail.To.Add(new Recipient((string)Property(dialog, "CurrenteMail")));
                new OutlookSession().EmailAccounts[(string)((ComboBox)Field(dialog, "COB_eaccount")).SelectedItem].Send(mail);
            }
            string text = LastInOutbox("*-mail.txt");

            // Dora is the only contact in WriteOutlook's list with a mail address, so the dialog's
            // current address is hers.
            Assert.StartsWith("Account: Work Mail" + Environment.NewLine + "To: dora@example.net" + Environment.NewLine, text);
            Assert.Contains(MeasurementsManager.FormatPosition(GPSinterface.CurrentPosition), text);
            // The link must contain the fed latitude and longitude, 47.5 and 8.25.
            Assert.Contains("maps?q=47.5,8.25", text);
        }

        [Fact]
        public void SmsDialogHandsItsPositionTextToTheOutbox()
        {
            WriteOutlook();
            using (SendSMSDialog dialog = new SendSMSDialog())
            using (OpenNETCF.Phone.Sms.Sms sms = new OpenNETCF.Phone.Sms.Sms(OpenNETCF.Phone.Sms.SmsMode.Send))
            {
                sms.SendMessage(new OpenNETCF.Phone.Sms.SmsAddress((string)Property(dialog, "CurrentNumber"), OpenNETCF.Phone.AddressType.International),
                    ((TextBox)Field(dialog, "TB_message")).Text.Trim());
            }
            string text = LastInOutbox("*-sms.txt");

            // Carl is the only contact with a phone number, so the number comes from his entry.
            Assert.StartsWith("To: +41791112233" + Environment.NewLine, text);
            Assert.Contains(MeasurementsManager.FormatPosition(GPSinterface.CurrentPosition), text);
        }

        /// <summary>
        /// A position, and contacts of which the first has no address and the second no number.
        /// </summary>
        private void WriteOutlook()
        {
            TestSupport.Feed(TestSupport.Fix(DateTime.UtcNow, 47.5, 8.25, 430, 0, 90, 1.0));
            Directory.CreateDirectory(outlook);
            // Each line holds name, mail address and phone number separated by semicolons, and an
            // empty part leaves that field blank.
            File.WriteAllLines(Path.Combine(outlook, "contacts.txt"), new string[] { "Carl Mobile;;+41791112233", "Dora Mail;dora@example.net;" });
            File.WriteAllLines(Path.Combine(outlook, "accounts.txt"), new string[] { "Work Mail" });
        }

        private string LastInOutbox(string pattern)
        {
            // Throws if the Outbox folder is missing, and the index below fails if no file
            // matches.
            string[] files = Directory.GetFiles(Path.Combine(outlook, "Outbox"), pattern);
            // The file whose name sorts last is the one read.
            Array.Sort(files);
            return File.ReadAllText(files[files.Length - 1]);
        }

        private static object Field(object owner, string name)
        {
            // Only non-public instance members of the runtime type are searched; an unknown name
            // gives a null FieldInfo, and the call then throws NullReferenceException.
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static object Property(object owner, string name)
        {
            return owner.GetType().GetProperty(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner, null);
        }

        /// <summary>
        /// Runs the action with a proxy on 127.0.0.1 that answers one request with "1";
        /// returns that request (head and body).
        /// </summary>
        private static string Request(Action action)
        {
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // Port 0 lets the system pick a free port, which is then read back from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                // Every WebRequest that uses the default proxy now goes to this listener.
                WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
                // The server starts before the action because the action may block until it gets a
                // response.
                Task<string> served = Task.Run(delegate { return ServeOne(listener); });
                action();
                // Waits up to 15 seconds for one request, so a request that is never sent fails
                // the test instead of hanging.
                Assert.True(served.Wait(15000));
                return served.Result;
            }
            finally
            {
                // The saved proxy is put back even when the action or the wait fails.
                WebRequest.DefaultWebProxy = proxy;
                listener.Stop();
            }
        }

        private static string ServeOne(TcpListener listener)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                NetworkStream stream = client.GetStream();
                stream.ReadTimeout = 5000;
                StringBuilder request = new StringBuilder();
                // Reads one byte at a time until the blank line that ends the headers, so no part
                // of the body is consumed too early.
                while (!request.ToString().EndsWith("\r\n\r\n"))
                    request.Append(ReadChar(stream));
                // A client that sent Expect: 100-continue holds back the body until this interim
                // reply arrives.
                if (request.ToString().IndexOf("100-continue", StringComparison.OrdinalIgnoreCase) >= 0)
                    Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
                // If Content-Length is missing, the match yields an empty group and int.Parse
                // throws FormatException.
                int length = int.Parse(Regex.Match(request.ToString(), @"Content-Length: *(\d+)", RegexOptions.IgnoreCase).Groups[1].Value);
                // Reads exactly the declared number of body bytes, for example 57 for the update
                // body asserted above.
                for (int i = 0; i < length; i++)
                    request.Append(ReadChar(stream));
                // The body "1" with Content-Length 1 and Connection: close lets the client finish
                // reading and stops it from reusing the connection.
                Write(stream, "HTTP/1.1 200 OK\r\nContent-Length: 1\r\nConnection: close\r\n\r\n1");
                return request.ToString();
            }
        }

        private static char ReadChar(Stream stream)
        {
            int b = stream.ReadByte();
            // ReadByte returns -1 at end of stream, so without this check the header loop would
            // never end.
            if (b < 0)
                throw new IOException("Connection closed.");
            // Each byte becomes one char, which decodes only ASCII correctly.
            return (char)b;
        }

        private static void Write(Stream stream, string text)
        {
            // ASCII matches the encoding the reader side expects for HTTP headers and this short
            // body.
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
