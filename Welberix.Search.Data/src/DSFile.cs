// Typed data set of the OCR cache (tables File and FileCacheData) and its table adapters.
using System;
using System.Data;
using System.Data.SqlServerCe;


namespace Welberix.Search.Data {
	/// <summary>
	/// Holds the two cache tables as nested typed classes; the data set itself adds no tables, so
	/// each adapter fills a fresh table of its own.
	/// </summary>
	public class DSFile : DataSet	{
		/// <summary>
		/// Rows of the File table, one per cached file keyed by FileId, with the text read from it
		/// and FileCacheDt, the date that DoesCacheEntryExist compares with the file's modification
		/// date.
		/// </summary>
		public class FileDataTable : DataTable	{
			public FileDataTable() : base( "File" )	{
				Columns.Add( "FileId", typeof( int ) );
				Columns.Add( "FileNameDs", typeof( string ) );
				Columns.Add( "FilePathDs", typeof( string ) );
				Columns.Add( "FileCacheText", typeof( string ) );
				Columns.Add( "FileCacheDt", typeof( DateTime ) );
			}

			/// <summary>
			/// The cast holds because NewRowFromBuilder below makes every row of this table a
			/// FileRow.
			/// </summary>
			public FileRow	this[ int index ]	{ get { return (FileRow) Rows[ index ]; } }
			public FileRow	NewFileRow()	{ return (FileRow) NewRow(); }
			public void	AddFileRow( FileRow row )	{ Rows.Add( row ); }
			protected override Type	GetRowType()	{ return typeof( FileRow ); }
			protected override DataRow	NewRowFromBuilder( DataRowBuilder builder )	{ return new FileRow( builder ); }
			protected override DataTable	CreateInstance()	{ return new FileDataTable(); }
		}

		public class FileRow : DataRow	{
			internal FileRow( DataRowBuilder builder ) : base( builder )	{ }

			/// <summary>
			/// Each getter casts the stored object, so reading a column that holds DBNull throws
			/// InvalidCastException.
			/// </summary>
			public int	FileId	{ get { return (int) this[ "FileId" ]; } set { this[ "FileId" ] = value; } }
			public string	FileNameDs	{ get { return (string) this[ "FileNameDs" ]; } set { this[ "FileNameDs" ] = value; } }
			public string	FilePathDs	{ get { return (string) this[ "FilePathDs" ]; } set { this[ "FilePathDs" ] = value; } }
			public string	FileCacheText	{ get { return (string) this[ "FileCacheText" ]; } set { this[ "FileCacheText" ] = value; } }
			public DateTime	FileCacheDt	{ get { return (DateTime) this[ "FileCacheDt" ]; } set { this[ "FileCacheDt" ] = value; } }
		}

		/// <summary>
		/// Rows of FileCacheData: one blob for each FileCacheDataTypeCd of a FileId, so the pair of
		/// FileId and type identifies a row, as the update and delete commands below assume.
		/// </summary>
		public class FileCacheDataDataTable : DataTable	{
			public FileCacheDataDataTable() : base( "FileCacheData" )	{
				Columns.Add( "FileId", typeof( int ) );
				Columns.Add( "FileCacheDataTypeCd", typeof( int ) );
				Columns.Add( "FileCacheDataBlob", typeof( byte[] ) );
			}

			public FileCacheDataRow	this[ int index ]	{ get { return (FileCacheDataRow) Rows[ index ]; } }
			public FileCacheDataRow	NewFileCacheDataRow()	{ return (FileCacheDataRow) NewRow(); }
			public void	AddFileCacheDataRow( FileCacheDataRow row )	{ Rows.Add( row ); }
			protected override Type	GetRowType()	{ return typeof( FileCacheDataRow ); }
			protected override DataRow	NewRowFromBuilder( DataRowBuilder builder )	{ return new FileCacheDataRow( builder ); }
			protected override DataTable	CreateInstance()	{ return new FileCacheDataDataTable(); }
		}

		public class FileCacheDataRow : DataRow	{
			internal FileCacheDataRow( DataRowBuilder builder ) : base( builder )	{ }

