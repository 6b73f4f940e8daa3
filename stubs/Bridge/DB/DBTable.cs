// Replacement for the Bridge framework's table layer (lorrevia.com.Bridge.DB: DBTableBase,
// DBTableSQLBase, DBTableSQL, DBReaderBase, DBUserException), which can't be had here. It runs the
// record classes' SQL on MariaDB, the stand-in for SQL Server.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using lorrevia.com.Bridge.Common;
using MySqlConnector;

namespace lorrevia.com.Bridge.DB
{
    /// <summary>An error that the table layer reports to its callers.</summary>
    public class DBUserException : Exception
    {
        public DBUserException(string inMessage)
            : base(inMessage)
        {
        }
    }

    /// <summary>The current row of a select, read by column name.</summary>
    public class DBReaderBase
    {
        private readonly DbDataReader m_Reader;

        internal DBReaderBase(DbDataReader inReader)
        {
            m_Reader = inReader;
        }

        private object GetValue(string inColumn)
        {
            object l_Value = m_Reader[inColumn];
            return l_Value is DBNull ? null : l_Value;
        }

        /// <summary>The text of the column; null for NULL.</summary>
        public string GetDBString(string inColumn)
        {
            object l_Value = GetValue(inColumn);
            return l_Value == null ? null : Convert.ToString(l_Value, CultureInfo.InvariantCulture);
        }

        public string GetDBString_Null(string inColumn, string inDefault)
        {
            return GetValue(inColumn) == null ? inDefault : GetDBString(inColumn);
        }

        public int GetDBInt(string inColumn)
        {
            return Convert.ToInt32(GetValue(inColumn), CultureInfo.InvariantCulture);
        }

        /// <summary>The column holds UTC.</summary>
        public UTCDateTime GetDBUTCDateTime(string inColumn)
        {
            return new UTCDateTime(DateTime.SpecifyKind((DateTime)GetValue(inColumn), DateTimeKind.Utc));
        }

        /// <summary>Decodes the Base64 extension form; other text is returned as it is.</summary>
        public string GetDBBase64ExtensionString(string inColumn)
        {
            return ConvertMethod.Base64Extension2String(GetDBString(inColumn));
        }

        public string GetDBBase64ExtensionString_Null(string inColumn, string inDefault)
        {
            return GetValue(inColumn) == null ? inDefault : GetDBBase64ExtensionString(inColumn);
        }

        /// <summary>'1' is true, anything else false.</summary>
        public bool GetDBBoolString(string inColumn)
        {
            return GetDBString(inColumn) == "1";
        }

        public bool GetDBBoolString_Null(string inColumn, bool inDefault)
        {
            return GetValue(inColumn) == null ? inDefault : GetDBBoolString(inColumn);
        }
    }

    /// <summary>The base of every record: the callbacks a record hands to the table layer.</summary>
    public class DBTableBase
    {
        public delegate string DBCallBackDelegate();
        public delegate void ClearCallBackDelegate();
        public delegate void RecoverCallBackDelegate();
        public delegate DBTableBase NewObjectDelegate(DBReaderBase inReader);

        public DBTableBase()
        {
        }

        public DBTableBase(DBReaderBase inReader)
        {
        }
    }

    /// <summary>Selects, statements and the SQL literals the records build them from.</summary>
    public class DBTableSQLBase : DBTableBase
    {
        /// <summary>SQL Server's lock hints, which MariaDB's FOR UPDATE stands in for.</summary>
        private static readonly Regex s_LockHint = new Regex(@"\s+with\s*\(\s*(UPDLOCK|TABLOCKX)\s*\)", RegexOptions.IgnoreCase);

        public DBTableSQLBase()
        {
        }

        public DBTableSQLBase(DBReaderBase inReader)
            : base(inReader)
        {
        }

        /// <summary>Every row of inSelect, each made by inCreator.</summary>
        public static DBTableBase[] GetTBL(string inSelect, DBConnectionBase inConnection, NewObjectDelegate inCreator)
        {
            return GetTBL(inSelect, inConnection, inCreator, -1);
        }

        /// <summary>As above; a negative timeout takes the connection's.</summary>
        public static DBTableBase[] GetTBL(string inSelect, DBConnectionBase inConnection, NewObjectDelegate inCreator, int inCommandTimeout)
        {
            return doGetTBL(inSelect, false, 0, 0, inConnection, inCreator, inCommandTimeout);
        }

        /// <summary>inRowNumber rows of inSelect after skipping inOffset.</summary>
        public static DBTableBase[] GetTBL(string inSelect, int inRowNumber, int inOffset, DBConnectionBase inConnection, NewObjectDelegate inCreator)
        {
            return GetTBL(inSelect, inRowNumber, inOffset, inConnection, inCreator, -1);
        }

        public static DBTableBase[] GetTBL(string inSelect, int inRowNumber, int inOffset, DBConnectionBase inConnection, NewObjectDelegate inCreator, int inCommandTimeout)
        {
            return doGetTBL(inSelect, true, inRowNumber, inOffset, inConnection, inCreator, inCommandTimeout);
        }

