/*
 * Keeps the BCL database settings (timeouts, pool size, server, port, database name, user and
 * password) in static fields read from BCLDB.ini. Each read passes the matching
 * INICommonDB_AccessInfo value for the BCL database as the argument of the Get call. The static
 * constructor loads the values on first use and writes the file if it does not exist yet. A
 * property setter marks its value as updated only when the value changes. Save writes just the
 * marked values, then clears all the marks. Reload re-opens the file and reloads every value, and
 * Refresh reloads only when the INIFile reports a change.
 */
using lorrevia.com.Bridge.Code;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using System.Dynamic;

namespace lorrevia.com.BCL.DB
{
    /// <summary>
    /// Every member is static, so one set of values is shared by the whole process; BCLDBConnect
    /// and BCLDBCreateClass read these values when they build connections and scripts.
    /// </summary>
    public class INIBCLDB
    {
        #region Generated section. Warning . Do not change this
        /// <summary>
        /// システムコード
        /// </summary>
        private const string c_SystemCD = "BCL";

        /// <summary>
        /// アプリケーション名
        /// </summary>
        private const string c_AppName = "BCLDBCommon";

        /// <summary>
        /// ファイル名
        /// </summary>
        private const string c_FileName = "BCLDB.ini";

        /// <summary>
        /// INIファイルクラス
        /// </summary>
        static INIFile s_INIFile;


        /// <summary>
        /// キー名称（タイムアウト秒）（接続）
        /// </summary>
        private const string c_ConnectionTimeoutSeconds = "ConnectionTimeoutSeconds";
        /// <summary>
        /// 変数（タイムアウト秒）（接続）
        /// </summary>
        private static int s_ConnectionTimeoutSeconds;
        /// <summary>
        /// 更新フラグ（タイムアウト秒）（接続）
        /// </summary>
        private static bool s_UpdatedConnectionTimeoutSeconds = false;

        /// <summary>
        /// キー名称（コマンド実行タイムアウト秒）
        /// </summary>
        private const string c_CommandTimeoutSeconds = "CommandTimeoutSeconds";
        /// <summary>
        /// 変数（コマンド実行タイムアウト秒）
        /// </summary>
        private static int s_CommandTimeoutSeconds;
        /// <summary>
        /// 更新フラグ（コマンド実行タイムアウト秒）
        /// </summary>
        private static bool s_UpdatedCommandTimeoutSeconds = false;

        /// <summary>
        /// キー名称（DB作成SQLタイムアウト秒）
        /// </summary>
        private const string c_DBCreateCommandTimeoutSeconds = "DBCreateCommandTimeoutSeconds";
        /// <summary>
        /// 変数（DB作成SQLタイムアウト秒）
        /// </summary>
        private static int s_DBCreateCommandTimeoutSeconds;
        /// <summary>
        /// 更新フラグ（DB作成SQLタイムアウト秒）
        /// </summary>
        private static bool s_UpdatedDBCreateCommandTimeoutSeconds = false;

        /// <summary>
        /// キー名称（プール最大数）
        /// </summary>
        private const string c_MaxPoolSize = "MaxPoolSize";
        /// <summary>
        /// 変数（プール最大数）
        /// </summary>
        private static int s_MaxPoolSize;
        /// <summary>
        /// 更新フラグ（プール最大数）
        /// </summary>
        private static bool s_UpdatedMaxPoolSize = false;

        /// <summary>
        /// キー名称（サーバーFQDN）
        /// </summary>
        private const string c_DBFQDN = "DBFQDN";
        /// <summary>
        /// 変数（サーバーFQDN）
        /// </summary>
        private static string s_DBFQDN;
        /// <summary>
        /// 更新フラグ（サーバーFQDN）
        /// </summary>
        private static bool s_UpdatedDBFQDN = false;

        /// <summary>
        /// キー名称（ポート）
        /// </summary>
        private const string c_DBPort = "DBPort";
        /// <summary>
        /// 変数（ポート）
        /// </summary>
        private static int s_DBPort;
        /// <summary>
        /// 更新フラグ（ポート）
        /// </summary>
        private static bool s_UpdatedDBPort = false;

        /// <summary>
        /// キー名称（データベース名）
        /// </summary>
        private const string c_DBName = "DBName";
        /// <summary>
        /// 変数（データベース名）
        /// </summary>
        private static string s_DBName;
        /// <summary>
        /// 更新フラグ（データベース名）
        /// </summary>
        private static bool s_UpdatedDBName = false;

        /// <summary>
        /// キー名称（ユーザ名）
        /// </summary>
        private const string c_DBUser = "DBUser";
        /// <summary>
        /// 変数（ユーザ名）
        /// </summary>
        private static string s_DBUser;
        /// <summary>
        /// 更新フラグ（ユーザ名）
        /// </summary>
        private static bool s_UpdatedDBUser = false;

