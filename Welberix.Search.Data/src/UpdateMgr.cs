/*
 * Collects adapter and table pairs in a FIFO queue and later writes them all through one SqlCe
 * connection and one DataTrans, committing once at the end. Callers queue each table, then call
 * update once; entries run in the order they were queued.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Collections.Generic;
using System.Collections;
using System.Data.Common;


namespace Welberix.Search.Data {
	/// <summary>
	/// Represents the queue for updates
	/// This, using class DataTrans, makes sure that all pending updates are done within one
	/// transaction, and only one connection 
	/// </summary>
	public class UpdateMgr : MarshalByRefObject	{

		/// <summary>
		/// Returning null gives remoting clients an infinite lease, so the object is not collected
		/// while it is used through a proxy.
		/// </summary>
		public override object InitializeLifetimeService()  { return null; }

		private class UpdateEntry	{
			private DbDataAdapter	m_sqlAdapt;
			private DataTable		m_tableUpdate;

			public UpdateEntry( DbDataAdapter sqlAd, DataTable tableUpd )	{
				m_sqlAdapt   = sqlAd;
				m_tableUpdate = tableUpd;
			}

			public void doUpdate( DataTrans trans )	{
				trans.updateData( m_sqlAdapt, m_tableUpdate );
			}

			public DataTable getTable()	{
				return m_tableUpdate;
			}
		}


		System.Collections.Queue	queueUpdates = new System.Collections.Queue();

		public UpdateMgr()	{
		}

		public void queue( DbDataAdapter sqlAd, DataTable tableUpd )	{
			queueUpdates.Enqueue( new UpdateEntry( sqlAd, tableUpd ) );
		}

		public void queueTrusted( DbDataAdapter sqlAd, DataTable tableUpd )	{
			queueUpdates.Enqueue( new UpdateEntry( sqlAd, tableUpd ) );

			DataTrans.doNotEncode( tableUpd );
		}

		/// <summary>
		/// Holds any exception until the connection is closed and disposed, then rethrows it.
		/// </summary>
		public void update()	{
			DbConnection	conn = new SqlCeConnection( Welberix.Search.Data.Properties.DB.getConnString() );
			Exception		exUpdate = null;

			try {
				update( conn );
			} catch ( Exception e )	{
				exUpdate = e;
			} finally {
				conn.Close();
				conn.Dispose();
			}

			if ( exUpdate != null )	{
				throw exUpdate;
			}
		}
		
		private void update( DbConnection conn )	{
			using ( DataTrans trans = new DataTrans( conn ) ) {
				List<DataTable>		tablesWithUpdates = new List<DataTable>();

				try {
					tablesWithUpdates.Capacity = queueUpdates.Count;

					// Entries are dequeued as they run, so after a failure the ones not yet
					// reached stay queued.
					while ( queueUpdates.Count > 0 )	{
						UpdateEntry ue = (UpdateEntry) queueUpdates.Dequeue();

						ue.doUpdate( trans );

						tablesWithUpdates.Add( ue.getTable() );
					}

					trans.commitTrans();
				} catch ( Exception ex )	{
					trans.rollbackTrans();

					throw ex;
				}
			}
		}
	}
}
