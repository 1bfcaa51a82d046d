/*
 * Lets a remote caller end the process: ShutDownProcess runs the action stored by setShutdown,
 * which must be set first.
 */
using System;

namespace Welberix.OCR
{
    public class TessOCRProcess : MarshalByRefObject
    {
        private static Action m_shutdown;

        public static void setShutdown(Action shutdown)
        {
            m_shutdown = shutdown;
        }

        public void ShutDownProcess()
        {
            m_shutdown();
        }
    }
}
