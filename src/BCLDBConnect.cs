/*
 * Builds SQL Server connections to the BCL database from the settings held in INIBCLDB. Both
 * constructors pass the database name, connection timeout, pool size and credentials to the
 * DBConnectionSQL base. The second constructor takes the server and port from the caller instead
 * of from the settings.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.BCL.DB
{
    public class BCLDBConnect : DBConnectionSQL
    {
        /// <summary>
        /// コンストラクタ（INIファイルから接続情報を読み込む）
        /// </summary>
        /// <param name="inAPPName">アプリ名称</param>
        public BCLDBConnect(string inAPPName)
            : base(inAPPName,
                INIBCLDB.DBFQDN,
                INIBCLDB.DBPort.ToString(),
                INIBCLDB.DBName,
                INIBCLDB.ConnectionTimeoutSeconds,
                INIBCLDB.MaxPoolSize,
                INIBCLDB.DBUser,
                INIBCLDB.DBPassword)
        {
            // The base constructor takes no command timeout, so it is set afterwards from the
            // settings.
            CommandTimeout = INIBCLDB.CommandTimeoutSeconds;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="inAPPName">アプリ名称</param>
        /// <param name="inDBFQDN">FQDN</param>
        /// <param name="inDBPort">ポート番号</param>
        public BCLDBConnect(string inAPPName, string inDBFQDN, int inDBPort)
            : base(inAPPName,
                inDBFQDN,
                inDBPort.ToString(),
                INIBCLDB.DBName,
                INIBCLDB.ConnectionTimeoutSeconds,
                INIBCLDB.MaxPoolSize,
                INIBCLDB.DBUser,
                INIBCLDB.DBPassword)
        {
            // This is the same setting as in the first constructor, so both kinds of connection
            // run commands with the same timeout.
            CommandTimeout = INIBCLDB.CommandTimeoutSeconds;
        }
    }
}
