// Replacement for the Bridge framework's common database settings (lorrevia.com.Bridge.DB:
// INICommonDB, INICommonDB_AccessInfo), which can't be had here. They read INI/BRGCommonDB.ini,
// which points at the MariaDB on this machine.
using System;
using lorrevia.com.Bridge.Common;
using MySqlConnector;

namespace lorrevia.com.Bridge.DB
{
    /// <summary>The common database settings: the administrator login that creates databases.</summary>
    public class INICommonDB
    {
        internal const string c_FileName = "BRGCommonDB.ini";

        internal static INIFile OpenFile()
        {
            BRGEnvironments l_Environments = new BRGEnvironments("BRG");
            return new INIFile(l_Environments.INIFileFolderPath, c_FileName, false, false);
        }

        /// <summary>A connection string to the server, with no database, as the administrator.</summary>
        public string GetDBCreateConnectString(string inAppName, string inFQDN, int inPort)
        {
            INIFile l_INIFile = OpenFile();
            return new MySqlConnectionStringBuilder
            {
                Server = inFQDN,
                Port = (uint)inPort,
                UserID = l_INIFile["AdminUser"].GetStringSingleValue(string.Empty),
                Password = l_INIFile["AdminPassword"].GetStringSingleValue(string.Empty),
                ApplicationName = inAppName,
            }.ConnectionString;
        }
    }

    /// <summary>How one system reaches its database, from the keys "{DatabaseIDCode}.{Name}".</summary>
    public class INICommonDB_AccessInfo : IDisposable
    {
        public enum DatabaseIDCode
        {
            BCL,
        }

        public INICommonDB_AccessInfo(DatabaseIDCode inDatabaseID)
        {
            INIFile l_INIFile = INICommonDB.OpenFile();
            string l_Prefix = inDatabaseID.ToString() + ".";
            ConnectionTimeoutSeconds = l_INIFile[l_Prefix + "ConnectionTimeoutSeconds"].GetIntSingleValue(0);
            CommandTimeoutSeconds = l_INIFile[l_Prefix + "CommandTimeoutSeconds"].GetIntSingleValue(0);
            CreateDBTimeoutSeconds = l_INIFile[l_Prefix + "CreateDBTimeoutSeconds"].GetIntSingleValue(0);
            MaxPoolSize = l_INIFile[l_Prefix + "MaxPoolSize"].GetIntSingleValue(0);
            FQDN = l_INIFile[l_Prefix + "FQDN"].GetStringSingleValue(string.Empty);
            Port = l_INIFile[l_Prefix + "Port"].GetIntSingleValue(0);
            DBName = l_INIFile[l_Prefix + "DBName"].GetStringSingleValue(string.Empty);
            DBUser = l_INIFile[l_Prefix + "DBUser"].GetStringSingleValue(string.Empty);
            DBPassword = l_INIFile[l_Prefix + "DBPassword"].GetStringSingleValue(string.Empty);
        }

        public int ConnectionTimeoutSeconds { get; }
        public int CommandTimeoutSeconds { get; }
        public int CreateDBTimeoutSeconds { get; }
        public int MaxPoolSize { get; }
        public string FQDN { get; }
        public int Port { get; }
        public string DBName { get; }
        public string DBUser { get; }
        public string DBPassword { get; }

        /// <summary>The values are copied out when it is made; nothing stays open.</summary>
        public void Dispose()
        {
        }
    }
}
