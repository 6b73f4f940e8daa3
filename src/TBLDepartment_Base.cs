/*
 * Holds one row of table U03T in memory and builds the INSERT, UPDATE and DELETE text for the
 * DBTableSQL base, to which every constructor hands the three builders plus the clear and recover
 * hooks. A row gets its values in one of three ways: from a reader, from an encoded string, or
 * from a fresh clear. SetValue, GetValue and ClearValue are empty hooks that subclasses override
 * to keep their own fields in step at those points. Each builder first saves the update count and
 * both times so RecoverMethod can put them back. UPDATE and DELETE match the row only while its
 * stored count still equals that saved count. The Refresh methods reload the row by its ID through
 * TBLDepartment.
 */
namespace lorrevia.com.BCL.DB
{
    using System;
    using lorrevia.com.Bridge.Common;
    using lorrevia.com.Bridge.DB;

    ///<summary>テーブル：部署マスタのベース クラス・定義ファイル</summary>
    public class TBLDepartment_Base : DBTableSQL
    {
        /// <summary>リカバリー時挿入比較Keyカウンター</summary>
        private int m_RecoverUpCount;
        /// <summary>リカバリー時挿入比較C日時</summary>
        private UTCDateTime m_RecoverCreateDate;
        /// <summary>リカバリー時挿入比較U日時</summary>
        private UTCDateTime m_RecoverUpDateDate;

        /// <summary>部署ID</summary>
        private  string m_DepartmentID;
        /// <summary>部署コード</summary>
        private  string m_DepartmentCD;
        /// <summary>部署名</summary>
        private  string m_DepartmentName;
        /// <summary>通知先メールアドレス</summary>
        private  string m_MailAddressString;
        /// <summary>ファイルパスワード</summary>
        private  string m_FilePassword;
        /// <summary>作成日時</summary>
        private  UTCDateTime m_CreateTime;
        /// <summary>更新日時</summary>
        private  UTCDateTime m_UpdateTime;
        /// <summary>更新回数</summary>
        private  int m_UpdateCount;

        ///<summary>Ｃｏｎｓｔｒｕｃｔｏｒ</summary>
        public TBLDepartment_Base()
        {
            // Registers this class's SQL builders and its clear and recover hooks with the base;
            // every constructor here does this first, before Clear() and before any data is
            // loaded.
            SetInterface(new DBCallBackDelegate(InsertSQL), new DBCallBackDelegate(UpdateSQL), new DBCallBackDelegate(DeleteSQL), new ClearCallBackDelegate(ClearRecord), new RecoverCallBackDelegate(RecoverMethod) );
            // Clear() runs only after SetInterface has registered ClearRecord as the clear hook.
            Clear();
        }

        ///<summary>Ｃｏｎｓｔｒｕｃｔｏｒ</summary>
        ///<param name="inReader">リーダー</param>
        public TBLDepartment_Base(DBReaderBase inReader) : base (inReader)
        {
            SetInterface(new DBCallBackDelegate(InsertSQL), new DBCallBackDelegate(UpdateSQL), new DBCallBackDelegate(DeleteSQL), new ClearCallBackDelegate(ClearRecord), new RecoverCallBackDelegate(RecoverMethod) );
            Clear();
            // Overwrites every field from the reader's current row and then runs the SetValue
            // hook, so the values left by Clear() do not survive.
            SetRecord(inReader);
        }

        ///<summary>ClearRecordメソッド</summary>
        protected virtual void ClearRecord()
        {
            // Each cleared record gets a new GUID as its key, so an object made with the
            // parameterless constructor can be inserted without setting DepartmentID.
            m_DepartmentID = GUID.GetGUID();
            m_DepartmentCD = string.Empty;
            m_DepartmentName = string.Empty;
            m_MailAddressString = string.Empty;
            m_FilePassword = string.Empty;
            // InitialDateTime marks a time not yet set; InsertSQL replaces both times with the
            // current time.
            m_CreateTime = UTCDateTime.InitialDateTime;
            m_UpdateTime = UTCDateTime.InitialDateTime;
            // The insert writes this 0, because InsertSQL does not raise the count.
            m_UpdateCount = 0;

            // Runs after the base fields are reset, so subclass defaults are applied last.
            ClearValue();
        }