			public int	FileId	{ get { return (int) this[ "FileId" ]; } set { this[ "FileId" ] = value; } }
			public int	FileCacheDataTypeCd	{ get { return (int) this[ "FileCacheDataTypeCd" ]; } set { this[ "FileCacheDataTypeCd" ] = value; } }
			public byte[]	FileCacheDataBlob	{ get { return (byte[]) this[ "FileCacheDataBlob" ]; } set { this[ "FileCacheDataBlob" ] = value; } }
		}
	}
}

namespace Welberix.Search.Data.DSFileTableAdapters {
	public class FileTableAdapter	{
		/// <summary>
		/// Matches on file name and folder together; the command's connection stays null here
		/// because Query.fill sets it.
		/// </summary>
		public DSFile.FileDataTable	GetByName( string strFile, string strPath )	{
			SqlCeCommand	cmd = new SqlCeCommand( "SELECT FileId, FileNameDs, FilePathDs, FileCacheText, FileCacheDt FROM [File] WHERE FileNameDs = @file AND FilePathDs = @path", null );
			cmd.Parameters.AddWithValue( "@file", strFile );
			cmd.Parameters.AddWithValue( "@path", strPath );

			return Query.fill( new DSFile.FileDataTable(), cmd );
		}

		/// <summary>
		/// Counts the rows cached at or after dtLastModified: a file changed after it was cached is not counted.
		/// </summary>
		public int	DoesCacheEntryExist( string strFile, string strPath, DateTime dtLastModified )	{
			// Opens its own connection for one scalar query and closes it when the using block
			// ends.
			using ( SqlCeConnection conn = new SqlCeConnection( Properties.DB.getConnString() ) )	{
				// The >= keeps an entry cached exactly at the modification time: with FileCacheDt
				// 10:00, dtLastModified 10:00 gives a count of 1, and dtLastModified 10:01 gives
				// 0.
				SqlCeCommand	cmd = new SqlCeCommand( "SELECT COUNT(*) FROM [File] WHERE FileNameDs = @file AND FilePathDs = @path AND FileCacheDt >= @lastModified", conn );
				cmd.Parameters.AddWithValue( "@file", strFile );
				cmd.Parameters.AddWithValue( "@path", strPath );
				cmd.Parameters.AddWithValue( "@lastModified", dtLastModified );

				conn.Open();

				// COUNT(*) comes back from SQLite as Int64
				return Convert.ToInt32( cmd.ExecuteScalar() );
			}
		}

		/// <summary>
		/// Returns an adapter with insert, update and delete commands but no select command, so it
		/// only writes changes from a FileDataTable back to the database.
		/// </summary>
		public SqlCeDataAdapter	getAdapter()	{
			SqlCeDataAdapter	ad = new SqlCeDataAdapter();

			// The insert takes FileId as a parameter, so the caller supplies each id rather than
			// the database.
			ad.InsertCommand = Query.command( "INSERT INTO [File] ( FileId, FileNameDs, FilePathDs, FileCacheText, FileCacheDt ) VALUES ( @FileId, @FileNameDs, @FilePathDs, @FileCacheText, @FileCacheDt )", "FileId", "FileNameDs", "FilePathDs", "FileCacheText", "FileCacheDt" );
			// The update rewrites every column except FileId, which only selects the row.
			ad.UpdateCommand = Query.command( "UPDATE [File] SET FileNameDs = @FileNameDs, FilePathDs = @FilePathDs, FileCacheText = @FileCacheText, FileCacheDt = @FileCacheDt WHERE FileId = @FileId", "FileNameDs", "FilePathDs", "FileCacheText", "FileCacheDt", "FileId" );
			ad.DeleteCommand = Query.command( "DELETE FROM [File] WHERE FileId = @FileId", "FileId" );

			return ad;
		}
	}

