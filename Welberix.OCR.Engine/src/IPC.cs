using System;
using System.IO;
using System.Threading;

namespace Welberix.OCR
{
    public static class IPC
    {
        public static string getServerChannel(string id)
        {
            return "WelberixOCR_" + id;
        }

        public static string getServerURL(string id)
        {
            return "ipc://" + getServerChannel(id);
        }

        public static EventWaitHandle getServerRunningEvent(string id)
        {
            return new RunningEvent(Path.Combine(Path.GetTempPath(), getServerChannel(id) + ".running"));
        }

        /// <summary>
        /// Mono does not share named events between processes: a Set here creates a marker file
        /// (removed when the process exits), and a wait in another process looks for that file.
        /// </summary>
        private class RunningEvent : EventWaitHandle
        {
            private string m_strMarker;
            private RegisteredWaitHandle m_wait;

            public RunningEvent(string strMarker) : base(false, EventResetMode.ManualReset)
            {
                m_strMarker = strMarker;
                // The callback runs once, on the first Set, with no timeout; it creates the marker
                // and deletes it when the process exits.
                m_wait = ThreadPool.RegisterWaitForSingleObject(this, (state, timedOut) =>
                {
                    File.Create(m_strMarker).Dispose();
                    AppDomain.CurrentDomain.ProcessExit += (s, e) => File.Delete(m_strMarker);
                }, null, -1, true);
            }

            public override bool WaitOne(TimeSpan timeout, bool exitContext)
            {
                return WaitOne((int)timeout.TotalMilliseconds, exitContext);
            }

            public override bool WaitOne(int millisecondsTimeout, bool exitContext)
            {
                // Unregistering first stops a later Set in this process from writing the marker;
                // the loop then polls every 50 ms until the handle is signalled or the file
                // exists, and returns false once the deadline passes.
                m_wait.Unregister(null);
                DateTime end = millisecondsTimeout == Timeout.Infinite ? DateTime.MaxValue : DateTime.Now.AddMilliseconds(millisecondsTimeout);
                while (!base.WaitOne(0, exitContext) && !File.Exists(m_strMarker))
                {
                    if (DateTime.Now >= end)
                        return false;
                    Thread.Sleep(50);
                }
                return true;
            }
        }
    }
}