        ///<summary>InsertSQLメソッド</summary>
        ///<returns>INSERT文</returns>
        protected virtual string InsertSQL()
        {
            // GetValue runs before any field is read, so a subclass can copy its own values into
            // the base fields that the statement writes.
            GetValue();

            string tSQL;

            // The snapshot is taken before the times change; RecoverMethod copies these three
            // values back if the new state has to be undone.
            m_RecoverUpCount = m_UpdateCount;
            m_RecoverCreateDate = new UTCDateTime(m_CreateTime.DateTime);
            m_RecoverUpDateDate = new UTCDateTime(m_UpdateTime.DateTime);
            // Creation and update times get the same instant.
            m_CreateTime = UTCDateTime.NowDateTime;
            m_UpdateTime = new UTCDateTime(m_CreateTime.DateTime);

            tSQL = "INSERT INTO U03T (";
            tSQL += "U03000,";
            tSQL += "U03001,";
            tSQL += "U03101,";
            tSQL += "U03102,";
            tSQL += "U03103,";
            tSQL += "U03901,";
            tSQL += "U03902,";
            tSQL += "U03903";
            tSQL += ") VALUES (";
            tSQL += SetDBString(m_DepartmentID) + ",";
            tSQL += SetDBString(m_DepartmentCD) + ",";
            // Only the name is written with the Base64 extension encoding, and SetRecord reads
            // U03101 back with GetDBBase64ExtensionString, so the two must change together.
            tSQL += SetDBBase64ExtensionString_UNICODE(m_DepartmentName) + ",";
            tSQL += SetDBString(m_MailAddressString) + ",";
            tSQL += SetDBString(m_FilePassword) + ",";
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
            // As in InsertSQL, the subclass hook runs before any field goes into the statement.
            GetValue();

            string tSQL;

            // The count before the update is kept both for RecoverMethod and for the WHERE clause
            // at the end.
            m_RecoverUpCount = m_UpdateCount;
            m_RecoverCreateDate = new UTCDateTime(m_CreateTime.DateTime);
            m_RecoverUpDateDate = new UTCDateTime(m_UpdateTime.DateTime);
            // Example: a row loaded with count 4 is written with U03903=5 and matched by U03903 =
            // 4.
            m_UpdateCount = m_UpdateCount + 1;
            // Only the update time moves; the creation time below is written back with the value
            // held in memory.
            m_UpdateTime = UTCDateTime.NowDateTime;

            tSQL = "UPDATE U03T SET ";
            tSQL += "U03001=" + SetDBString(m_DepartmentCD) + ",";
            tSQL += "U03101=" + SetDBBase64ExtensionString_UNICODE(m_DepartmentName) + ",";
            tSQL += "U03102=" + SetDBString(m_MailAddressString) + ",";
            tSQL += "U03103=" + SetDBString(m_FilePassword) + ",";
            tSQL += "U03901=" + SetDBUTCDateTime(m_CreateTime) + ",";
            tSQL += "U03902=" + SetDBUTCDateTime(m_UpdateTime) + ",";
            tSQL += "U03903=" + SetDBInt(m_UpdateCount) + "";
            tSQL += " WHERE U03000 = " + SetDBString(m_DepartmentID) + "";
            // Optimistic check: if another writer has already raised the stored count, no row
            // matches and the statement changes nothing.
            tSQL += " AND U03903 = " + SetDBInt(m_RecoverUpCount) + "";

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
            // The count is raised as in UpdateSQL, while the WHERE clause uses the saved value, so
            // a row written by someone else since it was loaded is not deleted.
            m_UpdateCount = m_UpdateCount + 1;

            tSQL = "DELETE FROM U03T ";
            tSQL += " WHERE U03000 = " + SetDBString(m_DepartmentID) + "";
            tSQL += " AND U03903 = " + SetDBInt(m_RecoverUpCount) + "";

            return tSQL;
        }

        ///<summary>SetRecordメソッド</summary>
        ///<param name="inReader">リーダー</param>
        protected virtual void SetRecord(DBReaderBase inReader)
        {
            // These column names must match the ones used in the three SQL builders.
            m_DepartmentID = inReader.GetDBString("U03000");
            m_DepartmentCD = inReader.GetDBString("U03001");
            m_DepartmentName = inReader.GetDBBase64ExtensionString("U03101");
            m_MailAddressString = inReader.GetDBString("U03102");
            m_FilePassword = inReader.GetDBString("U03103");
            m_CreateTime = inReader.GetDBUTCDateTime("U03901");
            m_UpdateTime = inReader.GetDBUTCDateTime("U03902");
            m_UpdateCount = inReader.GetDBInt("U03903");

            // Runs after all base fields are filled, so a subclass can derive its own values from
            // them.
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
            // Restores only the count and the two times saved by the last builder call; the ID and
            // text fields keep their current values. After an undone insert, for example, both
            // times return to what they were before InsertSQL.
            m_UpdateCount = m_RecoverUpCount;
            m_UpdateTime = new UTCDateTime(m_RecoverUpDateDate.DateTime);
            m_CreateTime = new UTCDateTime(m_RecoverCreateDate.DateTime);
        }

