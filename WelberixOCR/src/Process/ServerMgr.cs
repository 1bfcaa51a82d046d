/*
 * Starts or reuses a background OCR process identified by an id and talks to it over .NET Remoting
 * on an IPC channel. The constructor first ensures the process is running, using a named event the
 * process signals, then registers a client channel. createOCR then hands out remote TessOCR
 * objects at the server URL for that id. Dispose asks the process to shut down and then removes
 * the channel.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Activation;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting;
using System.Threading;

namespace Welberix.OCR.Process
{
	class ServerMgr : IDisposable
	{
		private IpcClientChannel m_channel = null;
		private string m_strId = "";

		/// <summary>
		/// Process must be up before the channel is registered and objects are created, hence this
		/// order.
		/// </summary>
		public ServerMgr( string strId )
		{
			m_strId = strId;
			startProcess();
			startChannel();
		}

		private void startProcess()
		{
			EventWaitHandle handle = IPC.getServerRunningEvent( m_strId );
			// A zero timeout just tests whether a process for this id has already signalled
			// readiness.
			bool bSignaled = handle.WaitOne( 0, true );

			if ( !bSignaled )
			{
				ProcessStartInfo startInfo = new ProcessStartInfo();
				startInfo.FileName = FileMgr.getInstallPath( "OCRProcess.exe" );
				startInfo.Arguments = m_strId;
				startInfo.WindowStyle = ProcessWindowStyle.Hidden;
				System.Diagnostics.Process p = System.Diagnostics.Process.Start( startInfo );
				                
				if ( p != null )
				{
					// Blocks up to ten minutes for the new process to signal the event.
					bSignaled = handle.WaitOne( TimeSpan.FromMinutes( 10 ), false );
				}
			}
		}

		private void startChannel()
		{
			BinaryClientFormatterSinkProvider clientProvider = new BinaryClientFormatterSinkProvider();

			Hashtable properties = new Hashtable();
			properties.Add( "name", "ocr_process_" + m_strId );
			// The binary formatter is used for calls made through proxies created after this
			// registration.
			m_channel = new IpcClientChannel( properties, clientProvider );
            ChannelServices.RegisterChannel( m_channel, false );
		}

		public void Dispose()
		{
			if ( m_channel != null )
			{				
				Type type = typeof( TessOCRProcess );
				// Creates a remote object at the server URL only to ask the process to shut down
				// before the channel is removed; a process already gone has nothing to shut down.
				try
				{
					TessOCRProcess proc = (TessOCRProcess)Activator.CreateInstance( type, null, new object[] { new UrlAttribute( IPC.getServerURL( m_strId ) ) } );
					proc.ShutDownProcess();
				}
				catch
				{
				}
				ChannelServices.UnregisterChannel( m_channel );
			}
		}

		/// <summary>
		/// Each call creates a separate remote TessOCR object in the server process.
		/// </summary>
		public TessOCR createOCR()
		{
			Type type = typeof( TessOCR );
			return (TessOCR)Activator.CreateInstance( type, null, new object[] { new UrlAttribute( IPC.getServerURL( m_strId ) ) } );
		}
	}
}