        /// <summary>
        /// キー名称（パスワード）
        /// </summary>
        private const string c_DBPassword = "DBPassword";
        /// <summary>
        /// 変数（パスワード）
        /// </summary>
        private static string s_DBPassword;
        /// <summary>
        /// 更新フラグ（パスワード）
        /// </summary>
        private static bool s_UpdatedDBPassword = false;

        #endregion

        /// <summary>
        /// 静的初期化
        /// </summary>
        static INIBCLDB()
        {
            // Reload must run first because it creates s_INIFile, which the existence check reads.
            Reload();
            if (s_INIFile.INIAttribute.Exists == false)
            {
                // No update flag is set at this point, so none of Save's Set calls run and only
                // s_INIFile.Save is performed.
                Save();
            }
        }

        /// <summary>
        /// 環境情報取得
        /// </summary>
        static public BRGEnvironments BRGEnvironments
        {
            get
            {
                // A new BRGEnvironments built from the system code is returned on every get.
                return new BRGEnvironments(c_SystemCD);
            }
        }

        /// <summary>
        /// 再読み込み
        /// </summary>
        public static void Reload()
        {
            // A fresh INIFile replaces the previous one, so Refresh and Save afterwards act on
            // this instance.
            s_INIFile = new INIFile(BRGEnvironments.INIFileFolderPath, c_FileName, false, false);
            // Values assigned but not yet saved are overwritten here by the loaded ones.
            doLoad();
        }

        /// <summary>
        /// 更新時再読込
        /// </summary>
        public static void Refresh()
        {
            // When s_INIFile.Refresh() returns false the cached values are kept; otherwise all of
            // them are reloaded from the same INIFile instance.
            if (s_INIFile.Refresh() == false) return;
            doLoad();
        }

