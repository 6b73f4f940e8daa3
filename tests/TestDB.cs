using System;
using System.IO;
using lorrevia.com.Bridge.DB;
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

        /// <summary>Runs SQL that the record classes have no statement for.</summary>
        internal static int Execute(string inSQL, DBConnectionBase inConnection)
        {
            return DBTableSQLBase.ExecuteNonQuery(inSQL, inConnection);
        }

        /// <summary>The text of one column of the first row a select gives.</summary>
        internal static string ReadText(string inSelect, string inColumn, DBConnectionBase inConnection)
        {
            string l_Text = null;
            DBTableSQLBase.GetTBL(inSelect, inConnection, l_Reader =>
            {
                l_Text = l_Reader.GetDBString(inColumn);
                return new DBTableBase();
            });
            return l_Text;
        }

        /// <summary>A string no other test uses.</summary>
        internal static string Unique(string inPrefix)
        {
            return inPrefix + Guid.NewGuid().ToString("N").Substring(0, 12);
        }
    }
}
