// Stand-in for SQL Server Compact (System.Data.SqlServerCe): the few members the OCR cache
// calls, each handing on to SQLite through Mono.Data.Sqlite, whose classes are sealed and so wrapped.
using System.Data.Common;
using Mono.Data.Sqlite;


namespace System.Data.SqlServerCe {
	public class SqlCeConnection : DbConnection	{
		internal readonly SqliteConnection	Inner;

		public SqlCeConnection( string strConnection )	{
			string	strDir = (string) AppDomain.CurrentDomain.GetData( "DataDirectory" ) ?? AppDomain.CurrentDomain.BaseDirectory;

			// Unlike SQL Server Compact, this stub turns every backslash in the connection string
			// into a slash before SQLite sees it.
			Inner = new SqliteConnection( strConnection.Replace( "|DataDirectory|", strDir ).Replace( '\\', '/' ) );
		}

		public new SqlCeTransaction	BeginTransaction()	{ return (SqlCeTransaction) BeginDbTransaction( IsolationLevel.Unspecified ); }

		protected override DbTransaction	BeginDbTransaction( IsolationLevel level )	{ return new SqlCeTransaction( this, Inner.BeginTransaction( level ) ); }
		protected override DbCommand	CreateDbCommand()	{ return new SqlCeCommand( null, this ); }
		protected override void	Dispose( bool disposing )	{ if ( disposing ) Inner.Dispose(); base.Dispose( disposing ); }
		public override void	Open()	{ Inner.Open(); }
		public override void	Close()	{ Inner.Close(); }
		public override void	ChangeDatabase( string strName )	{ Inner.ChangeDatabase( strName ); }
		public override string	ConnectionString	{ get { return Inner.ConnectionString; } set { Inner.ConnectionString = value; } }
		public override string	Database	{ get { return Inner.Database; } }
		public override string	DataSource	{ get { return Inner.DataSource; } }
		public override string	ServerVersion	{ get { return Inner.ServerVersion; } }
		public override ConnectionState	State	{ get { return Inner.State; } }
	}

	public class SqlCeTransaction : DbTransaction	{
		internal readonly SqliteTransaction	Inner;
		private readonly SqlCeConnection	m_conn;

		internal SqlCeTransaction( SqlCeConnection conn, SqliteTransaction trans )	{
			m_conn = conn;
			Inner = trans;
		}

		public override void	Commit()	{ Inner.Commit(); }
		public override void	Rollback()	{ Inner.Rollback(); }
		protected override void	Dispose( bool disposing )	{ if ( disposing ) Inner.Dispose(); base.Dispose( disposing ); }
		public override IsolationLevel	IsolationLevel	{ get { return Inner.IsolationLevel; } }
		protected override DbConnection	DbConnection	{ get { return m_conn; } }
	}

	public class SqlCeCommand : DbCommand	{
		private readonly SqliteCommand	m_cmd;
		private SqlCeConnection			m_conn;
		private SqlCeTransaction		m_trans;

		public SqlCeCommand( string strSql, SqlCeConnection conn )	{
			m_cmd = new SqliteCommand( strSql );
			DbConnection = conn;
		}

		public SqlCeCommand( string strSql, SqlCeConnection conn, SqlCeTransaction trans ) : this( strSql, conn )	{
			DbTransaction = trans;
		}

		/// <summary>
		/// Parameters gives SQLite's parameter collection, not the SqlCeParameterCollection that
		/// SQL Server Compact gives, so callers get SQLite's parameter methods.
		/// </summary>
		public new SqliteParameterCollection	Parameters	{ get { return m_cmd.Parameters; } }

		protected override DbConnection	DbConnection	{
			get { return m_conn; }
			set { m_conn = (SqlCeConnection) value; m_cmd.Connection = m_conn?.Inner; }
		}

		protected override DbTransaction	DbTransaction	{
			get { return m_trans; }
			set { m_trans = (SqlCeTransaction) value; m_cmd.Transaction = m_trans?.Inner; }
		}

		protected override DbParameterCollection	DbParameterCollection	{ get { return m_cmd.Parameters; } }
		protected override DbParameter	CreateDbParameter()	{ return m_cmd.CreateParameter(); }
		protected override DbDataReader	ExecuteDbDataReader( CommandBehavior behavior )	{ return m_cmd.ExecuteReader( behavior ); }
		protected override void	Dispose( bool disposing )	{ if ( disposing ) m_cmd.Dispose(); base.Dispose( disposing ); }
		public override int	ExecuteNonQuery()	{ return m_cmd.ExecuteNonQuery(); }
		public override object	ExecuteScalar()	{ return m_cmd.ExecuteScalar(); }
		public override void	Prepare()	{ m_cmd.Prepare(); }
		public override void	Cancel()	{ m_cmd.Cancel(); }
		public override string	CommandText	{ get { return m_cmd.CommandText; } set { m_cmd.CommandText = value; } }
		public override int	CommandTimeout	{ get { return m_cmd.CommandTimeout; } set { m_cmd.CommandTimeout = value; } }
		public override CommandType	CommandType	{ get { return m_cmd.CommandType; } set { m_cmd.CommandType = value; } }
		public override UpdateRowSource	UpdatedRowSource	{ get { return m_cmd.UpdatedRowSource; } set { m_cmd.UpdatedRowSource = value; } }
		public override bool	DesignTimeVisible	{ get { return false; } set { } }
	}

	/// <summary>
	/// Its Select/Insert/Update/Delete commands are SqlCeCommands, which the DbDataAdapter base runs.
	/// </summary>
	public class SqlCeDataAdapter : DbDataAdapter	{
	}
}
