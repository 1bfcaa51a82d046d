using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;

namespace Welberix.OCR
{
    public partial class ScanResult
    {
        private string m_strText;

        internal unsafe ScanResult(std_list* list)
        {
            m_plstResult = list;
            byte* p = (byte*)list->text;
            int n = 0;
            while (p[n] != 0)
                n++;
            m_strText = Encoding.UTF8.GetString(p, n);
        }

        /// <summary>
        /// Builds a result again from the bytes Save wrote.
        /// </summary>
        public ScanResult(byte[] data)
        {
            m_strText = Encoding.UTF8.GetString(data);
        }

        // Over remoting the stream can be a proxy to the sender's stream, positioned at its end.
        protected ScanResult(SerializationInfo info, StreamingContext context)
            : this(((MemoryStream)info.GetValue("MainStream", typeof(MemoryStream))).ToArray())
        {
        }

        public string GetText()
        {
            return m_strText;
        }

        public void Save(Stream stream)
        {
            byte[] data = Encoding.UTF8.GetBytes(m_strText);
            stream.Write(data, 0, data.Length);
        }
    }
}
