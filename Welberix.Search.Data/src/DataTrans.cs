/*
 * Wraps one database transaction on a supplied connection so that data adapter updates run inside
 * it and are kept or undone together. The connection constructor opens the connection and begins
 * the transaction. updateData then points an adapter's insert, update and delete commands at that
 * connection and transaction, runs the update and puts the adapter's earlier connections back.
 * commitTrans or rollbackTrans ends the transaction and clears the shared field, after which
 * further calls to either do nothing. Disposing the component with disposing true rolls back any
 * transaction still pending.
 */
using System;
using System.Data;
using System.Data.Common;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using Welberix.Config;

namespace Welberix.Search.Data
{
	public class DataTrans:  System.ComponentModel.Component
	{
		/// <summary>
		/// Null means no transaction is pending; commitTrans, rollbackTrans and Dispose all test it
		/// before acting.
		/// </summary>
		DbTransaction sqlTrans;                // the transaction
        DbConnection sqlConnection;              // the connection

		private System.ComponentModel.Container components;

		/// <summary>
		/// This constructor never begins a transaction, so commitTrans and rollbackTrans do nothing
		/// on an instance built this way.
		/// </summary>
		public DataTrans(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
            container.Add(this);
			InitializeComponent();

		}
		/// <summary>
		/// Passing false makes Dispose skip the rollback branch, so the finalizer never touches the
		/// transaction.
		/// </summary>
		~DataTrans()
		{
			Dispose(false);
		}

		public DataTrans(DbConnection sqlConn)
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();
			//
			// Add any constructor code after InitializeComponent call
			//

            sqlConnection = sqlConn;
            // BeginTransaction needs an open connection, so the connection passed in must be
            // closed; Open on an already open DbConnection throws InvalidOperationException.
            sqlConnection.Open();

            sqlTrans = sqlConnection.BeginTransaction();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
                // Any transaction not yet committed is rolled back here, so work is kept only by
                // an explicit commitTrans before disposal.
                if (sqlTrans != null)
                {
                    this.rollbackTrans();
                }
			}
			base.Dispose( disposing );
		}

        public void encodeStrings(DataSet dsUpdate)
        {
            foreach (DataTable tableUpd in dsUpdate.Tables)
            {
                ArrayList textCols = new ArrayList();

                foreach (DataColumn curCol in tableUpd.Columns)
                {
                    if (curCol.DataType == System.Type.GetType("System.String"))
                        textCols.Add(curCol);
                }

                foreach ( DataRow curRow in tableUpd.Rows )
                {
                    if (curRow.RowState == DataRowState.Added ||
                       curRow.RowState == DataRowState.Modified)
                    {
                        foreach (DataColumn curCol in textCols)
                        {
                        }
                    }
                }
            }
        }

        public void checkData(DataSet dsUpdate)

        {
            List<DataColumn> dateCols = new List<DataColumn>();

            Type DateTimeType = Type.GetType("System.DateTime");
            foreach (DataTable tableUpd in dsUpdate.Tables)
            {
                dateCols.Clear();
                foreach (DataColumn curCol in tableUpd.Columns)
                {
                    if (curCol.DataType == DateTimeType)
                        dateCols.Add(curCol);
                }

                // Tables without DateTime columns skip the row scan entirely.
                if (dateCols.Count > 0)
                {
                    foreach (DataRow curRow in tableUpd.Rows)
                    {
                        // Only added or modified rows carry new values worth examining; unchanged
                        // and deleted rows are passed over.
                        if (curRow.RowState == DataRowState.Added ||
                           curRow.RowState == DataRowState.Modified)
                        {
                            foreach (DataColumn curCol in dateCols)
                            {
                                // The DBNull test comes first because casting DBNull.Value to
                                // DateTime throws InvalidCastException.
                                if (curRow[curCol] != System.DBNull.Value)
                                {
                                    DateTime dt = (DateTime)curRow[curCol];
                                }//end if not {null}
                            }//end for cols
                        }//end if stated needs update
                    }// end rows
                }//end if dtae
            }
        }//end function
        private static bool isChecked(DataSet dsCheck)
        {
            return dsCheck.Tables.IndexOf("WELBERIX_TABLECHECKED") >= 0;
        }
        public static void doNotEncode(DataTable tableUpd)
        {
        }
        private static void setChecked(DataSet dsCheck)
        {
            DataTable checkTable = new DataTable("WELBERIX_TABLECHECKED");
            dsCheck.Tables.Add(checkTable);
        }
        public void updateData(DbDataAdapter sqlAdapt, DataTable tableUpdate)
        {
            ///
            /// Set the DataAdapter with the Connection, so it can be used
            /// to update data, and the Transaction, so it can be used to
            /// roll back the work if needed.
            ///

            DbConnection conIns = sqlAdapt.InsertCommand.Connection;
            // The adapter's existing connections are saved so they can be restored after the
            // update; all three commands must be non-null, or these property reads throw
            // NullReferenceException.
            DbConnection conDel = sqlAdapt.DeleteCommand.Connection;
            DbConnection conUpd = sqlAdapt.UpdateCommand.Connection;
            sqlAdapt.InsertCommand.Connection = sqlConnection;
            sqlAdapt.DeleteCommand.Connection = sqlConnection;
            sqlAdapt.UpdateCommand.Connection = sqlConnection;

            // Enlisting every command in sqlTrans lets commitTrans or rollbackTrans keep or undo
            // the whole update as one unit. The connections are set first because a command's
            // transaction must belong to its own connection.
            sqlAdapt.InsertCommand.Transaction = sqlTrans;
            sqlAdapt.UpdateCommand.Transaction = sqlTrans;
            sqlAdapt.DeleteCommand.Transaction = sqlTrans;

            ///
            /// do the updates
            ///
            sqlAdapt.Update(tableUpdate);

            // Restores the connections saved above, so the adapter goes back to its own connection
            // for later use.
            sqlAdapt.InsertCommand.Connection = conIns;
            sqlAdapt.DeleteCommand.Connection = conDel;
            sqlAdapt.UpdateCommand.Connection = conUpd;
        }

        /// <summary>
        /// Dispose of the transaction.
        /// </summary>
        private void closeTrans()
        {
            // Clearing the field after Dispose is what turns later commit, rollback or Dispose
            // calls into no-ops; for example, commitTrans followed by Dispose(true) skips the
            // rollback.
            sqlTrans.Dispose();
            sqlTrans = null;
            return;
        }

        /// <summary>
        /// Roll back the transaction.
        /// </summary>
        public void rollbackTrans()
        {
            // The null check lets rollback be called repeatedly or after commit without error.
            if (sqlTrans != null)
            {
                sqlTrans.Rollback();
                closeTrans();
            }
        }

        /// <summary>
        /// Commit the transaction.
        /// </summary>
        public void commitTrans()
        {
            // As in rollbackTrans, a null field means the transaction has already ended, so the
            // call does nothing.
            if (sqlTrans != null)
            {
                sqlTrans.Commit();
                closeTrans();
            }
        }
        /// <summary>
        /// Creates the container that Dispose(true) disposes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }//end clas
}//end namespace
