using System;
using System.IO;
using MySqlConnector;
using Xunit;

// The tests share one database and the settings file, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace lorrevia.com.BCL.DB.Tests
{
    /// <summary>Connections to the test database, which is made with BCLDBCreateClass when missing.</summary>
    internal static class TestDB
    {
        internal const string c_AppName = "BCLTests";
        private static bool s_Ready;

        internal static BCLDBConnect Open()
        {
            if (!s_Ready)
            {
                try
                {
                    using (new BCLDBConnect(c_AppName)) { }
                }
                catch (Exception)
                {
                    BCLDBCreateClass.CreateDB(Path.Combine(AppContext.BaseDirectory, "Data"));
                }
                s_Ready = true;
            }
            return new BCLDBConnect(c_AppName);
        }

        /// <summary>
        /// Runs SQL that the record classes have no statement for, with its values as parameters
        /// (@p0, @p1, …), on a connection of its own to the database INIBCLDB names.
        /// </summary>
        internal static int Execute(string inSQL, params object[] inValues)
        {
            return (int)Run(inSQL, inValues, l_Command => l_Command.ExecuteNonQuery());
        }

        /// <summary>The first column of the first row that a select gives.</summary>
        internal static object Scalar(string inSQL, params object[] inValues)
        {
            return Run(inSQL, inValues, l_Command => l_Command.ExecuteScalar());
        }

        private static object Run(string inSQL, object[] inValues, Func<MySqlCommand, object> inRun)
        {
            using (MySqlConnection l_Connection = new MySqlConnection(new MySqlConnectionStringBuilder
            {
                Server = INIBCLDB.DBFQDN,
                Port = (uint)INIBCLDB.DBPort,
                Database = INIBCLDB.DBName,
                UserID = INIBCLDB.DBUser,
                Password = INIBCLDB.DBPassword,
            }.ConnectionString))
            using (MySqlCommand l_Command = l_Connection.CreateCommand())
            {
                l_Connection.Open();
                l_Command.CommandText = inSQL;
                for (int i = 0; i < inValues.Length; i++) l_Command.Parameters.AddWithValue("@p" + i, inValues[i]);
                return inRun(l_Command);
            }
        }

        /// <summary>A string no other test uses.</summary>
        internal static string Unique(string inPrefix)
        {
            return inPrefix + Guid.NewGuid().ToString("N").Substring(0, 12);
        }
    }
}
