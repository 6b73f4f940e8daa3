namespace lorrevia.com.BCL.DB
{
    using System;
    using lorrevia.com.Bridge.Common;
    using lorrevia.com.Bridge.DB;

    ///<summary>テーブル：通知先テーブルのベース クラス・定義ファイル</summary>
    public class TBLHookUser_Base : DBTableSQL
    {
        /// <summary>リカバリー時挿入比較Keyカウンター</summary>
        private int m_RecoverUpCount;
        /// <summary>リカバリー時挿入比較C日時</summary>
        private UTCDateTime m_RecoverCreateDate;
        /// <summary>リカバリー時挿入比較U日時</summary>
        private UTCDateTime m_RecoverUpDateDate;

        /// <summary>通知ID</summary>
        private System.String m_NotificationID;
        /// <summary>アカウントID</summary>
        private System.String m_AccountID;
        /// <summary>ユーザID</summary>
        private System.String m_UserID;
        /// <summary>情報</summary>
        private System.String m_Information;
        /// <summary>作成日時</summary>
        private UTCDateTime m_CreateTime;
        /// <summary>更新日時</summary>
        private UTCDateTime m_UpdateTime;
        /// <summary>更新回数</summary>
        private System.Int32 m_UpdateCount;

        ///<summary>Ｃｏｎｓｔｒｕｃｔｏｒ</summary>
        public TBLHookUser_Base()
        {
            // Registers this record's SQL builders and its clear and recover callbacks with the
            // base, so the base drives the writes through them.
            SetInterface(new DBCallBackDelegate(InsertSQL), new DBCallBackDelegate(UpdateSQL), new DBCallBackDelegate(DeleteSQL), new ClearCallBackDelegate(ClearRecord), new RecoverCallBackDelegate(RecoverMethod) );
            // ClearRecord gives a fresh record a new notification ID, empty strings and an update
            // count of 0.
            Clear();
        }

        ///<summary>Ｃｏｎｓｔｒｕｃｔｏｒ</summary>
        ///<param name="inReader">リーダー</param>
        public TBLHookUser_Base(DBReaderBase inReader) : base (inReader)
        {
            SetInterface(new DBCallBackDelegate(InsertSQL), new DBCallBackDelegate(UpdateSQL), new DBCallBackDelegate(DeleteSQL), new ClearCallBackDelegate(ClearRecord), new RecoverCallBackDelegate(RecoverMethod) );
            Clear();
            // Clear runs first so any column not read keeps its cleared value.
            SetRecord(inReader);
        }

        ///<summary>ClearRecordメソッド</summary>
        protected virtual void ClearRecord()
        {
            // A new record gets its primary key here; reading a row or decoding a string replaces
            // it.
            m_NotificationID = GUID.GetGUID();
            m_AccountID = string.Empty;
            m_UserID = string.Empty;
            m_Information = string.Empty;
            m_CreateTime = UTCDateTime.InitialDateTime;
            m_UpdateTime = UTCDateTime.InitialDateTime;
            m_UpdateCount = 0;

            ClearValue();
        }

        ///<summary>InsertSQLメソッド</summary>
        ///<returns>INSERT文</returns>
        protected virtual string InsertSQL()
        {
            // GetValue packs the subclass properties into Information before it is written;
            // skipping it would write stale data.
            GetValue();

            string tSQL;

            // Snapshot for RecoverMethod; the insert then sets both timestamps to now.
            m_RecoverUpCount = m_UpdateCount;
            m_RecoverCreateDate = new UTCDateTime(m_CreateTime.DateTime);
            m_RecoverUpDateDate = new UTCDateTime(m_UpdateTime.DateTime);
            m_CreateTime = UTCDateTime.NowDateTime;
            m_UpdateTime = new UTCDateTime(m_CreateTime.DateTime);

            tSQL = "INSERT INTO U22T (";
            tSQL += "U22000,";
            tSQL += "U22001,";
            tSQL += "U22002,";
            tSQL += "U22101,";
            tSQL += "U22901,";
            tSQL += "U22902,";
            tSQL += "U22903";
            tSQL += ") VALUES (";
            tSQL += SetDBString(m_NotificationID) + ",";
            tSQL += SetDBString(m_AccountID) + ",";
            tSQL += SetDBString(m_UserID) + ",";
            // Information is wrapped again in Base64 extension encoding here, and SetRecord reads
            // it back with GetDBBase64ExtensionString.
            tSQL += SetDBBase64ExtensionString_UNICODE(m_Information) + ",";
            tSQL += SetDBUTCDateTime(m_CreateTime) + ",";
            tSQL += SetDBUTCDateTime(m_UpdateTime) + ",";
            tSQL += SetDBInt(m_UpdateCount) + "";
            tSQL += ")";

            return tSQL;
        }

        ///<summary>UpdateSQLメソッド</summary>
        ///<returns>UPDATE文</returns>
        protected virtual string UpdateSQL()
        {
            GetValue();

            string tSQL;

            // The count is saved before the increment; the WHERE clause below compares against
            // that saved value.
            m_RecoverUpCount = m_UpdateCount;
            m_RecoverCreateDate = new UTCDateTime(m_CreateTime.DateTime);
            m_RecoverUpDateDate = new UTCDateTime(m_UpdateTime.DateTime);
            // Example: count 2 in memory writes U22903 = 3 WHERE U22903 = 2; a row changed by
            // someone else matches nothing.
            m_UpdateCount = m_UpdateCount + 1;
            m_UpdateTime = UTCDateTime.NowDateTime;

            tSQL = "UPDATE U22T SET ";
            tSQL += "U22001 = " + SetDBString(m_AccountID) + ",";
            tSQL += "U22002 = " + SetDBString(m_UserID) + ",";
            tSQL += "U22101 = " + SetDBBase64ExtensionString_UNICODE(m_Information) + ",";
            tSQL += "U22901 = " + SetDBUTCDateTime(m_CreateTime) + ",";
            tSQL += "U22902 = " + SetDBUTCDateTime(m_UpdateTime) + ",";
            tSQL += "U22903 = " + SetDBInt(m_UpdateCount) + "";
            tSQL += " WHERE U22000 = " + SetDBString(m_NotificationID) + "";
            tSQL += " AND U22903 = " + SetDBInt(m_RecoverUpCount) + "";

            return tSQL;
        }

        ///<summary>DeleteSQLメソッド</summary>
        ///<returns>DELETE文</returns>
        protected virtual string DeleteSQL()
        {
            GetValue();

            string tSQL;
            m_RecoverUpCount = m_UpdateCount;
            m_RecoverCreateDate = new UTCDateTime(m_CreateTime.DateTime);
            m_RecoverUpDateDate = new UTCDateTime(m_UpdateTime.DateTime);
            // Raised on delete too; RecoverMethod puts it back if the delete fails.
            m_UpdateCount = m_UpdateCount + 1;

            tSQL = "DELETE FROM U22T ";
            // A row changed since this record was read is not deleted.
            tSQL += " WHERE U22000 = " + SetDBString(m_NotificationID) + "";
            tSQL += " AND U22903 = " + SetDBInt(m_RecoverUpCount) + "";

            return tSQL;
        }

        ///<summary>SetRecordメソッド</summary>
        ///<param name="inReader">リーダー</param>
        protected virtual void SetRecord(DBReaderBase inReader)
        {
            m_NotificationID = inReader.GetDBString("U22000");
            m_AccountID = inReader.GetDBString("U22001");
            m_UserID = inReader.GetDBString("U22002");
            m_Information = inReader.GetDBBase64ExtensionString("U22101");
            m_CreateTime = inReader.GetDBUTCDateTime("U22901");
            m_UpdateTime = inReader.GetDBUTCDateTime("U22902");
            m_UpdateCount = inReader.GetDBInt("U22903");

            // TBLHookUser uses this call to unpack Information into its properties.
            SetValue();
        }
        ///<summary>SetValueメソッド</summary>
        protected virtual void SetValue()
        {
        }

        ///<summary>GetValueメソッド</summary>
        protected virtual void GetValue()
        {
        }

        ///<summary>ClearValueメソッド</summary>
        protected virtual void ClearValue()
        {
        }

        ///<summary>RecoverMethodメソッド</summary>
        protected virtual void RecoverMethod()
        {
            // Rolls back only the count and timestamps, so the same record can be written again.
            m_UpdateCount = m_RecoverUpCount;
            m_UpdateTime = new UTCDateTime(m_RecoverUpDateDate.DateTime);
            m_CreateTime = new UTCDateTime(m_RecoverCreateDate.DateTime);
        }

        ///<summary>自テーブルの最新の状態を取得</summary>
        ///<param name="inConnection">DB接続</param>
        ///<exception cref="DBUserException">Refresh Error -- Data Not Found</exception>
        public virtual void Refresh(DBConnectionBase inConnection)
        {
            TBLHookUser sTBLHookUser = TBLHookUser.GetTBLHookUser(m_NotificationID, inConnection);
            if (sTBLHookUser == null)
            {
                throw (new DBUserException("Refresh Error -- Data Not Found"));
            }

            SetRefresh(sTBLHookUser);
        }

        ///<summary>自テーブルの最新の状態を取得　ロック付き</summary>
        ///<param name="inConnection">DB接続</param>
        ///<exception cref="DBUserException">Refresh Error -- Data Not Found</exception>
        public virtual void RefreshWithLock(DBConnectionBase inConnection)
        {
            // GetTBLHookUserWithLock throws unless the connection is in a transaction.
            TBLHookUser sTBLHookUser = TBLHookUser.GetTBLHookUserWithLock(m_NotificationID, inConnection);
            if (sTBLHookUser == null)
            {
                throw (new DBUserException("Refresh Error -- Data Not Found"));
            }

            SetRefresh(sTBLHookUser);
        }

        ///<summary>自テーブルの最新の状態を取得（排他チェック付き）</summary>
        ///<param name="inConnection">DB接続</param>
        ///<returns>TRUE:取得成功 FALSE:取得失敗(既に更新されている)</returns>
        public virtual bool RefreshWithCheck(DBConnectionBase inConnection)
        {
            TBLHookUser sTBLHookUser = TBLHookUser.GetTBLHookUser(m_NotificationID, inConnection);
            if (sTBLHookUser == null)
            {
                // 取得失敗(既に削除されている)
                return (false);
            }

            // 更新回数チェック
            if (m_UpdateCount != sTBLHookUser.UpdateCount)
            {
                // 取得失敗(既に更新されている)
                return (false);
            }

            SetRefresh(sTBLHookUser);
            return (true);
        }

        ///<summary>自テーブルの最新の状態を取得（排他チェック付き、ロック付き）</summary>
        ///<param name="inConnection">DB接続</param>
        ///<returns>TRUE:取得成功 FALSE:取得失敗(既に更新されている)</returns>
        public virtual bool RefreshWithLockCheck(DBConnectionBase inConnection)
        {
            TBLHookUser sTBLHookUser = TBLHookUser.GetTBLHookUserWithLock(m_NotificationID, inConnection);
            if (sTBLHookUser == null)
            {
                // 取得失敗(既に削除されている)
                return (false);
            }

            // 更新回数チェック
            if (m_UpdateCount != sTBLHookUser.UpdateCount)
            {
                // 取得失敗(既に更新されている)
                return (false);
            }

            SetRefresh(sTBLHookUser);
            return (true);
        }

        ///<summary>主キー以外の情報を最新化</summary>
        ///<param name="inTBLHookUser">取得した最新情報</param>
        private void SetRefresh(TBLHookUser inTBLHookUser)
        {
            // Every column is replaced with the stored values, and SetValue then rebuilds the
            // subclass properties from the new Information.
            m_NotificationID = inTBLHookUser.NotificationID;
            m_AccountID = inTBLHookUser.AccountID;
            m_UserID = inTBLHookUser.UserID;
            m_Information = inTBLHookUser.Information;
            m_CreateTime = inTBLHookUser.CreateTime;
            m_UpdateTime = inTBLHookUser.UpdateTime;
            m_UpdateCount = inTBLHookUser.UpdateCount;

            SetValue();
        }

        ///<summary>レコードを暗号化された文字列に変換し、設定</summary>
        ///<param name="inEncodedObject">エンコード文字列</param>
        public TBLHookUser_Base(System.String inEncodedObject)
        {
            SetInterface(new DBCallBackDelegate(InsertSQL), new DBCallBackDelegate(UpdateSQL), new DBCallBackDelegate(DeleteSQL), new ClearCallBackDelegate(ClearRecord), new RecoverCallBackDelegate(RecoverMethod) );
            Clear();
            SetRecord(inEncodedObject);
        }

        ///<summary>レコードを暗号化された文字列に変換し、設定、取得</summary>
        public virtual System.String EncodedObject
        {
            get
            {
                return GetRecord();
            }
            set
            {
                SetRecord(value);
            }
        }

        ///<summary>レコードを暗号化された文字列に変換</summary>
        ///<returns>文字列</returns>
        private string GetRecord()
        {
            GetValue();
            // Seven slots in fixed order, matched index by index in SetRecord(string).
            BSTRX sStrEX = new BSTRX(7);
            sStrEX[0] = m_NotificationID;
            sStrEX[1] = m_AccountID;
            sStrEX[2] = m_UserID;
            // Information is carried as its encoded string, so the subclass properties travel in
            // it only after GetValue has run.
            sStrEX[3] = m_Information;
            sStrEX[4] = m_CreateTime.SaveDateTimeWithMillisec;
            sStrEX[5] = m_UpdateTime.SaveDateTimeWithMillisec;
            sStrEX[6] = m_UpdateCount.ToString();

            return sStrEX.Base64Extension;
        }

        ///<summary>暗号化された文字列からレコードに復号化して設定</summary>
        ///<param name="inBase64">暗号化された文字列</param>
        private void SetRecord(string inBase64)
        {
            BSTRX sStrEX = new BSTRX(inBase64, BSTRX.StringStyle.Base64Extension);
            m_NotificationID = sStrEX[0];
            m_AccountID = sStrEX[1];
            m_UserID = sStrEX[2];
            m_Information = sStrEX[3];
            m_CreateTime = new UTCDateTime(sStrEX[4]);
            m_UpdateTime = new UTCDateTime(sStrEX[5]);
            // int.Parse throws on a missing or malformed count.
            m_UpdateCount = int.Parse(sStrEX[6]);

            SetValue();
        }

        ///<summary>通知ID取得／設定</summary>
        public virtual System.String NotificationID
        {
            set
            {
                m_NotificationID = value;
            }
            get
            {
                return m_NotificationID;
            }
        }
        ///<summary>アカウントID取得／設定</summary>
        public virtual System.String AccountID
        {
            set
            {
                m_AccountID = value;
            }
            get
            {
                return m_AccountID;
            }
        }
        ///<summary>ユーザID取得／設定</summary>
        public virtual System.String UserID
        {
            set
            {
                m_UserID = value;
            }
            get
            {
                return m_UserID;
            }
        }
        ///<summary>情報取得／設定</summary>
        public virtual System.String Information
        {
            set
            {
                m_Information = value;
            }
            get
            {
                return m_Information;
            }
        }
        ///<summary>作成日時取得</summary>
        public virtual UTCDateTime CreateTime
        {
            get
            {
                return m_CreateTime;
            }
        }
        ///<summary>更新日時取得</summary>
        public virtual UTCDateTime UpdateTime
        {
            get
            {
                return m_UpdateTime;
            }
        }
        ///<summary>更新回数取得</summary>
        public virtual System.Int32 UpdateCount
        {
            get
            {
                return m_UpdateCount;
            }
        }
    }
}
