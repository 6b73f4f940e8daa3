/*
 * Maps one row of U12T to an object and builds the INSERT, UPDATE and DELETE text for it. Both
 * constructors register the SQL builders, the clear method and the recover method with DBTableSQL,
 * then either clear the object or load it from a reader. Each builder first calls GetValue,
 * records UpdateCount and both timestamps, and then advances them; RecoverMethod puts the recorded
 * values back. UPDATE and DELETE match on the key together with the stored UpdateCount, so a row
 * that changed in the meantime is left alone. The empty SetValue, GetValue and ClearValue hooks
 * let a derived class pack its own fields into the older columns and Information.
 */
using System;
using lorrevia.com.Bridge.DB;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.BCL.DB
{
    /// <summary>
    /// 月請求明細 単体オブジェクト ベース クラス
    /// </summary>
    public class TBLMonthlyBillingDetail_Base : DBTableSQL
    {
        #region Constructor

        public TBLMonthlyBillingDetail_Base()
        {
            // The delegates are handed to DBTableSQL before Clear is called; the reader
            // constructor keeps the same order.
            SetInterface(InsertSQL, UpdateSQL, DeleteSQL, ClearRecord, RecoverMethod);
            Clear();
        }

        public TBLMonthlyBillingDetail_Base(DBReaderBase inReader)
            : base(inReader)
        {
            SetInterface(InsertSQL, UpdateSQL, DeleteSQL, ClearRecord, RecoverMethod);
            // The object is cleared before SetRecord, which then overwrites every column-backed
            // value, including the newly generated ID.
            Clear();

            SetRecord(inReader);
        }

        #endregion

        #region Record override Method

        /// <summary>
        /// 明細名（旧カラム）[U12101]
        /// </summary>
        protected string m_BillingName;
        /// <summary>
        /// 備考（旧カラム）[U12102]
        /// </summary>
        protected string m_Remarks;

        /// <summary>
        /// レコードのクリア
        /// </summary>
        protected virtual void ClearRecord()
        {
            // Every cleared object gets a fresh GUID key, so a new detail has its ID before Insert
            // and child rows can refer to it.
            MonthlyBillingDetailID = GUID.GetGUID();
            MonthlyOwnerBillingID = string.Empty;
            BillingAppType = BillingAppTypeCode.Monitor;
            m_BillingName = string.Empty;
            m_Remarks = string.Empty;
            Information = string.Empty;
            // Initial times and a count of 0 mark an unsaved object; InsertSQL replaces the times.
            CreateTime = UTCDateTime.InitialDateTime;
            UpdateTime = UTCDateTime.InitialDateTime;
            UpdateCount = 0;

            // ClearValue runs last, so a derived class resets its own fields after the base values
            // are set.
            ClearValue();
        }

        /// <summary>
        /// リカバ用変数
        /// </summary>
        private int RecoverUpCount;
        /// <summary>
        /// Together with RecoverUpCount, these hold the values from before the last builder ran;
        /// they are built as new instances, so later assignments to CreateTime and UpdateTime leave
        /// them unchanged.
        /// </summary>
        private UTCDateTime RecoverCreateDate;
        private UTCDateTime RecoverUpDateDate;

        /// <summary>
        /// Insert文の作成
        /// </summary>
        /// <returns></returns>
        protected virtual string InsertSQL()
        {

            // GetValue runs first so that derived fields are packed into m_BillingName, m_Remarks
            // and Information before those values go into the text.
            GetValue();

            // This snapshot is what RecoverMethod restores if the statement has to be undone.
            RecoverUpCount = UpdateCount;
            RecoverCreateDate = new UTCDateTime(CreateTime.DateTime);
            RecoverUpDateDate = new UTCDateTime(UpdateTime.DateTime);

            // Both timestamps take the same moment; UpdateCount is written unchanged, which is 0
            // for a cleared object.
            CreateTime = UTCDateTime.NowDateTime;
            UpdateTime = new UTCDateTime(CreateTime.DateTime);
            return "INSERT INTO U12T (U12000,U12001,U12011,U12101,U12102,U12200,U12901,U12902,U12903) VALUES ("
                            + SetDBString(MonthlyBillingDetailID) + ","
                            + SetDBString(MonthlyOwnerBillingID) + ","
                            + SetDBInt((int)BillingAppType) + ","
                            + SetDBString(m_BillingName) + ","
                            + SetDBString(m_Remarks) + ","
                            + SetDBString(Information) + ","
                            + SetDBUTCDateTime(CreateTime) + ","
                            + SetDBUTCDateTime(UpdateTime) + ","
                            + SetDBInt(UpdateCount) + ")";
        }

        /// <summary>
        /// Update文の作成
        /// </summary>
        /// <returns></returns>
        protected virtual string UpdateSQL()
        {

            GetValue();

            RecoverUpCount = UpdateCount;
            RecoverCreateDate = new UTCDateTime(CreateTime.DateTime);
            RecoverUpDateDate = new UTCDateTime(UpdateTime.DateTime);

            // The stored count must still equal the count read earlier: with a count of 3 loaded,
            // this writes 4 WHERE U12903 = 3, and a second object that still holds 3 will then
            // match no row.
            UpdateCount++;
            UpdateTime = UTCDateTime.NowDateTime;
            return "UPDATE U12T SET "
                             + "U12001=" + SetDBString(MonthlyOwnerBillingID) + ","
                             + "U12011=" + SetDBInt((int)BillingAppType) + ","
                             + "U12101=" + SetDBString(m_BillingName) + ","
                             + "U12102=" + SetDBString(m_Remarks) + ","
                             + "U12200=" + SetDBString(Information) + ","
                             + "U12901=" + SetDBUTCDateTime(CreateTime) + ","
                             + "U12902=" + SetDBUTCDateTime(UpdateTime) + ","
                             + "U12903=" + SetDBInt(UpdateCount)
                             + " WHERE U12000 = " + SetDBString(MonthlyBillingDetailID)
                             + " AND U12903 = " + SetDBInt(RecoverUpCount);
        }

        /// <summary>
        /// Delete文の作成
        /// </summary>
        /// <returns></returns>
        protected virtual string DeleteSQL()
        {
            GetValue();

            RecoverUpCount = UpdateCount;
            RecoverCreateDate = new UTCDateTime(CreateTime.DateTime);
            RecoverUpDateDate = new UTCDateTime(UpdateTime.DateTime);

            // Delete also raises the in-memory count but matches the old count, so a row changed
            // elsewhere is not deleted; RecoverMethod puts the count back.
            UpdateCount++;
            return "DELETE FROM U12T "
                            + " WHERE U12000 = " + SetDBString(MonthlyBillingDetailID)
                            + " AND U12903 = " + SetDBInt(RecoverUpCount);
        }

        /// <summary>
        /// 取り出しレコード展開
        /// </summary>
        /// <param name="inReader">リーダーオブジェクト</param>
        protected virtual void SetRecord(DBReaderBase inReader)
        {
            // The key, the parent ID, the type, the times and the count are read directly; the
            // three text columns may be NULL and then become empty strings.
            MonthlyBillingDetailID = inReader.GetDBString("U12000");
            MonthlyOwnerBillingID = inReader.GetDBString("U12001");
            BillingAppType = (BillingAppTypeCode)inReader.GetDBInt("U12011");
            m_BillingName = inReader.GetDBString_Null("U12101", string.Empty);
            m_Remarks = inReader.GetDBString_Null("U12102", string.Empty);
            Information = inReader.GetDBString_Null("U12200", string.Empty);
            CreateTime = inReader.GetDBUTCDateTime("U12901");
            UpdateTime = inReader.GetDBUTCDateTime("U12902");
            UpdateCount = inReader.GetDBInt("U12903");

            // SetValue runs only after every column is set, so a derived class can unpack
            // Information and the older columns.
            SetValue();
        }

        /// <summary>
        /// 変数への展開
        /// </summary>
        protected virtual void SetValue()
        {
        }

        /// <summary>
        /// 変数からの取得
        /// </summary>
        protected virtual void GetValue()
        {
        }

        /// <summary>
        /// 変数のクリア
        /// </summary>
        protected virtual void ClearValue()
        {
        }

        /// <summary>
        /// 取り消しメソッド
        /// </summary>
        protected virtual void RecoverMethod()
        {
            // Restores the count and both times from the snapshot taken by the last builder.
            UpdateCount = RecoverUpCount;
            UpdateTime = new UTCDateTime(RecoverUpDateDate.DateTime);
            CreateTime = new UTCDateTime(RecoverCreateDate.DateTime);
        }

        #endregion

        #region Property

        /// <summary>
        /// 月請求明細ID[U12000]
        /// </summary>
        public virtual string MonthlyBillingDetailID
        {
            get;
            // The setter is private, so in this class only ClearRecord and SetRecord assign the
            // key.
            private set;
        }
        /// <summary>
        /// 月請求ID[U12001]
        /// </summary>
        public virtual string MonthlyOwnerBillingID
        {
            get;
            set;
        }
        /// <summary>
        /// 課金対象アプリケーション種別[U12011]
        /// </summary>
        public virtual BillingAppTypeCode BillingAppType
        {
            get;
            set;
        }
        /// <summary>
        /// 請求情報[U12200]
        /// </summary>
        protected virtual string Information
        {
            get;
            set;
        }
        /// <summary>
        /// 作成日時[U12901]
        /// </summary>
        public virtual UTCDateTime CreateTime
        {
            get;
            // The timestamps and the count have private setters: only the builders, ClearRecord,
            // SetRecord and RecoverMethod change them.
            private set;
        }
        /// <summary>
        /// 更新日時[U12902]
        /// </summary>
        public virtual UTCDateTime UpdateTime
        {
            get;
            private set;
        }
        /// <summary>
        /// 更新回数[U12903]
        /// </summary>
        public virtual int UpdateCount
        {
            get;
            private set;
        }

        #endregion

    }
}
