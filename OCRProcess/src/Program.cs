/*
 * Runs a background OCR server process that exposes two remotable types to other local processes
 * over a named IPC channel. Main takes one unique id argument, which names both the channel port
 * and the "server running" event. It registers the channel and types, lowers its priority, and
 * signals the event so a waiting client knows it can connect. It then polls every 200 ms until a
 * remote shutdown request arrives or 30 minutes pass with no new TessOCR object, and finally
 * unregisters the channel.
 */
using System;
using System.Collections;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting;
using System.Threading;
using System.Diagnostics;
using System.Security.Principal;
namespace OCRProcess
{
    class Program
    {
        /// <summary>
        /// Time of the last TessOCR creation, or of startup if none; shared with the Main loop
        /// under m_lock.
        /// </summary>
        static DateTime m_dtLastActivation = DateTime.Now;
        static object m_lock = new object();

        static void TessOCR_CreateNewObject()
        {
            lock (m_lock)
            {
                m_dtLastActivation = DateTime.Now;
            }
        }

        private class InitChannels
        {
            IpcServerChannel m_channelServer;


            public void shutDown()
            {
                if (m_channelServer != null)
                    ChannelServices.UnregisterChannel(m_channelServer);
            }

            public void init(string strUniqueId)
            {
                BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
                // Full lets remote calls carry object references and delegates, which the default
                // Low level rejects.
                serverProvider.TypeFilterLevel = TypeFilterLevel.Full;


                Hashtable idProperties = new Hashtable();
                idProperties["name"] = "ocr_process";
                idProperties["portName"] = Welberix.OCR.IPC.getServerChannel(strUniqueId);
                idProperties["exclusiveAddressUse"] = true;
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                {
                    // Limits connections to the account this process runs under.
                    idProperties["authorizedGroup"] = identity.Name;
                }

                m_channelServer = new IpcServerChannel(idProperties, serverProvider);
                ChannelServices.RegisterChannel(m_channelServer,false); 

         

                // Client-activated: each client-side construction creates an instance inside this
                // process.
                RemotingConfiguration.RegisterActivatedServiceType(typeof(Welberix.OCR.TessOCR));
                RemotingConfiguration.RegisterActivatedServiceType(typeof(Welberix.OCR.TessOCRProcess));
            }
        }

        static void Main(string[] args)
        {
            if (args.Length == 1)
            {
                string strUniqueId = args[0];


                Console.WriteLine("Starting: " + strUniqueId);
                EventWaitHandle eventRunning = Welberix.OCR.IPC.getServerRunningEvent(strUniqueId);

                InitChannels channels = new InitChannels();
                channels.init(strUniqueId);

                Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.BelowNormal;

                bool bQuit = false;

                Welberix.OCR.TessOCRProcess.setShutdown(() =>
                {
                    Console.WriteLine("Request to close");
                    bQuit = true;
                });

                Welberix.OCR.TessOCR.CreateNewObject += TessOCR_CreateNewObject;

                // Set only after registration, so a client never connects before the types exist.
                eventRunning.Set();
                Console.WriteLine("Ready");

                while (bQuit == false)
                {   
                    Thread.Sleep(200);

                    lock (m_lock)
                    {
                        // Example: last creation at 10:00 means the loop quits at its first check
                        // after 10:30.
                        if (m_dtLastActivation.AddMinutes(30) < DateTime.Now)
                        {
                            bQuit = true;
                            Console.WriteLine("TimeOut");
                        }
                    }
                }

                Console.WriteLine("Closing");
                channels.shutDown();

                Console.WriteLine("Shutdown");
            }
            else
            {
                Console.WriteLine("Invalid arguments");
            }
        }
    }
}