        private static DBTableBase[] doGetTBL(string inSelect, bool inPaging, int inRowNumber, int inOffset,
            DBConnectionBase inConnection, NewObjectDelegate inCreator, int inCommandTimeout)
        {
            bool l_ForUpdate = s_LockHint.IsMatch(inSelect);
            string l_SQL = s_LockHint.Replace(inSelect, string.Empty);
            if (inPaging) l_SQL += " LIMIT @rows OFFSET @offset";
            if (l_ForUpdate) l_SQL += " FOR UPDATE";

            List<DBTableBase> l_Result = new List<DBTableBase>();
            using (MySqlCommand l_Command = inConnection.CreateCommand(l_SQL, inCommandTimeout))
            {
                if (inPaging)
                {
                    l_Command.Parameters.AddWithValue("@rows", inRowNumber);
                    l_Command.Parameters.AddWithValue("@offset", inOffset);
                }
                using (MySqlDataReader l_Reader = l_Command.ExecuteReader())
                {
                    DBReaderBase l_Row = new DBReaderBase(l_Reader);
                    while (l_Reader.Read())
                    {
                        l_Result.Add(inCreator(l_Row));
                    }
                }
            }
            return l_Result.ToArray();
        }

        /// <summary>Runs a statement; the number of rows it matched.</summary>
        public static int ExecuteNonQuery(string inSQL, DBConnectionBase inConnection)
        {
            using (MySqlCommand l_Command = inConnection.CreateCommand(inSQL, -1))
            {
                return l_Command.ExecuteNonQuery();
            }
        }

        /// <summary>A quoted string literal; NULL for null.</summary>
        public static string SetDBString(string inValue)
        {
            if (inValue == null) return "NULL";
            return "'" + inValue.Replace("'", "''") + "'";
        }

        public static string SetDBInt(int inValue)
        {
            return inValue.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>A UTC date and time literal with milliseconds.</summary>
        public static string SetDBUTCDateTime(UTCDateTime inValue)
        {
            return "'" + inValue.DateTime.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
        }

        /// <summary>'1' for true, '0' for false.</summary>
        public static string SetDBBoolString(bool inValue)
        {
            return inValue ? "'1'" : "'0'";
        }

        /// <summary>The literal of the UTF-8 Base64 extension form.</summary>
        public static string SetDBBase64ExtensionString(string inValue)
        {
            return SetDBString(ConvertMethod.String2Base64Extension(inValue));
        }

        /// <summary>The literal of the UTF-16 Base64 extension form.</summary>
        public static string SetDBBase64ExtensionString_UNICODE(string inValue)
        {
            return SetDBString(ConvertMethod.String2Base64Extension_UNICODE(inValue));
        }
    }

    /// <summary>
    /// A record that writes itself: Insert, Update and Delete run the statement its callback
    /// builds. When the statement fails or matches no row, the recover callback runs and
    /// DBUserException is thrown.
    /// </summary>
    public class DBTableSQL : DBTableSQLBase
    {
        private DBCallBackDelegate m_InsertSQL;
        private DBCallBackDelegate m_UpdateSQL;
        private DBCallBackDelegate m_DeleteSQL;
        private ClearCallBackDelegate m_Clear;
        private RecoverCallBackDelegate m_Recover;

        public DBTableSQL()
        {
        }

        public DBTableSQL(DBReaderBase inReader)
            : base(inReader)
        {
        }

        public void SetInterface(DBCallBackDelegate inInsertSQL, DBCallBackDelegate inUpdateSQL, DBCallBackDelegate inDeleteSQL,
            ClearCallBackDelegate inClear, RecoverCallBackDelegate inRecover)
        {
            m_InsertSQL = inInsertSQL;
            m_UpdateSQL = inUpdateSQL;
            m_DeleteSQL = inDeleteSQL;
            m_Clear = inClear;
            m_Recover = inRecover;
        }

        public void Clear()
        {
            m_Clear();
        }

        public void Insert(DBConnectionBase inConnection)
        {
            doWrite("Insert", m_InsertSQL, inConnection);
        }

        public void Update(DBConnectionBase inConnection)
        {
            doWrite("Update", m_UpdateSQL, inConnection);
        }

        public void Delete(DBConnectionBase inConnection)
        {
            doWrite("Delete", m_DeleteSQL, inConnection);
        }

        private void doWrite(string inName, DBCallBackDelegate inBuilder, DBConnectionBase inConnection)
        {
            string l_SQL = inBuilder();
            int l_Count;
            try
            {
                l_Count = ExecuteNonQuery(l_SQL, inConnection);
            }
            catch (MySqlException ex)
            {
                m_Recover();
                throw new DBUserException(inName + " Error -- " + ex.Message);
            }
            if (l_Count == 0)
            {
                m_Recover();
                throw new DBUserException(inName + " Error -- No Record");
            }
        }
    }
}
