/*
 * A static TCP server that accepts clients on port 1404 and sends text lines to all of them. Start
 * closes and clears existing clients, tries to abort an earlier listener thread, and launches
 * ThreadRunner on a low-priority background thread. ThreadRunner polls the listener once a second
 * and adds accepted clients to the shared list. After a failure it retries a second later. It ends
 * when Stop clears runThread, closing every client. Send, Kick and the listener thread all lock
 * myClients, but ClientConnections and Clients read it without a lock.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Text;
using System.Threading;


namespace GPSmeter_core
{
    public class NetworkManager
    {
        #region members...
        /// <summary>
        /// Shared between callers and the listener thread. Every add, remove and clear in this
        /// class happens under lock(myClients).
        /// </summary>
        private static List<TcpClient> myClients = new List<TcpClient>();
        private static Thread myThread;
        private static int trafficIN = 0;
        public static int TrafficIn { get { return trafficIN; } }
        private static int trafficOUT = 0;
        /// <summary>
        /// Grows by the byte length of each successful write in Send.
        /// </summary>
        public static int TrafficOUT { get { return trafficOUT; } }
        public static int Traffic { get { return TrafficIn + TrafficOUT; } }
        private static bool listening = false;
        public static bool Listening { get { return listening; } }
        #endregion
        #region public static methods
        public static void Start()
        {
            lock (myClients)
            {
                for (int i = 0; i < myClients.Count; i++)
                    myClients[i].Close();
                myClients.Clear();
            }
            // runThread starts true, so on the first Start myThread is still null. Abort then
            // throws, the catch swallows it, and runThread keeps its true value.
            if (runThread)
            {
                try
                {
                    myThread.Abort();
                    runThread = false;
                }
                catch (Exception) { }
            }
            myThread = new Thread(new ThreadStart(ThreadRunner));
            myThread.Priority = System.Threading.ThreadPriority.Lowest;
            myThread.IsBackground = true;
            myThread.Start();

        }
        /// <summary>
        /// Only clears the flag. The listener thread notices after its current one-second sleep and
        /// then closes all clients, while Send stops at once.
        /// </summary>
        public static void Stop()
        {
            runThread = false;
        }

        /// <summary>
        /// The index refers to the current order of Clients. An empty list or an out-of-range index
        /// is ignored.
        /// </summary>
        public static void Kick(int index)
        {
            lock (myClients)
            {
                if (myClients.Count > 0)
                {
                    if ((index >= 0) && (index < myClients.Count))
                    {
                        myClients[index].Close();
                        myClients.RemoveAt(index);
                    }
                }
            }
        }
        public static void Send(string str)
        {
            if (runThread == true)
            {
                str = str.Trim();
                if (str.Length > 0)
                {
                    // Input is trimmed, empty input is dropped, and one CRLF is appended, so each
                    // call sends exactly one line. Encoding.ASCII turns non-ASCII characters into
                    // '?'.
                    str += "\r\n";
                    lock (myClients)
                    {
                        for (int i = 0; i < myClients.Count; i++)
                        {
                            try
                            {
                                byte[] data = Encoding.ASCII.GetBytes(str);
                                myClients[i].GetStream().Write(data, 0, data.Length);
                                trafficOUT += data.Length;
                            }
                            catch (Exception)
                            {
                                // A client whose write fails is dropped. The i-- keeps the loop
                                // from skipping the client that slides into slot i.
                                myClients[i].Client.Close();
                                myClients.RemoveAt(i);
                                i--;
                            }
                        }
                    }
                }
            }
        }


        public static int ClientConnections
        {
            get
            {
                return myClients.Count;
            }
        }
        public static List<TcpClient> Clients
        {
            get
            {
                return myClients;
            }
        }

        #endregion


        #region private static methods

        private static bool runThread = true;
        private static void ThreadRunner()
        {
            runThread = true;
            TcpListener myListener = null;
            IPAddress localAddr = IPAddress.Any;
            // Fixed port; IPAddress.Any listens on every local interface.
            int port = 1404;

            while (runThread)
            {
                try
                {
                    myListener = new TcpListener(localAddr, port);
                    
                    myListener.Start();
                    listening = true;
                    while ((runThread == true) && (ConfigManager.enablenetworkinterface))
                    {//loops until stopped or network interface disabled...            
                        // Checking Pending first keeps AcceptTcpClient from blocking, so the stop
                        // flag and config flag are rechecked each second. At most one client is
                        // accepted per second.
                        if (myListener.Pending())
                        {//if someone is waiting..
                            TcpClient client = myListener.AcceptTcpClient();
                            if (myClients == null) myClients = new List<TcpClient>();
                            lock (myClients) myClients.Add(client);
                        }
                        Thread.Sleep(1000);
                    }
                    myListener.Stop();
                    listening = false;
                }
                catch (Exception)
                {//port in use or network down: not listening, try again a second later
                    if (myListener != null) myListener.Stop();
                    listening = false;
                    Thread.Sleep(1000);
                }
            }
            // Once the loop ends, every client is closed and the list emptied.
            lock (myClients)
            {
                for (int i = 0; i < myClients.Count; i++)
                {
                    myClients[i].Close();
                }
                myClients.Clear();
            }
        }
        #endregion
    }
}
