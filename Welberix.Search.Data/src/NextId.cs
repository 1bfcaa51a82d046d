using System;
using System.Data.SqlServerCe;
using System.Security.Cryptography;
using System.Data;


namespace Welberix.Search.Data
{
	/// <summary>
	///     Check, if there is already the table name in the database,
	/// and use it's next id marker and increment it in the database or create a new one
	/// </summary>
	internal class NextId {
		public static int	getNextId( DataTable table )	{
			return getNextId( table, 1 );
		}

		public static int	getNextId( DataTable table, int nRequestedIds )	{
			int				id;

			id = -1;

			using ( SqlCeConnection conn = new SqlCeConnection( Welberix.Search.Data.Properties.DB.getConnString() ) )	{
				SqlCeTransaction			trans = null;

				try {
					conn.Open();

					trans = conn.BeginTransaction();

					// The idea: procure the next id by incrementing the value of NextIdentifierNr by the number of requested ids
					// we then can use the value before the update succeeded

					// Why is it safe: NextIdentifierNr is never set by the user

					string							sqlUpdate = "UPDATE NEXTIDENTIFIER " +
																" SET NEXTIDENTIFIERNR = NEXTIDENTIFIERNR + @nRequestedIds" +
																" WHERE NEXTIDENTIFIERTABLENM = @tableName";
					// The increment runs before the read, inside one transaction, so two callers
					// cannot receive the same range.
					SqlCeCommand				cmdUpdate = new SqlCeCommand( sqlUpdate, conn, trans );
					cmdUpdate.Parameters.AddWithValue( "@nRequestedIds", nRequestedIds );
					cmdUpdate.Parameters.AddWithValue( "@tableName", table.TableName );
					int							rowsAffected = cmdUpdate.ExecuteNonQuery();
					int							nextIdent = -1;

					if ( rowsAffected == 1 ) {
						// read the next id from the database
						// and assign this method's identfier
						string					sqlGetNextId = "SELECT NEXTIDENTIFIERNR " +
																"FROM NEXTIDENTIFIER " +
																"WHERE " +
																"NEXTIDENTIFIERTABLENM = @tableName";
						SqlCeCommand			cmdGetNextId = new SqlCeCommand( sqlGetNextId, conn, trans );
						cmdGetNextId.Parameters.AddWithValue( "@tableName", table.TableName );

						nextIdent = (int) cmdGetNextId.ExecuteScalar();
					} else {
						//  If 1 identifier is requested, 2 will be returned, so the database will be set to 3
						//  If 100 identifiers are requested, 2 will be returned, so the database will be set to 102

						nextIdent = (2+nRequestedIds);

						string						sqlInsert = "INSERT INTO NEXTIDENTIFIER ( " +
																"NEXTIDENTIFIERTABLENM, NEXTIDENTIFIERNR ) " +
																"VALUES ( @tableName, @nextIdent )";
						SqlCeCommand				cmdInsert = new SqlCeCommand( sqlInsert, conn, trans );
						cmdInsert.Parameters.AddWithValue( "@tableName", table.TableName );
						cmdInsert.Parameters.AddWithValue( "@nextIdent", nextIdent );

						rowsAffected = cmdInsert.ExecuteNonQuery();
					}

					// computing the requested table id : subtract the number of requested ids from the current(next) id

					id = nextIdent - nRequestedIds;

					trans.Commit();

				} catch ( Exception ex )	{
					if ( trans != null )	{
						trans.Rollback();
					}

					throw ex;
				} finally {
					conn.Close();
				}
			}

			return id;
		}

		public static void	assignNewId( DataTable tableAssign, DataColumn colIdColumn )	{
			// Only added rows whose id is still zero or negative are picked, so rows that already
			// have an id keep it.
			DataRow[]				rgNewRowToAssignId = tableAssign.Select( colIdColumn.ColumnName + "<=0", "", DataViewRowState.Added );

			if ( rgNewRowToAssignId.Length > 0 )	{

				// ask for ids
				int				newId = getNextId( tableAssign, rgNewRowToAssignId.Length );

				// put them in the rows
				foreach ( DataRow row in rgNewRowToAssignId )	{
					row[ colIdColumn ] = newId;

					newId++;
				}
			}
		}
	}
}
