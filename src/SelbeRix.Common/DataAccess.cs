/*
 * Holds one OleDb connection, opened in the constructor, and runs SQL text on it. ExecutiveSql
 * runs statements and returns the affected-row count. QuerySql fills query results into a new
 * DataSet. Provider errors come back as plain Exceptions whose message starts with the failing
 * SQL. The remaining methods turn values into SQL text fragments.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace SelbeRix.Common
{
	/// <summary>
	/// 数据访问类
	/// </summary>
	public class DataAccess
	{
		// 构造方法
		public DataAccess(String sConnectionString)
		{
			m_sConnectionString = sConnectionString;

			m_OleDbConnection = new OleDbConnection( sConnectionString );
			m_OleDbConnection.Open();
			if ( m_OleDbConnection.State != ConnectionState.Open )
				throw ( new Exception( "打开数据库失败" ) );

			m_OleDbTransaction = null;
		}

		public bool ConnectTest()
		{
			return m_OleDbConnection.State == ConnectionState.Open;
		}

		// 执行更新类的SQL
		public int ExecutiveSql( String sExecuteSql )
		{
			int nResult = 0;

			m_OleDbCommand = new OleDbCommand();
			m_OleDbCommand.Connection = m_OleDbConnection;
			m_OleDbCommand.CommandText = sExecuteSql;
			try
			{
				nResult = m_OleDbCommand.ExecuteNonQuery();
			}
			catch( OleDbException excep )
			{
				// The SQL text is put before the provider message so the failing statement shows
				// in the error.
				throw ( new Exception( sExecuteSql + "：" + excep.Message ) );
			}

			return nResult;
		}

		// 执行查询类的SQL语句
		public DataSet QuerySql( String sQuerSql )
		{
			m_OleDbDataAdapter = new OleDbDataAdapter( sQuerSql, m_OleDbConnection );
			DataSet objds = new DataSet();
			try
			{
				// Rows land in a table named Result, which callers read as Tables[0].
				m_OleDbDataAdapter.Fill( objds,"Result");
			}
			catch( OleDbException excep )
			{
				throw ( new Exception( sQuerSql + "：" + excep.Message ) );
			}

			return objds;
		}

		// 过滤 SQL 规则类型
		public String ToSqlLiteral( String sData )
		{
			return "\'" + EscapeQuotes( sData ) + "\'";
		}
		
		// 过滤 SQL 规则类型
		public String ToSqlNumber( int nData )
		{
			return nData.ToString();
		}

		// 过滤 SQL 规则类型
		public String QuoteSqlValue( int nData )
		{
			return nData.ToString();
		}
		
		// 过滤 SQL 规则类型
		public String QuoteSqlValue( float fData )
		{
			return fData.ToString();
		}
		// 过滤 SQL 规则类型
		public String QuoteSqlValue( String sData )
		{
			// Unlike ToSqlLiteral, this adds a trailing comma for building VALUES lists.
			return "\'" + EscapeQuotes( sData ) + "\',";
		}

		private static String EscapeQuotes( String sData )
		{
			// Doubling keeps a quote inside the literal: it's becomes it''s. Null passes through,
			// and the caller's concatenation turns it into an empty literal ''.
			return sData == null ? sData : sData.Replace( "\'", "\'\'" );
		}

		String				     m_sConnectionString;
		OleDbConnection		     m_OleDbConnection;
		OleDbCommand		     m_OleDbCommand;
		OleDbTransaction	     m_OleDbTransaction;
		OleDbDataAdapter	     m_OleDbDataAdapter;
		int					     m_nRecordCount;
		System.Data.DataSet objds;
	}
}
