/*
 * Creates the BCL database on a server by running three embedded SQL scripts in a fixed order over
 * one connection: database, then user, then tables. GetSQL reads a script as Shift_JIS and trims
 * each line. It drops the lines CheckSql rejects and fills the rest with the database name, file
 * paths, sizes and credentials through string.Format. The two size properties are static values
 * read when CreateDB builds the scripts, so they must be set before CreateDB is called.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Text;

namespace lorrevia.com.BCL.DB
{
    /// <summary>
    /// データベース作成クラス
    /// </summary>
    public class BCLDBCreateClass
    {
        /// <summary>
        /// データベースサイズ（物理ファイル単位設定ファイル初期値）
        /// </summary>
        static int s_DBSizeMB = 1024;
        /// <summary>
        /// データベースサイズ（MB単位）
        /// </summary>
        public static int DBSizeMB
        {
            get { return s_DBSizeMB; }
            set { s_DBSizeMB = value; }
        }

        /// <summary>
        /// ログファイルサイズ（物理ファイル単位設定ファイル初期値）
        /// </summary>
        static int s_DBLogSizeMB = 512;
        /// <summary>
        /// ログファイルサイズ（MB単位）
        /// </summary>
        public static int DBLosSizeMB
        {
            get { return s_DBLogSizeMB; }
            set { s_DBLogSizeMB = value; }
        }

        /// <summary>
        /// データベースの新規作成を行う
        /// </summary>
        /// <param name="inFolderPath">データベースファイルを作成する場所</param>
        public static void CreateDB(string inFolderPath)
        {
            // The data and log files both go in the given folder and are named after the
            // configured database. For example, DBName "Sales" in C:\Data gives C:\Data\Sales.mdf
            // and C:\Data\Sales_log.ldf.
            string l_DefaultDBPath = System.IO.Path.Combine(inFolderPath, INIBCLDB.DBName + ".mdf");

            string l_DefaultLogPath = System.IO.Path.Combine(inFolderPath, INIBCLDB.DBName + "_log.ldf");

            //（１）データベース本体を作成する ---------------------------------------------------------------
            StringBuilder l_CreateDBSQL = GetSQL("lorrevia.com.BCL.DB.CreateDB.sql",
                INIBCLDB.DBName,
                l_DefaultDBPath,
                DBSizeMB.ToString(),
                l_DefaultLogPath,
                DBLosSizeMB.ToString(),
                INIBCLDB.DBUser,
                INIBCLDB.DBPassword
                );

            StringBuilder l_CreateUserSQL = GetSQL("lorrevia.com.BCL.DB.CreateUser.sql",
                INIBCLDB.DBName,
                l_DefaultDBPath,
                DBSizeMB.ToString(),
                l_DefaultLogPath,
                DBLosSizeMB.ToString(),
                INIBCLDB.DBUser,
                INIBCLDB.DBPassword
                );

            StringBuilder l_CreateTBLSQL = GetSQL("lorrevia.com.BCL.DB.CreateTBL.sql",
                INIBCLDB.DBName,
                l_DefaultDBPath,
                DBSizeMB.ToString(),
                l_DefaultLogPath,
                DBLosSizeMB.ToString(),
                INIBCLDB.DBUser,
                INIBCLDB.DBPassword
                );

            // The connection string comes from INICommonDB's database-creation settings, with this
            // class's name as the application name and INIBCLDB's server and port.
            using (SqlConnection l_Connection = new SqlConnection(new INICommonDB().GetDBCreateConnectString(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, INIBCLDB.DBFQDN, INIBCLDB.DBPort)))
            {
                l_Connection.Open();

                SqlCommand l_Command;

                // The order matters because the database must exist before its user and tables are
                // created. No transaction wraps the three commands, so a failure in a later step
                // leaves the earlier steps in place.
                l_Command = new SqlCommand(l_CreateDBSQL.ToString(), l_Connection);
                l_Command.ExecuteNonQuery();

                l_Command = new SqlCommand(l_CreateUserSQL.ToString(), l_Connection);
                l_Command.ExecuteNonQuery();

                l_Command = new SqlCommand(l_CreateTBLSQL.ToString(), l_Connection);
                l_Command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// DB作成SQLを返す
        /// </summary>
        /// <param name="inResource">リソース名</param>
        /// <param name="inDBName">データベース名</param>
        /// <param name="inDBPath">物理ファイルパス</param>
        /// <param name="inDBSize">物理ファイルサイズ</param>
        /// <param name="inLogPath">物理ログパス</param>
        /// <param name="inLogSize">物理ログサイズ</param>
        static StringBuilder GetSQL(string inResource,
            string inDBName,
            string inDBPath,
            string inDBSize,
            string inLogPath,
            string inLogSize,
            string inUserName,
            string inPassword)
        {
            StringBuilder result = new StringBuilder();

            // Each kept line is used as its own string.Format template, so a script line with
            // literal braces must double them ({{ }}), or Format throws.
            using (TextReader l_TextReader = new TextReader(System.Reflection.Assembly.GetExecutingAssembly(), inResource, TextEncode.Shift_JIS))
            {
                while (l_TextReader.Read())
                {
                    // Trimming first means a line like "  GO  " or an indented "//" line is still
                    // recognised by CheckSql.
                    string l_Text = l_TextReader.Line.Trim();

                    if (CheckSql(l_Text) == false) continue;

                    // The lines are joined with newlines into one text, and each script is sent as
                    // a single command.
                    result.Append(
                        string.Format(l_Text,
                            inDBName,
                            inDBPath,
                            inDBSize,
                            inLogPath,
                            inLogSize,
                            inUserName,
                            inPassword)
                        + Environment.NewLine);
                }
            }
            return result;
        }

        static bool CheckSql(string inSQL)
        {
            // GO is a batch separator understood by client tools, not by the server, so it is
            // dropped. The checks are exact and case-sensitive: a trimmed "go" or "GO;" is kept.
            if (inSQL.Length == 0) return false;
            if (inSQL == "GO") return false;
            if (inSQL.StartsWith("//")) return false;
            return true;
        }
    }
}