        ///<summary>自テーブルの最新の状態を取得</summary>
        ///<param name="inConnection">DB接続</param>
        ///<exception cref="DBUserException">Refresh Error -- Data Not Found</exception>
        public virtual void Refresh(DBConnectionBase inConnection)
        {
            // Looks up the stored row by the ID held in memory.
            TBLDepartment sTBLDepartment = TBLDepartment.GetTBLDepartment(m_DepartmentID, inConnection);
            if (sTBLDepartment == null)
            {
                throw (new DBUserException("Refresh Error -- Data Not Found"));
            }

            // Every field, unsaved edits included, is replaced by the stored values.
            SetRefresh(sTBLDepartment);
        }

        ///<summary>自テーブルの最新の状態を取得　ロック付き</summary>
        ///<param name="inConnection">DB接続</param>
        ///<exception cref="DBUserException">Refresh Error -- Data Not Found</exception>
        public virtual void RefreshWithLock(DBConnectionBase inConnection)
        {
            TBLDepartment sTBLDepartment = TBLDepartment.GetTBLDepartmentWithLock(m_DepartmentID, inConnection);
            if (sTBLDepartment == null)
            {
                throw (new DBUserException("Refresh Error -- Data Not Found"));
            }

            SetRefresh(sTBLDepartment);
        }

        ///<summary>自テーブルの最新の状態を取得（排他チェック付き）</summary>
        ///<param name="inConnection">DB接続</param>
        ///<returns>TRUE:取得成功 FALSE:取得失敗(既に更新されている)</returns>
        public virtual bool RefreshWithCheck(DBConnectionBase inConnection)
        {
            // Unlike Refresh, a missing row gives false here instead of an exception.
            TBLDepartment sTBLDepartment = TBLDepartment.GetTBLDepartment(m_DepartmentID, inConnection);
            if (sTBLDepartment == null)
            {
                // 取得失敗(既に削除されている)
                return (false);
            }

            // 更新回数チェック
            if (m_UpdateCount != sTBLDepartment.UpdateCount)
            {
                // 取得失敗(既に更新されている)
                return (false);
            }

            // Reached only when the stored count equals the one in memory, that is, when nobody
            // has written the row since it was loaded; the fields are then overwritten.
            SetRefresh(sTBLDepartment);
            return (true);
        }

        ///<summary>自テーブルの最新の状態を取得（排他チェック付き、ロック付き）</summary>
        ///<param name="inConnection">DB接続</param>
        ///<returns>TRUE:取得成功 FALSE:取得失敗(既に更新されている)</returns>
        public virtual bool RefreshWithLockCheck(DBConnectionBase inConnection)
        {
            // Same steps as RefreshWithCheck, but the row is read through
            // GetTBLDepartmentWithLock.
            TBLDepartment sTBLDepartment = TBLDepartment.GetTBLDepartmentWithLock(m_DepartmentID, inConnection);
            if (sTBLDepartment == null)
            {
                // 取得失敗(既に削除されている)
                return (false);
            }

            // 更新回数チェック
            if (m_UpdateCount != sTBLDepartment.UpdateCount)
            {
                // 取得失敗(既に更新されている)
                return (false);
            }

            SetRefresh(sTBLDepartment);
            return (true);
        }

        ///<summary>主キー以外の情報を最新化</summary>
        ///<param name="inTBLDepartment">取得した最新情報</param>
        private void SetRefresh(TBLDepartment inTBLDepartment)
        {
            // Copies all eight fields from the fetched object, the ID included.
            m_DepartmentID = inTBLDepartment.DepartmentID;
            m_DepartmentCD = inTBLDepartment.DepartmentCD;
            m_DepartmentName = inTBLDepartment.DepartmentName;
            m_MailAddressString = inTBLDepartment.MailAddressString;
            m_FilePassword = inTBLDepartment.FilePassword;
            m_CreateTime = inTBLDepartment.CreateTime;
            m_UpdateTime = inTBLDepartment.UpdateTime;
            m_UpdateCount = inTBLDepartment.UpdateCount;

            SetValue();
        }