        /// <summary>
        /// Reads all nine keys from the current s_INIFile. The update flags are left as they are,
        /// so a flag set before Reload or Refresh stays set, and the next Save writes the freshly
        /// loaded value for that key.
        /// </summary>
        private static void doLoad()
        {
            // The access info object is disposed once all nine values have been read.
            using (INICommonDB_AccessInfo l_INICommonDB_AccessInfo = new INICommonDB_AccessInfo(INICommonDB_AccessInfo.DatabaseIDCode.BCL))
            {
                s_ConnectionTimeoutSeconds = s_INIFile[c_ConnectionTimeoutSeconds].GetIntSingleValue(l_INICommonDB_AccessInfo.ConnectionTimeoutSeconds);
                s_CommandTimeoutSeconds = s_INIFile[c_CommandTimeoutSeconds].GetIntSingleValue(l_INICommonDB_AccessInfo.CommandTimeoutSeconds);
                s_DBCreateCommandTimeoutSeconds = s_INIFile[c_DBCreateCommandTimeoutSeconds].GetIntSingleValue(l_INICommonDB_AccessInfo.CreateDBTimeoutSeconds);
                s_MaxPoolSize = s_INIFile[c_MaxPoolSize].GetIntSingleValue(l_INICommonDB_AccessInfo.MaxPoolSize);
                // The server, database name, user and password are read as strings; the timeouts,
                // pool size and port are read as integers.
                s_DBFQDN = s_INIFile[c_DBFQDN].GetStringSingleValue(l_INICommonDB_AccessInfo.FQDN);
                s_DBPort = s_INIFile[c_DBPort].GetIntSingleValue(l_INICommonDB_AccessInfo.Port);
                s_DBName = s_INIFile[c_DBName].GetStringSingleValue(l_INICommonDB_AccessInfo.DBName);
                s_DBUser = s_INIFile[c_DBUser].GetStringSingleValue(l_INICommonDB_AccessInfo.DBUser);
                s_DBPassword = s_INIFile[c_DBPassword].GetStringSingleValue(l_INICommonDB_AccessInfo.DBPassword);

            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        public static void Save()
        {
            // Only keys whose setter saw a change are written; the other keys keep whatever the
            // file already holds.
            if (s_UpdatedConnectionTimeoutSeconds) s_INIFile[c_ConnectionTimeoutSeconds].SetIntSingleValue(s_ConnectionTimeoutSeconds);
            if (s_UpdatedCommandTimeoutSeconds) s_INIFile[c_CommandTimeoutSeconds].SetIntSingleValue(s_CommandTimeoutSeconds);
            if (s_UpdatedDBCreateCommandTimeoutSeconds) s_INIFile[c_DBCreateCommandTimeoutSeconds].SetIntSingleValue(s_DBCreateCommandTimeoutSeconds);
            if (s_UpdatedMaxPoolSize) s_INIFile[c_MaxPoolSize].SetIntSingleValue(s_MaxPoolSize);
            if (s_UpdatedDBFQDN) s_INIFile[c_DBFQDN].SetStringSingleValue(s_DBFQDN);
            if (s_UpdatedDBPort) s_INIFile[c_DBPort].SetIntSingleValue(s_DBPort);
            if (s_UpdatedDBName) s_INIFile[c_DBName].SetStringSingleValue(s_DBName);
            if (s_UpdatedDBUser) s_INIFile[c_DBUser].SetStringSingleValue(s_DBUser);
            if (s_UpdatedDBPassword) s_INIFile[c_DBPassword].SetStringSingleValue(s_DBPassword);
            // The file is written once, after all changed keys have been set on it.
            s_INIFile.Save(BRGEnvironments.BridgeSystemCD);
            // The flags are cleared only after INIFile.Save returns. If Save throws, they stay
            // set, so the same keys are written again on the next Save.
            s_UpdatedConnectionTimeoutSeconds = false;
            s_UpdatedCommandTimeoutSeconds = false;
            s_UpdatedDBCreateCommandTimeoutSeconds = false;
            s_UpdatedMaxPoolSize = false;
            s_UpdatedDBFQDN = false;
            s_UpdatedDBPort = false;
            s_UpdatedDBName = false;
            s_UpdatedDBUser = false;
            s_UpdatedDBPassword = false;
        }

        /// <summary>
        /// タイムアウト秒（接続）プロパティ
        /// </summary>
        public static int ConnectionTimeoutSeconds
        {

            // Returns the cached value; edits to the file show up only after Reload or Refresh.
            get { return s_ConnectionTimeoutSeconds; }
            set
            {
                // Assigning the same value leaves the flag unset, so Save does not write it. For
                // example, setting 30 when the value is already 30 writes nothing.
                if (s_ConnectionTimeoutSeconds != value)
                {
                    s_ConnectionTimeoutSeconds = value;
                    s_UpdatedConnectionTimeoutSeconds = true;
                }
            }
        }

        /// <summary>
        /// コマンド実行タイムアウト秒プロパティ
        /// </summary>
        public static int CommandTimeoutSeconds
        {

            // Both BCLDBConnect constructors copy this value into CommandTimeout.
            get { return s_CommandTimeoutSeconds; }
            set
            {
                if (s_CommandTimeoutSeconds != value)
                {
                    s_CommandTimeoutSeconds = value;
                    s_UpdatedCommandTimeoutSeconds = true;
                }
            }
        }

        /// <summary>
        /// DB作成SQLタイムアウト秒プロパティ
        /// </summary>
        public static int DBCreateCommandTimeoutSeconds
        {

            get { return s_DBCreateCommandTimeoutSeconds; }
            set
            {
                if (s_DBCreateCommandTimeoutSeconds != value)
                {
                    s_DBCreateCommandTimeoutSeconds = value;
                    s_UpdatedDBCreateCommandTimeoutSeconds = true;
                }
            }
        }

        /// <summary>
        /// プール最大数プロパティ
        /// </summary>
        public static int MaxPoolSize
        {

            // Passed to the connection base class by both BCLDBConnect constructors.
            get { return s_MaxPoolSize; }
            set
            {
                if (s_MaxPoolSize != value)
                {
                    s_MaxPoolSize = value;
                    s_UpdatedMaxPoolSize = true;
                }
            }
        }

        /// <summary>
        /// サーバーFQDNプロパティ
        /// </summary>
        public static string DBFQDN
        {

            get { return s_DBFQDN; }
            set
            {
                // String != compares by content, so an equal string is not a change; null versus
                // empty does count as a change.
                if (s_DBFQDN != value)
                {
                    s_DBFQDN = value;
                    s_UpdatedDBFQDN = true;
                }
            }
        }

        /// <summary>
        /// ポートプロパティ
        /// </summary>
        public static int DBPort
        {

            // BCLDBConnect's first constructor turns this into a string for its base class, while
            // CreateDB passes it as an int.
            get { return s_DBPort; }
            set
            {
                if (s_DBPort != value)
                {
                    s_DBPort = value;
                    s_UpdatedDBPort = true;
                }
            }
        }

        /// <summary>
        /// データベース名プロパティ
        /// </summary>
        public static string DBName
        {

            // Also forms the .mdf and _log.ldf file names and is placeholder {0} in the creation
            // scripts.
            get { return s_DBName; }
            set
            {
                if (s_DBName != value)
                {
                    s_DBName = value;
                    s_UpdatedDBName = true;
                }
            }
        }

        /// <summary>
        /// ユーザ名プロパティ
        /// </summary>
        public static string DBUser
        {

            // Passed to both connection constructors and used as placeholder {5} in the creation
            // scripts.
            get { return s_DBUser; }
            set
            {
                if (s_DBUser != value)
                {
                    s_DBUser = value;
                    s_UpdatedDBUser = true;
                }
            }
        }

        /// <summary>
        /// パスワードプロパティ
        /// </summary>
        public static string DBPassword
        {

            // Passed to both connection constructors and used as placeholder {6} in the creation
            // scripts.
            get { return s_DBPassword; }
            set
            {
                if (s_DBPassword != value)
                {
                    s_DBPassword = value;
                    s_UpdatedDBPassword = true;
                }
            }
        }

    }
}
