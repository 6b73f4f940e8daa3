// Replacement for the SQL Server client (System.Data.SqlClient: SqlConnection, SqlCommand) that
// BCLDBCreateClass uses directly. SQL Server can't run here; it hands on to MySqlConnector and the
// MariaDB on this machine.
using lorrevia.com.Bridge.DB;
using MySqlConnector;

namespace System.Data.SqlClient
{
    /// <summary>A connection opened with a connection string from INICommonDB.</summary>
    public sealed class SqlConnection : IDisposable
    {
        private readonly string m_ConnectionString;

        public SqlConnection(string inConnectionString)
        {
            m_ConnectionString = inConnectionString;
        }

        internal MySqlConnection Connection { get; private set; }

        public void Open()
        {
            Connection = StandInServer.Open(m_ConnectionString);
        }

        public void Dispose()
        {
            if (Connection != null) Connection.Dispose();
            Connection = null;
        }
    }

    /// <summary>One batch of statements on a SqlConnection.</summary>
    public sealed class SqlCommand
    {
        private readonly string m_CommandText;
        private readonly SqlConnection m_Connection;

        public SqlCommand(string inCommandText, SqlConnection inConnection)
        {
            m_CommandText = inCommandText;
            m_Connection = inConnection;
        }

        public int ExecuteNonQuery()
        {
            using (MySqlCommand l_Command = m_Connection.Connection.CreateCommand())
            {
                l_Command.CommandText = m_CommandText;
                return l_Command.ExecuteNonQuery();
            }
        }
    }
}