	public class FileCacheDataTableAdapter	{
		/// <summary>
		/// Returns the blob of one data type for a known FileId; the table comes back empty when
		/// none is cached.
		/// </summary>
		public DSFile.FileCacheDataDataTable	GetData( int nFileId, int nDataType )	{
			SqlCeCommand	cmd = new SqlCeCommand( "SELECT FileId, FileCacheDataTypeCd, FileCacheDataBlob FROM FileCacheData WHERE FileId = @fileId AND FileCacheDataTypeCd = @dataType", null );
			cmd.Parameters.AddWithValue( "@fileId", nFileId );
			cmd.Parameters.AddWithValue( "@dataType", nDataType );

			return Query.fill( new DSFile.FileCacheDataDataTable(), cmd );
		}

		/// <summary>
		/// Reaches the blob through the File row with that name and folder, for callers without a
		/// FileId; unlike DoesCacheEntryExist, it does not check the cache date.
		/// </summary>
		public DSFile.FileCacheDataDataTable	GetDataByName( int nDataType, string strFile, string strPath )	{
			SqlCeCommand	cmd = new SqlCeCommand( "SELECT d.FileId, d.FileCacheDataTypeCd, d.FileCacheDataBlob FROM FileCacheData d INNER JOIN [File] f ON f.FileId = d.FileId WHERE d.FileCacheDataTypeCd = @dataType AND f.FileNameDs = @file AND f.FilePathDs = @path", null );
			cmd.Parameters.AddWithValue( "@dataType", nDataType );
			cmd.Parameters.AddWithValue( "@file", strFile );
			cmd.Parameters.AddWithValue( "@path", strPath );

			return Query.fill( new DSFile.FileCacheDataDataTable(), cmd );
		}

		public SqlCeDataAdapter	getAdapter()	{
			SqlCeDataAdapter	ad = new SqlCeDataAdapter();

			ad.InsertCommand = Query.command( "INSERT INTO FileCacheData ( FileId, FileCacheDataTypeCd, FileCacheDataBlob ) VALUES ( @FileId, @FileCacheDataTypeCd, @FileCacheDataBlob )", "FileId", "FileCacheDataTypeCd", "FileCacheDataBlob" );
			// Only the blob changes; FileId and type identify the row and stay as they are.
			ad.UpdateCommand = Query.command( "UPDATE FileCacheData SET FileCacheDataBlob = @FileCacheDataBlob WHERE FileId = @FileId AND FileCacheDataTypeCd = @FileCacheDataTypeCd", "FileCacheDataBlob", "FileId", "FileCacheDataTypeCd" );
			ad.DeleteCommand = Query.command( "DELETE FROM FileCacheData WHERE FileId = @FileId AND FileCacheDataTypeCd = @FileCacheDataTypeCd", "FileId", "FileCacheDataTypeCd" );

			return ad;
		}
	}

	/// <summary>
	/// Shared helpers: command builds the adapters' write commands, and fill runs a select into a
	/// typed table over a fresh connection.
	/// </summary>
	internal static class Query	{
		/// <summary>
		/// A command for DataTrans.updateData, which sets its connection; each @column takes its value from that column of the row.
		/// </summary>
		public static SqlCeCommand	command( string strSql, params string[] rgColumn )	{
			SqlCeCommand	cmd = new SqlCeCommand( strSql, null );

			foreach ( string strColumn in rgColumn )	{
				cmd.Parameters.Add( "@" + strColumn, DbType.Object, 0, strColumn );
			}

			return cmd;
		}

		/// <summary>
		/// Points the command at a new connection and lets the adapter open and close it around
		/// Fill, then returns the same table it was given.
		/// </summary>
		public static T	fill<T>( T table, SqlCeCommand cmd ) where T : DataTable	{
			using ( SqlCeConnection conn = new SqlCeConnection( Properties.DB.getConnString() ) )	{
				SqlCeDataAdapter	ad = new SqlCeDataAdapter();

				// This replaces the null connection that every table adapter passes when it builds
				// a select command.
				cmd.Connection = conn;
				ad.SelectCommand = cmd;
				// Fill appends to any rows the table already has; since each caller here passes a
				// new table, the result holds only this query's rows.
				ad.Fill( table );
			}

			return table;
		}
	}
}
