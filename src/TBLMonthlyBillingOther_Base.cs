/*
 * Holds one row of table U14T as properties and supplies the base class, through SetInterface,
 * with INSERT, UPDATE and DELETE builders, a record clear and a rollback. Every builder calls
 * GetValue first so a subclass can pack its fields into Information. It then saves the update
 * count and timestamps for RecoverMethod before changing them. UPDATE and DELETE require the
 * stored count to equal the saved one, which gives optimistic concurrency. Loading through
 * SetRecord and reloading through SetRefresh both finish with SetValue so subclass fields are
 * rebuilt from Information.
 */
using System;
using lorrevia.com.Bridge.DB;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.BCL.DB
{
    /// <summary>
    /// 月請求・その他明細 単体オブジェクト ベース クラス
    /// </summary>
    public class TBLMonthlyBillingOther_Base : DBTableSQL
    {
        #region Constructor

        /// <summary>
        /// New-row constructor. The callbacks are registered before Clear is called.
        /// </summary>
        public TBLMonthlyBillingOther_Base()
        {
            SetInterface(InsertSQL, UpdateSQL, DeleteSQL, ClearRecord, RecoverMethod);
            Clear();
        }

        /// <summary>
        /// Row-reading constructor. SetRecord runs after Clear, so the reader's values replace
        /// whatever Clear set.
        /// </summary>
        public TBLMonthlyBillingOther_Base(DBReaderBase inReader)
            : base(inReader)
        {
            SetInterface(InsertSQL, UpdateSQL, DeleteSQL, ClearRecord, RecoverMethod);
            Clear();

            SetRecord(inReader);
        }

        #endregion

        #region Record override Method

        /// <summary>
        /// レコードのクリア
        /// </summary>
        protected virtual void ClearRecord()
        {
            // A fresh key comes from GUID.GetGUID on every clear. SortKey is reset here along with
            // the other columns.
            MonthlyBillingOtherID = GUID.GetGUID();
            MonthlyBillingDetailID = string.Empty;
            Billing = 0;
            SortKey = string.Empty;
            CreateTime = UTCDateTime.InitialDateTime;
            UpdateTime = UTCDateTime.InitialDateTime;
            UpdateCount = 0;

            // Lets a subclass reset its own fields. TBLMonthlyBillingOther sets its six detail
            // fields to empty or 0.
            ClearValue();
        }

        /// <summary>
        /// リカバ用変数
        /// </summary>
        private int RecoverUpCount;
        /// <summary>
        /// Overwritten at the start of each SQL builder, so they always describe the state before
        /// the last builder ran.
        /// </summary>
        private UTCDateTime RecoverCreateDate;
        private UTCDateTime RecoverUpDateDate;

        /// <summary>
        /// Insert文の作成
        /// </summary>
        /// <returns></returns>
        protected virtual string InsertSQL()
        {

            // Packs subclass fields into Information before the statement below reads it.
            GetValue();

            RecoverUpCount = UpdateCount;
            RecoverCreateDate = new UTCDateTime(CreateTime.DateTime);
            RecoverUpDateDate = new UTCDateTime(UpdateTime.DateTime);

            // Both times get the same instant, because UpdateTime is copied from CreateTime.
            // UpdateCount is written as it stands, 0 after a clear.
            CreateTime = UTCDateTime.NowDateTime;
            UpdateTime = new UTCDateTime(CreateTime.DateTime);
            // Eight columns and eight values in matching order: key, detail ID, billing,
            // Information, SortKey, the two times and the count.
            return "INSERT INTO U14T (U14000,U14001,U14100,U14200,U14300,U14901,U14902,U14903) VALUES ("
                            + SetDBString(MonthlyBillingOtherID) + ","
                            + SetDBString(MonthlyBillingDetailID) + ","
                            + SetDBInt(Billing) + ","
                            + SetDBString(Information) + ","
                            + SetDBString(SortKey) + ","
                            + SetDBUTCDateTime(CreateTime) + ","
                            + SetDBUTCDateTime(UpdateTime) + ","
                            + SetDBInt(UpdateCount)+ ")";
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

            // For example, UpdateCount 5 writes U14903 = 6 with WHERE U14903 = 5. A row already
            // changed by someone else no longer has 5, so nothing is updated.
            UpdateCount++;
            UpdateTime = UTCDateTime.NowDateTime;
            // CreateTime is written back unchanged, so an update keeps the original creation time.
            return "UPDATE U14T SET "
                             + "U14001=" + SetDBString(MonthlyBillingDetailID) + ","
                             + "U14100=" + SetDBInt(Billing) + ","
                             + "U14200=" + SetDBString(Information) + ","
                             + "U14300=" + SetDBString(SortKey) + ","
                             + "U14901=" + SetDBUTCDateTime(CreateTime) + ","
                             + "U14902=" + SetDBUTCDateTime(UpdateTime) + ","
                             + "U14903=" + SetDBInt(UpdateCount)
                             + " WHERE U14000 = " + SetDBString(MonthlyBillingOtherID)
                             + " AND U14903 = " + SetDBInt(RecoverUpCount);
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

            // The count is bumped for a delete as well, and the WHERE uses the saved count.
            // UpdateTime is left as it was.
            UpdateCount++;
            return "DELETE FROM U14T "
                            + " WHERE U14000 = " + SetDBString(MonthlyBillingOtherID)
                            + " AND U14903 = " + SetDBInt(RecoverUpCount);
        }

        /// <summary>
        /// 取り出しレコード展開
        /// </summary>
        /// <param name="inReader">リーダーオブジェクト</param>
        protected virtual void SetRecord(DBReaderBase inReader)
        {
            MonthlyBillingOtherID = inReader.GetDBString("U14000");
            MonthlyBillingDetailID = inReader.GetDBString("U14001");
            Billing = inReader.GetDBInt("U14100");
            Information = inReader.GetDBString("U14200");
            // SortKey is read with plain GetDBString, with no explicit fallback value.
            SortKey = inReader.GetDBString("U14300");
            CreateTime = inReader.GetDBUTCDateTime("U14901");
            UpdateTime = inReader.GetDBUTCDateTime("U14902");
            UpdateCount = inReader.GetDBInt("U14903");

            // Runs after all columns are set so the subclass can decode Information.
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
            // Restores only the count and the two times from the last builder's snapshot.
            // Information, SortKey and the other properties keep their current values.
            UpdateCount = RecoverUpCount;
            UpdateTime = new UTCDateTime(RecoverUpDateDate.DateTime);
            CreateTime = new UTCDateTime(RecoverCreateDate.DateTime);
        }

        /// <summary>
        /// keyを指定し、DB情報で自分自身を再取得する。
        /// </summary>
        /// <param name="inConnection"></param>
        public virtual void Refresh(DBConnectionBase inConnection)
        {
            // Reloads by this object's key. When no single matching row is found, DBUserException
            // is thrown.
            TBLMonthlyBillingOther item = TBLMonthlyBillingOther.GetTBLMonthlyBillingOther(MonthlyBillingOtherID, inConnection);
            if (item == null)
            {
                throw new DBUserException("Refresh Error -- Data Not Found");
            }
            SetRefresh(item);
        }

        /// <summary>
        /// keyを指定し、DB情報で自分自身を再取得しロックをかける。
        /// </summary>
        /// <param name="inConnection"></param>
        public virtual void RefreshWithLock(DBConnectionBase inConnection)
        {
            // Goes through GetTBLMonthlyBillingOtherWithLock, which throws DBUserException outside
            // a transaction and reads the row with UPDLOCK.
            TBLMonthlyBillingOther item = TBLMonthlyBillingOther.GetTBLMonthlyBillingOtherWithLock(MonthlyBillingOtherID, inConnection);
            if (item == null)
            {
                throw new DBUserException("Refresh Error -- Data Not Found");
            }
            SetRefresh(item);
        }

        /// <summary>
        /// keyを指定し、DB情報で自分自身を再取得し。
        /// 再取得した情報と自分自身のupdatecountをチェックする
        /// </summary>
        /// <param name="inConnection"></param>
        public virtual bool RefreshWithCheck(DBConnectionBase inConnection)
        {
            // False means the row is missing or its update count differs from this object's. In
            // either case nothing here changes. Only equal counts let the reloaded values in.
            TBLMonthlyBillingOther item = TBLMonthlyBillingOther.GetTBLMonthlyBillingOther(MonthlyBillingOtherID, inConnection);
            if (item == null)
            {
                return false;
            }
            if (this.UpdateCount != item.UpdateCount)
            {
                return false;
            }
            SetRefresh(item);

            return true;
        }

        /// <summary>
        /// keyを指定し、DB情報で自分自身を再取得し、ロックを行う。
        /// 再取得した情報と自分自身のupdatecountをチェックする
        /// </summary>
        /// <param name="inConnection"></param>
        public virtual bool RefreshWithLockCheck(DBConnectionBase inConnection)
        {
            // Same checks as RefreshWithCheck, but the reload takes an update lock and needs an
            // open transaction.
            TBLMonthlyBillingOther item = TBLMonthlyBillingOther.GetTBLMonthlyBillingOtherWithLock(MonthlyBillingOtherID, inConnection);
            if (item == null)
            {
                return false;
            }
            if (this.UpdateCount != item.UpdateCount)
            {
                return false;
            }
            SetRefresh(item);

            return true;
        }

        /// <summary>
        /// 指定したテーブルオブジェクトより情報を展開する
        /// </summary>
        /// <param name="inTBLMonthlyBillingOther"></param>
        private void SetRefresh(TBLMonthlyBillingOther inTBLMonthlyBillingOther)
        {
            // Copies all eight column-backed properties from the reloaded object.
            MonthlyBillingOtherID = inTBLMonthlyBillingOther.MonthlyBillingOtherID;
            MonthlyBillingDetailID = inTBLMonthlyBillingOther.MonthlyBillingDetailID;
            Billing = inTBLMonthlyBillingOther.Billing;
            Information = inTBLMonthlyBillingOther.Information;
            SortKey = inTBLMonthlyBillingOther.SortKey;
            CreateTime = inTBLMonthlyBillingOther.CreateTime;
            UpdateTime = inTBLMonthlyBillingOther.UpdateTime;
            UpdateCount = inTBLMonthlyBillingOther.UpdateCount;

            // Re-expands Information so subclass fields match the reloaded row.
            SetValue();
        }

        #endregion

        #region Property

        /// <summary>
        /// 月請求・その他明細ID[U14000]
        /// </summary>
        public virtual string MonthlyBillingOtherID
        {
            get;
            // Set only by ClearRecord, SetRecord and SetRefresh. UPDATE and DELETE locate the row
            // by this key.
            private set;
        }
        /// <summary>
        /// 月請求明細ID[U14001]
        /// </summary>
        public virtual string MonthlyBillingDetailID
        {
            get;
            set;
        }
        /// <summary>
        /// 請求[U14100]
        /// </summary>
        public virtual int Billing
        {
            get;
            set;
        }
        /// <summary>
        /// 請求情報[U14200]
        /// </summary>
        protected virtual string Information
        {
            // Packed text owned by the subclass. GetValue fills it and SetValue reads it, and it
            // is written to U14200 as held.
            get;
            set;
        }
        /// <summary>
        /// ソートキー[U14300]
        /// </summary>
        public virtual string SortKey
        {
            get;
            set;
        }
        /// <summary>
        /// 作成日時[U14901]
        /// </summary>
        public virtual UTCDateTime CreateTime
        {
            get;
            // Private setters mean the audit values change only in the SQL builders, on load, on
            // refresh and in RecoverMethod.
            private set;
        }
        /// <summary>
        /// 更新日時[U14902]
        /// </summary>
        public virtual UTCDateTime UpdateTime
        {
            get;
            private set;
        }
        /// <summary>
        /// 更新回数[U14903]
        /// </summary>
        public virtual int UpdateCount
        {
            get;
            private set;
        }

        #endregion

    }
}
