using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Welberix.OCR
{
    [Serializable]
    public partial class ScanResult : ISerializable, IDisposable
    {
        private unsafe std_list* m_plstResult;

        ~ScanResult()
        {
            Dispose(false);
        }

        private void dispose()
        {
            releaseNative();
        }

        private unsafe void releaseNative()
        {
            if (m_plstResult != null)
            {
                NativeMethods.Delete(m_plstResult);
                // Nulling the field keeps a second Dispose or the finalizer from passing the same
                // list to Delete again.
                m_plstResult = null;
            }
        }

        /// <summary>
        /// The whole result is stored as one stream under the key "MainStream", so deserialization
        /// must read that same key.
        /// </summary>
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            MemoryStream saveFile = new MemoryStream();
            Save(saveFile);
            info.AddValue("MainStream", saveFile);
        }

        /// <summary>
        /// Both branches end in releaseNative, so disposing and finalizing release the same native
        /// list.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                dispose();
            }
            else
            {
                releaseNative();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
