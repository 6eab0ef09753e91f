// Stand-in for the OLE DB provider, a Windows component that Mono does not implement.
// It holds only what DataAccess calls and hands the work to SQLite through Mono.Data.Sqlite.
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection
	{
		// Mono.Data.Sqlite opens the Data Source, expands |DataDirectory| and ignores keys such as Provider
		public OleDbConnection(String sConnectionString)
		{
			m_SqliteConnection = new SqliteConnection( sConnectionString );
		}

		public void Open()
		{
			m_SqliteConnection.Open();
		}

		public ConnectionState State
		{
			get { return m_SqliteConnection.State; }
		}

		internal SqliteConnection m_SqliteConnection;
	}

	public class OleDbCommand
	{
		public OleDbConnection Connection { get; set; }

		public String CommandText { get; set; }

		public int ExecuteNonQuery()
		{
			using ( SqliteCommand command = new SqliteCommand( CommandText, Connection.m_SqliteConnection ) )
			{
				try
				{
					return command.ExecuteNonQuery();
				}
				catch( SqliteException excep )
				{
					throw ( new OleDbException( excep.Message ) );
				}
			}
		}
	}

	public class OleDbDataAdapter
	{
		public OleDbDataAdapter(String sSelectCommandText, OleDbConnection connection)
		{
			m_SqliteDataAdapter = new SqliteDataAdapter( sSelectCommandText, connection.m_SqliteConnection );
		}

		public int Fill(DataSet dataSet, String sSrcTable)
		{
			try
			{
				return m_SqliteDataAdapter.Fill( dataSet, sSrcTable );
			}
			catch( SqliteException excep )
			{
				throw ( new OleDbException( excep.Message ) );
			}
		}

		SqliteDataAdapter m_SqliteDataAdapter;
	}

	public class OleDbException : Exception
	{
		public OleDbException(String sMessage) : base( sMessage )
		{
		}
	}

	/// <summary>
	/// This stub has no members, while the OleDbTransaction of System.Data.OleDb offers Commit and
	/// Rollback.
	/// </summary>
	public class OleDbTransaction
	{
	}
}