        ///<summary>レコードを暗号化された文字列に変換し、設定</summary>
        ///<param name="inEncodedObject">エンコード文字列</param>
        public TBLDepartment_Base(System.String inEncodedObject)
        {
            // Same setup as the other constructors; the fields are then decoded from a string in
            // the format written by the EncodedObject getter.
            SetInterface(new DBCallBackDelegate(InsertSQL), new DBCallBackDelegate(UpdateSQL), new DBCallBackDelegate(DeleteSQL), new ClearCallBackDelegate(ClearRecord), new RecoverCallBackDelegate(RecoverMethod) );
            Clear();
            SetRecord(inEncodedObject);
        }

        ///<summary>レコードを暗号化された文字列に変換し、設定、取得</summary>
        public virtual System.String EncodedObject
        {
            get
            {
                // GetRecord runs GetValue first, so subclass values are packed into the base
                // fields before encoding.
                return GetRecord();
            }
            set
            {
                // Setting the property replaces all fields and runs SetValue; a string of the
                // wrong shape fails while its parts are parsed.
                SetRecord(value);
            }
        }

        ///<summary>レコードを暗号化された文字列に変換</summary>
        ///<returns>文字列</returns>
        private string GetRecord()
        {
            GetValue();
            // Slots 0 to 7 in this order are the format; SetRecord(string) reads the same
            // positions, so both methods must change together.
            BSTRX sStrEX = new BSTRX(8);
            sStrEX[0] = m_DepartmentID;
            sStrEX[1] = m_DepartmentCD;
            sStrEX[2] = m_DepartmentName;
            sStrEX[3] = m_MailAddressString;
            sStrEX[4] = m_FilePassword;
            // The times are stored with milliseconds, so the round trip keeps them to that
            // precision.
            sStrEX[5] = m_CreateTime.SaveDateTimeWithMillisec;
            sStrEX[6] = m_UpdateTime.SaveDateTimeWithMillisec;
            // The count is stored as decimal text and read back with int.Parse.
            sStrEX[7] = m_UpdateCount.ToString();

            return sStrEX.Base64Extension;
        }

        ///<summary>暗号化された文字列からレコードに復号化して設定</summary>
        ///<param name="inBase64">暗号化された文字列</param>
        private void SetRecord(string inBase64)
        {
            // Decodes the eight-item list written by GetRecord.
            BSTRX sStrEX = new BSTRX(inBase64, BSTRX.StringStyle.Base64Extension);
            m_DepartmentID = sStrEX[0];
            m_DepartmentCD = sStrEX[1];
            m_DepartmentName = sStrEX[2];
            m_MailAddressString = sStrEX[3];
            m_FilePassword = sStrEX[4];
            m_CreateTime = new UTCDateTime(sStrEX[5]);
            m_UpdateTime = new UTCDateTime(sStrEX[6]);
            // int.Parse throws FormatException when slot 7 is not a whole number.
            m_UpdateCount = int.Parse(sStrEX[7]);

            SetValue();
        }

        ///<summary>部署ID取得</summary>
        public virtual System.String DepartmentID
        {
            set
            {
                // DepartmentID can be set from outside, while CreateTime, UpdateTime and
                // UpdateCount below have only getters and change only through this class's own
                // methods.
                m_DepartmentID = value;
            }
            get
            {
                return m_DepartmentID;
            }
        }
        ///<summary>部署コード取得／設定</summary>
        public virtual System.String DepartmentCD
        {
            set
            {
                m_DepartmentCD = value;
            }
            get
            {
                return m_DepartmentCD;
            }
        }
        ///<summary>部署名取得／設定</summary>
        public virtual System.String DepartmentName
        {
            set
            {
                m_DepartmentName = value;
            }
            get
            {
                return m_DepartmentName;
            }
        }
        ///<summary>通知先メールアドレス取得／設定</summary>
        public virtual System.String MailAddressString
        {
            set
            {
                m_MailAddressString = value;
            }
            get
            {
                return m_MailAddressString;
            }
        }
        ///<summary>ファイルパスワード取得／設定</summary>
        public virtual System.String FilePassword
        {
            set
            {
                m_FilePassword = value;
            }
            get
            {
                return m_FilePassword;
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
