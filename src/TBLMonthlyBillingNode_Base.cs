/*
 * Holds one row of table U13T as properties and hands the base class five callbacks through
 * SetInterface: builders for INSERT, UPDATE and DELETE text, a record clear, and a rollback. Each
 * SQL builder first calls GetValue so a subclass can pack its own fields into Information. It then
 * snapshots the update count and both timestamps before changing them, so RecoverMethod can put
 * them back. UPDATE and DELETE match on the key and the pre-change count, so a stale copy touches
 * no row. Rows arrive through SetRecord or SetRefresh, and both end with SetValue so the subclass
 * can unpack Information.
 */
using System;
using lorrevia.com.Bridge.DB;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.BCL.DB
{
    /// <summary>
    /// 月請求 ツリー部品(月請求ID、月請求明細ID、請求)TBLMonthlyBillingNodeベースクラス
    /// </summary>
    public class TBLMonthlyBillingNode_Base : DBTableSQL
    {
        #region Constructor

        /// <summary>
        /// Used for a new row. The callbacks are registered before Clear runs, so the base class
        /// already holds them when Clear is called.
        /// </summary>
        public TBLMonthlyBillingNode_Base()
        {
            SetInterface(InsertSQL, UpdateSQL, DeleteSQL, ClearRecord, RecoverMethod);
            Clear();
        }

        /// <summary>
        /// Used for a row read from the database. After the same setup as the parameterless
        /// constructor, SetRecord copies the reader's columns over whatever Clear left, so the
        /// loaded values win.
        /// </summary>
        public TBLMonthlyBillingNode_Base(DBReaderBase inReader)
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
            // Each clear takes a key from GUID.GetGUID rather than keeping the previous one.
            MonthlyBillingNodeID = GUID.GetGUID();
            MonthlyBillingDetailID = string.Empty;
            BillingNodeType = BillingNodeTypeCode.Agent;
            Billing = 0;
            // InsertSQL later replaces both times with the current time but writes UpdateCount as
            // it stands, so a new row starts with a count of 0.
            CreateTime = UTCDateTime.InitialDateTime;
            UpdateTime = UTCDateTime.InitialDateTime;
            UpdateCount = 0;

            // Subclass hook for resetting the fields it keeps inside Information; in this class it
            // does nothing.
            ClearValue();
        }

        /// <summary>
        /// リカバ用変数
        /// </summary>
        private int RecoverUpCount;
        /// <summary>
        /// All three are overwritten at the start of every SQL builder, so they hold the values
        /// from just before the most recent InsertSQL, UpdateSQL or DeleteSQL.
        /// </summary>
        private UTCDateTime RecoverCreateDate;
        private UTCDateTime RecoverUpDateDate;

        /// <summary>
        /// Insert文の作成
        /// </summary>
        /// <returns></returns>
        protected virtual string InsertSQL()
        {

            // GetValue must come first: it is the subclass hook that writes its fields into
            // Information, and the statement below reads Information.
            GetValue();

            // Snapshot taken before the timestamps change, so RecoverMethod can undo the stamping
            // below.
            RecoverUpCount = UpdateCount;
            RecoverCreateDate = new UTCDateTime(CreateTime.DateTime);
            RecoverUpDateDate = new UTCDateTime(UpdateTime.DateTime);

            CreateTime = UTCDateTime.NowDateTime;
            // UpdateTime is built from CreateTime's DateTime rather than from a second clock read,
            // so both columns of a new row carry the same instant.
            UpdateTime = new UTCDateTime(CreateTime.DateTime);
            // The column list and the value list must stay in the same order: key, detail ID, node
            // type as its int value, billing, Information, NodeCD_Sort, the two times and the
            // count.
            return "INSERT INTO U13T (U13000,U13001,U13011,U13101,U13200,U13300,U13901,U13902,U13903) VALUES ("
                            + SetDBString(MonthlyBillingNodeID) + ","
                            + SetDBString(MonthlyBillingDetailID) + ","
                            + SetDBInt((int)BillingNodeType) + ","
                            + SetDBInt(Billing) + ","
                            + SetDBString(Information) + ","
                            + SetDBString(NodeCD_Sort) + ","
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

            // For example, with UpdateCount 3 the statement sets U13903 to 4 but matches only
            // where U13903 is still 3 (RecoverUpCount). If another writer has already moved it to
            // 4, no row is updated.
            UpdateCount++;
            UpdateTime = UTCDateTime.NowDateTime;
            // CreateTime is written back as held, so an update keeps the row's creation time.
            return "UPDATE U13T SET "
                             + "U13001=" + SetDBString(MonthlyBillingDetailID) + ","
                             + "U13011=" + SetDBInt((int)BillingNodeType) + ","
                             + "U13101=" + SetDBInt(Billing) + ","
                             + "U13200=" + SetDBString(Information) + ","
                             + "U13300=" + SetDBString(NodeCD_Sort) + ","
                             + "U13901=" + SetDBUTCDateTime(CreateTime) + ","
                             + "U13902=" + SetDBUTCDateTime(UpdateTime) + ","
                             + "U13903=" + SetDBInt(UpdateCount)
                             + " WHERE U13000 = " + SetDBString(MonthlyBillingNodeID)
                             + " AND U13903 = " + SetDBInt(RecoverUpCount);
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

            // The count is bumped even though the row is removed. The WHERE clause uses the
            // snapshot, so a delete, like an update, only hits a row whose count still equals the
            // one this object read. UpdateTime is left unchanged.
            UpdateCount++;
            return "DELETE FROM U13T "
                            + " WHERE U13000 = " + SetDBString(MonthlyBillingNodeID)
                            + " AND U13903 = " + SetDBInt(RecoverUpCount);
        }

        /// <summary>
        /// 取り出しレコード展開
        /// </summary>
        /// <param name="inReader">リーダーオブジェクト</param>
        protected virtual void SetRecord(DBReaderBase inReader)
        {
            MonthlyBillingNodeID = inReader.GetDBString("U13000");
            MonthlyBillingDetailID = inReader.GetDBString("U13001");
            // U13011 is cast straight to BillingNodeTypeCode; an int with no matching enum member
            // still casts without error.
            BillingNodeType = (BillingNodeTypeCode)inReader.GetDBInt("U13011");
            Billing = inReader.GetDBInt("U13101");
            Information = inReader.GetDBString("U13200");
            // Only U13300 is read through GetDBString_Null, with string.Empty as its fallback,
            // unlike the other text columns.
            NodeCD_Sort = inReader.GetDBString_Null("U13300", string.Empty);
            CreateTime = inReader.GetDBUTCDateTime("U13901");
            UpdateTime = inReader.GetDBUTCDateTime("U13902");
            UpdateCount = inReader.GetDBInt("U13903");

            // SetValue runs last so a subclass can decode Information once every column is in
            // place.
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
            // Restores only the three audit values saved by the latest SQL builder. Other
            // properties, Information included, are not rolled back. New UTCDateTime objects are
            // built from the saved DateTime values.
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
            // Looks up the row by this object's current key. A missing row throws DBUserException
            // instead of leaving the old values in place.
            TBLMonthlyBillingNode item = TBLMonthlyBillingNode.GetTBLMonthlyBillingNode(MonthlyBillingNodeID, inConnection);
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
            // Same as Refresh, but the reload goes through GetTBLMonthlyBillingNodeWithLock.
            TBLMonthlyBillingNode item = TBLMonthlyBillingNode.GetTBLMonthlyBillingNodeWithLock(MonthlyBillingNodeID, inConnection);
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
            // Returns false and leaves this object unchanged when the row is gone or its update
            // count differs from the one held here. The reloaded values are copied in only when
            // the counts are equal.
            TBLMonthlyBillingNode item = TBLMonthlyBillingNode.GetTBLMonthlyBillingNode(MonthlyBillingNodeID, inConnection);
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
            // Locking variant of RefreshWithCheck, with the same two false cases.
            TBLMonthlyBillingNode item = TBLMonthlyBillingNode.GetTBLMonthlyBillingNodeWithLock(MonthlyBillingNodeID, inConnection);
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
        /// <param name="inTBLMonthlyBillingNode"></param>
        private void SetRefresh(TBLMonthlyBillingNode inTBLMonthlyBillingNode)
        {
            // Copies every column-backed property from the loaded object, then SetValue re-expands
            // Information for the subclass.
            MonthlyBillingNodeID = inTBLMonthlyBillingNode.MonthlyBillingNodeID;
            MonthlyBillingDetailID = inTBLMonthlyBillingNode.MonthlyBillingDetailID;
            BillingNodeType = inTBLMonthlyBillingNode.BillingNodeType;
            Billing = inTBLMonthlyBillingNode.Billing;
            Information = inTBLMonthlyBillingNode.Information;
            NodeCD_Sort = inTBLMonthlyBillingNode.NodeCD_Sort;
            CreateTime = inTBLMonthlyBillingNode.CreateTime;
            UpdateTime = inTBLMonthlyBillingNode.UpdateTime;
            UpdateCount = inTBLMonthlyBillingNode.UpdateCount;

            SetValue();
        }

        #endregion

        #region Property

        /// <summary>
        /// 月請求ID[U13000]
        /// </summary>
        public virtual string MonthlyBillingNodeID
        {
            get;
            // The key is assigned only in ClearRecord, SetRecord and SetRefresh. UPDATE and DELETE
            // use it to find the row.
            private set;
        }
        /// <summary>
        /// 月請求明細ID[U13001]
        /// </summary>
        public virtual string MonthlyBillingDetailID
        {
            get;
            set;
        }
        /// <summary>
        /// 請求先区分[U13011]
        /// </summary>
        public virtual BillingNodeTypeCode BillingNodeType
        {
            get;
            set;
        }
        /// <summary>
        /// 請求[U13101]
        /// </summary>
        public virtual int Billing
        {
            get;
            set;
        }
        /// <summary>
        /// 請求情報[U13200]
        /// </summary>
        protected virtual string Information
        {
            // Protected packed text that subclasses fill in GetValue and read in SetValue. It is
            // written to U13200 exactly as held.
            get;
            set;
        }
        /// <summary>
        /// 請求ノード区分「代理店統括部門「代理店支店部門」「顧客」[U13300]
        /// </summary>
        public string NodeCD_Sort
        {
            get;
            set;
        }
        /// <summary>
        /// 作成日時[U13901]
        /// </summary>
        public virtual UTCDateTime CreateTime
        {
            get;
            // The private setters keep the audit values under this class's control. They change
            // only in the SQL builders, on load, on refresh and in RecoverMethod.
            private set;
        }
        /// <summary>
        /// 更新日時[U13902]
        /// </summary>
        public virtual UTCDateTime UpdateTime
        {
            get;
            private set;
        }
        /// <summary>
        /// 更新回数[U13903]
        /// </summary>
        public virtual int UpdateCount
        {
            get;
            private set;
        }

        #endregion

    }
}
