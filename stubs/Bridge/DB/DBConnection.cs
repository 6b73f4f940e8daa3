// Replacement for the Bridge framework's DBConnectionBase and DBConnectionSQL
// (lorrevia.com.Bridge.DB), which can't be had here. SQL Server can't run here either: the
// connection goes to MariaDB through MySqlConnector.
using System;
using System.Data;
using MySqlConnector;

namespace lorrevia.com.Bridge.DB
{
    /// <summary>
    /// An open connection and its transaction. Disposing it closes the connection; a transaction
    /// still open is rolled back then.
    /// </summary>
    public class DBConnectionBase : IDisposable
    {
        private readonly MySqlConnection m_Connection;
        private MySqlTransaction m_Transaction;

        protected DBConnectionBase(string inConnectionString)
        {
            m_Connection = StandInServer.Open(inConnectionString);
        }

        /// <summary>Seconds a command may run when the caller names no timeout.</summary>
        public int CommandTimeout { get; set; } = 30;

        public bool InTransaction
        {
            get { return m_Transaction != null; }
        }

        /// <summary>Starts a transaction, read committed as on SQL Server.</summary>
        public void BeginTransaction()
        {
            m_Transaction = m_Connection.BeginTransaction(IsolationLevel.ReadCommitted);
        }

        public void CommitTransaction()
        {
            m_Transaction.Commit();
            m_Transaction.Dispose();
            m_Transaction = null;
        }

        public void RollbackTransaction()
        {
            m_Transaction.Rollback();
            m_Transaction.Dispose();
            m_Transaction = null;
        }

        public void Dispose()
        {
            if (m_Transaction != null) m_Transaction.Dispose();
            m_Transaction = null;
            m_Connection.Dispose();
        }

        /// <summary>A command on this connection, inside its transaction when one is open.</summary>
        internal MySqlCommand CreateCommand(string inSQL, int inCommandTimeout)
        {
            MySqlCommand l_Command = m_Connection.CreateCommand();
            l_Command.CommandText = inSQL;
            l_Command.Transaction = m_Transaction;
            l_Command.CommandTimeout = inCommandTimeout >= 0 ? inCommandTimeout : CommandTimeout;
            return l_Command;
        }
    }

    /// <summary>A connection to one database of the server.</summary>
    public class DBConnectionSQL : DBConnectionBase
    {
        public DBConnectionSQL(string inAPPName, string inFQDN, string inPort, string inDBName,
            int inConnectionTimeout, int inMaxPoolSize, string inUser, string inPassword)
            : base(new MySqlConnectionStringBuilder
            {
                Server = inFQDN,
                Port = uint.Parse(inPort),
                Database = inDBName,
                ConnectionTimeout = (uint)inConnectionTimeout,
                MaximumPoolSize = (uint)inMaxPoolSize,
                UserID = inUser,
                Password = inPassword,
                ApplicationName = inAPPName,
            }.ConnectionString)
        {
        }
    }

    /// <summary>
    /// Opens sessions on the stand-in server. A MariaDB session reads a backslash in a string
    /// literal as an escape, SQL Server does not; NO_BACKSLASH_ESCAPES makes the literals mean
    /// what they mean on SQL Server.
    /// </summary>
    internal static class StandInServer
    {
        internal static MySqlConnection Open(string inConnectionString)
        {
            MySqlConnection l_Connection = new MySqlConnection(inConnectionString);
            try
            {
                l_Connection.Open();
                using (MySqlCommand l_Command = l_Connection.CreateCommand())
                {
                    l_Command.CommandText = "SET SESSION sql_mode = CONCAT(@@SESSION.sql_mode, ',NO_BACKSLASH_ESCAPES')";
                    l_Command.ExecuteNonQuery();
                }
                return l_Connection;
            }
            catch
            {
                l_Connection.Dispose();
                throw;
            }
        }
    }
}
