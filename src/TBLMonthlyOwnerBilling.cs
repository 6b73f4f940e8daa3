using System;
using System.Collections.Generic;
using System.Linq;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.BCL.DB
{
    /// <summary>
    /// 月次請求情報を表すクラスです。
    ///
    /// <example>
    /// 月次請求情報を照会する処理：
    /// <code>
    /// using System;
    /// 
    /// using lorrevia.com.BCL.DB;
    /// 
    /// class Sample
    /// {
    ///     static void GetOwnerBilling(BCLDBConnect connect)
    ///     {
    ///     	// 請求情報を取得する
    ///     	ExecDate execDate = new ExecDate(connect, "ExecuteBilling", true);
    ///     	TBLMonthlyOwnerBilling[] allBillings
    ///     		= TBLMonthlyOwnerBilling.GetTBLMonthlyOwnerBillings(
    ///     			"SELECT * FROM U11T ORDER BY U11000", connect);
    ///     	TBLMonthlyOwnerBilling[] CurrentBillings
    ///     		= TBLMonthlyOwnerBilling.GetTBLMonthlyOwnerBillings(
    ///     			"SELECT * FROM U11T WHERE U11201 = " + SetDBString(execDate.CurrentYearMonth)
    ///     			+ " ORDER BY U11201", connect);
    /// 
    ///     	// 画面に表示する
    ///     	foreach (TBLMonthlyOwnerBilling billing in allBillings) {
    ///     		Console.Out.WriteLine(billing.MonthlyOwnerBillingID);
    ///     	}
    /// 
    ///     	// 返却する
    ///     	return;
    ///     }
    /// }
    /// </code>
    /// </example>
    /// </summary>
    public class TBLMonthlyOwnerBilling : TBLMonthlyOwnerBilling_Base
    {
        #region Public Methods

        /// <summary>
        /// 
        /// 月次請求情報を削除します。
        /// 
        /// </summary>
        /// <param name="inBCLDBConnect">
        /// 
        /// BCLDBConnect
        /// 
        /// </param>
        /// <param name="inYYYYMM">
        /// 
        /// 対象年月
        /// 
        /// </param>
        /// <param name="outDeleteU11T">
        /// 
        /// 月次請求情報
        /// 
        /// </param>
        /// <param name="outDeleteU12T">
        /// 
        /// 月次請求部署別明細情報
        /// 
        /// </param>
        /// <param name="outDeleteU13T">
        /// 
        /// 月次請求部署別作業者明細情報
        /// 
        /// </param>
        /// <param name="outDeleteU14T">
        /// 
        /// 月次請求部署別ログ別明細情報
        /// 
        /// </param>
        /// <returns>
        /// 
        /// 処理結果
        /// true: 正常　false: 異常
        /// 
        /// </returns>
        /// <overloads>
        /// 月次請求情報を削除します。
        /// </overloads>
        public static bool DeleteMonth(BCLDBConnect inBCLDBConnect, string inYYYYMM,
            out int outDeleteU11T, out int outDeleteU12T, out int outDeleteU13T, out int outDeleteU14T)
        {
            outDeleteU11T = 0;
            outDeleteU12T = 0;
            outDeleteU13T = 0;
            outDeleteU14T = 0;

            // The month's owner rows are read under an exclusive table lock so the set being
            // deleted is fixed for the read; the counters start at zero so a false return reports
            // nothing deleted.
            TBLMonthlyOwnerBilling[] billings
                = TBLMonthlyOwnerBilling.GetTBLMonthlyOwnerBillings(
                    string.Format("Select * From U11T with (TABLOCKX) Where U11201 = {0}", SetDBString(inYYYYMM)), inBCLDBConnect);
            // An empty month returns false with every count at zero, so callers cannot tell
            // "nothing to delete" from a failure by the counts alone.
            if (billings.Length == 0) {
                return false;
            }
            // Each owner billing gets its own transaction, so a failure partway leaves earlier
            // owners committed and deleted while later ones remain.
            foreach (TBLMonthlyOwnerBilling tblMonthlyOwnerBilling in billings) {
                inBCLDBConnect.BeginTransaction();
                // A failure rolls this owner's transaction back, so no lock or open transaction
                // is left on the connection.
                try {
                    // Detail rows are fetched inside the transaction so their child deletes and the
                    // detail delete commit together with the owner row.
                    TBLMonthlyBillingDetail[] monthlyBillingDetails
                        = TBLMonthlyBillingDetail.GetTBLMonthlyBillingDetails(
                        string.Format("Select * From U12T Where U12001 = {0}", SetDBString(tblMonthlyOwnerBilling.MonthlyOwnerBillingID)), inBCLDBConnect);
                    // U13T and U14T rows are removed before their U12T detail row, and every detail
                    // before the owner row, so no child row is left pointing at a deleted parent.
                    foreach (TBLMonthlyBillingDetail tblMonthlyBillingDetail in monthlyBillingDetails) {
                        // The counts add the rows each statement reports, so a detail with no worker
                        // rows adds zero here.
                        outDeleteU13T
                            += DBTableSQLBase.ExecuteNonQuery(
                            string.Format("Delete From U13T Where U13001 = {0}", SetDBString(tblMonthlyBillingDetail.MonthlyBillingDetailID)), inBCLDBConnect);
                        outDeleteU14T
                            += DBTableSQLBase.ExecuteNonQuery(
                                string.Format("Delete From U14T Where U14001 = {0}", SetDBString(tblMonthlyBillingDetail.MonthlyBillingDetailID)), inBCLDBConnect);
                        // Delete goes through the optimistic check on the update counter, so a detail
                        // changed since it was read is not matched by the delete statement.
                        tblMonthlyBillingDetail.Delete(inBCLDBConnect);
                        // This counts detail objects processed, not rows the delete statement
                        // reported, unlike the U13T and U14T counts.
                        outDeleteU12T++;
                    }
                    // The owner row is deleted last, after all its details, and shares the same
                    // optimistic counter check.
                    tblMonthlyOwnerBilling.Delete(inBCLDBConnect);
                    outDeleteU11T++;
                } catch {
                    inBCLDBConnect.RollbackTransaction();
                    throw;
                }
                inBCLDBConnect.CommitTransaction();
            }
            return true;
        }
        #endregion

        #region Costmove Public Methods
        /// <summary>
        /// BillingCD doubles as cost-move storage: a value starting with this marker holds
        /// cost-move settings, any other value is a plain billing code.
        /// </summary>
        private const string c_CostMove = "#costmove";

        /// <summary>
        /// 
        /// コストムーブ設定のセッタ
        /// 
        /// </summary>
        /// <param name="inCostMove">
        /// 
        /// コストムーブ設定情報
        /// 
        /// </param>
        /// <overloads>
        /// 
        /// コストムーブ設定のセッタメソッド
        /// 
        /// </overloads>
        public void SetCostMove(CostMove inCostMove)
        {
            // A disabled cost move is stored as the bare marker alone, which GetCostMove reads
            // back as Disable = true.
            if (inCostMove.Disable) {
                this.BillingCD = c_CostMove;
                return;
            }
            // Three fields are packed in a fixed order; GetCostMove reads indexes 0 to 2 in the
            // same order, so both must change together.
            BSTRX tagBSTRX = new BSTRX(3);
            // #costmove
            {
                tagBSTRX[0] = inCostMove.DepartmentName;
                tagBSTRX[1] = inCostMove.DestinationNumber;
                tagBSTRX[2] = inCostMove.CostCenterNumber;
            }
            // The packed fields follow the marker directly; GetCostMove strips exactly the marker
            // length before unpacking.
            this.BillingCD = c_CostMove + tagBSTRX.Plain;
        }

        /// <summary>
        /// 
        /// コストムーブ設定のゲッタ
        ///
        /// </summary>
        /// <returns>
        /// 
        /// コストムーブ設定情報
        /// 
        /// </returns>
        /// <overloads>
        /// 
        /// コストムーブ設定のゲッタメソッド
        /// 
        /// </overloads>
        public CostMove GetCostMove()
        {
            CostMove costmove = new CostMove();
            // A code without the marker is treated as a plain billing code and returned as the
            // destination number with cost move enabled.
            if (!this.BillingCD.StartsWith(c_CostMove)) {
                costmove.Disable = false;
                costmove.DestinationNumber = BillingCD;
                return costmove;
            }
            // The bare marker with nothing after it means cost move is disabled; the other fields
            // stay at their defaults.
            if (this.BillingCD == c_CostMove) {
                costmove.Disable = true;
                return costmove;
            }
            // The text after the marker is unpacked with the same Plain style SetCostMove packs
            // with.
            BSTRX tagBSTRX
                = new BSTRX(this.BillingCD.Substring(c_CostMove.Length), BSTRX.StringStyle.Plain);
            {
                costmove.Disable = false;
                costmove.DepartmentName = tagBSTRX[0];
                costmove.DestinationNumber = tagBSTRX[1];
                costmove.CostCenterNumber = tagBSTRX[2];
            }
            return costmove;
        }
        #endregion

        #region Constructors

        /// <summary>
        /// 
        /// デフォルトコンストラクタ
        /// 
        /// </summary>
        /// <overloads>
        /// 
        /// デフォルトコンストラクタ
        /// 
        /// </overloads>
        public TBLMonthlyOwnerBilling()
            : base()
        {
        }

        /// <summary>
        /// 
        /// レコード取得型コンストラクタ
        /// 
        /// </summary>
        /// <param name="inReader">
        /// 
        /// DBReaderBase
        /// 
        /// </param>
        /// <overloads>
        /// 
        /// レコード取得型コンストラクタ
        /// 
        /// </overloads>
        public TBLMonthlyOwnerBilling(DBReaderBase inReader)
            : base(inReader)
        {
        }

        /// <summary>
        /// 
        /// エンコードオブジェクト取得型コンストラクタ
        /// 
        /// </summary>
        /// <param name="inEncodedObject">
        /// 
        /// エンコードオブジェクト
        /// 
        /// </param>
        /// <overloads>
        /// 
        /// エンコードオブジェクト取得型コンストラクタ
        /// 
        /// </overloads>
        public TBLMonthlyOwnerBilling(string inEncodedObject)
            : base(inEncodedObject)
        {
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// 
        /// 月次請求情報を取得する
        /// 
        /// </summary>
        /// <param name="inSelect">
        /// 
        /// SELECT文
        /// 
        /// </param>
        /// <param name="inConnection">
        /// 
        /// データベースコネクション
        /// 
        /// </param>
        /// <returns>
        /// 
        /// 月次請求情報
        /// 
        /// </returns>
        /// <overloads>
        /// 
        /// 月次請求情報を取得する
        /// 
        /// </overloads>
        public static TBLMonthlyOwnerBilling[] GetTBLMonthlyOwnerBillings(string inSelect, DBConnectionBase inConnection)
        {
            // Rows are built through Creator, so every element returned is a
            // TBLMonthlyOwnerBilling and the cast in doGetTBLMonthlyOwnerBillings holds.
            return doGetTBLMonthlyOwnerBillings(
                DBTableSQLBase.GetTBL(inSelect, inConnection, new DBTableBase.NewObjectDelegate(Creator)));
        }

        /// <summary>
        /// 
        /// 月次請求情報を取得する(タイムアウト値指定バージョン)
        /// 
        /// </summary>
        /// <param name="inSelect">
        /// 
        /// SELECT文
        /// 
        /// </param>
        /// <param name="inConnection">
        /// 
        /// データベースコネクション
        /// 
        /// </param>
        /// <param name="inCommandTimeout">
        /// 
        /// データベース操作タイムアウト値(秒)
        /// 
        /// </param>
        /// <returns>
        /// 
        /// 月次請求情報
        /// 
        /// </returns>
        /// <overloads>
        /// 
        /// 月次請求情報を取得する(タイムアウト値指定バージョン)
        /// 
        /// </overloads>
        public static TBLMonthlyOwnerBilling[] GetTBLMonthlyOwnerBillings(string inSelect, DBConnectionBase inConnection, int inCommandTimeout)
        {
            return doGetTBLMonthlyOwnerBillings(
                DBTableSQLBase.GetTBL(inSelect, inConnection, new DBTableBase.NewObjectDelegate(Creator), inCommandTimeout));
        }

        /// <summary>
        /// 
        /// 月次請求情報を取得する
        /// 
        /// </summary>
        /// <param name="inPrimaryKey">
        /// 
        /// 月次請求情報ID
        /// 
        /// </param>
        /// <param name="inConnection">
        /// 
        /// データベースコネクション
        /// 
        /// </param>
        /// <returns>
        /// 
        /// 月次請求情報
        /// 
        /// </returns>
        /// <overloads>
        /// 
        /// 月次請求情報を取得する
        /// 
        /// </overloads>
        public static TBLMonthlyOwnerBilling GetTBLMonthlyOwnerBilling(string inPrimaryKey, DBConnectionBase inConnection)
        {
            // Returns null unless exactly one row matches the key.
            return doGetTBLMonthlyOwnerBilling(
                DBTableSQLBase.GetTBL(
                    string.Format("Select * From {0} Where {1} = {2}", "U11T", "U11000", SetDBString(inPrimaryKey)), inConnection, new DBTableBase.NewObjectDelegate(Creator)));
        }

        /// <summary>
        /// 
        /// 月次請求情報を取得する(タイムアウト値指定バージョン)
        /// 
        /// </summary>
        /// <param name="inPrimaryKey">
        /// 
        /// 月次請求情報ID
        /// 
        /// </param>
        /// <param name="inConnection">
        /// 
        /// データベースコネクション
        /// 
        /// </param>
        /// <param name="inCommandTimeout">
        /// 
        /// データベース操作タイムアウト値(秒)
        /// 
        /// </param>
        /// <returns>
        /// 
        /// 月次請求情報
        /// 
        /// </returns>
        /// <overloads>
        /// 
        /// 月次請求情報を取得する(タイムアウト値指定バージョン)
        /// 
        /// </overloads>
        public static TBLMonthlyOwnerBilling GetTBLMonthlyOwnerBilling(string inPrimaryKey, DBConnectionBase inConnection, int inCommandTimeout)
        {
            return doGetTBLMonthlyOwnerBilling(
                DBTableSQLBase.GetTBL(
                    string.Format("Select * From {0} Where {1} = {2}", "U11T", "U11000", SetDBString(inPrimaryKey)), inConnection, new DBTableBase.NewObjectDelegate(Creator), inCommandTimeout));
        }

        /// <summary>
        /// 
        /// 月次請求情報を排他オプション付きで取得する
        /// 
        /// </summary>
        /// <param name="inPrimaryKey">
        /// 
        /// 月次請求情報ID
        /// 
        /// </param>
        /// <param name="inConnection">
        /// 
        /// データベースコネクション
        /// 
        /// </param>
        /// <returns>
        /// 
        /// 月次請求情報
        /// 
        /// </returns>
        /// <overloads>
        /// 
        /// 月次請求情報を排他オプション付きで取得する
        /// 
        /// </overloads>
        public static TBLMonthlyOwnerBilling GetTBLMonthlyOwnerBillingWithLock(string inPrimaryKey, DBConnectionBase inConnection)
        {
            // UPDLOCK holds only until the transaction ends, so a lock read outside a transaction
            // is refused instead of releasing at once.
            if (!inConnection.InTransaction) {
                throw new DBUserException("Transaction Error");
            }
            // The update lock keeps other writers off this row until the caller commits or rolls
            // back.
            return doGetTBLMonthlyOwnerBilling(
                DBTableSQLBase.GetTBL(
                    string.Format("Select * From {0} with (UPDLOCK) Where {1} = {2}", "U11T", "U11000", SetDBString(inPrimaryKey)), inConnection, new DBTableBase.NewObjectDelegate(Creator)));
        }

        /// <summary>
        /// 
        /// 月次請求情報を排他オプション付きで取得する(タイムアウト値指定バージョン)
        /// 
        /// </summary>
        /// <param name="inPrimaryKey">
        /// 
        /// 月次請求情報ID
        /// 
        /// </param>
        /// <param name="inConnection">
        /// 
        /// データベースコネクション
        /// 
        /// </param>
        /// <param name="inCommandTimeout">
        /// 
        /// データベース操作タイムアウト値(秒)
        /// 
        /// </param>
        /// <returns>
        /// 
        /// 月次請求情報
        /// 
        /// </returns>
        /// <overloads>
        /// 
        /// 月次請求情報を排他オプション付きで取得する(タイムアウト値指定バージョン)
        /// 
        /// </overloads>
        public static TBLMonthlyOwnerBilling GetTBLMonthlyOwnerBillingWithLock(string inPrimaryKey, DBConnectionBase inConnection, int inCommandTimeout)
        {
            // Same transaction rule as the overload without a timeout.
            if (!inConnection.InTransaction) {
                throw new DBUserException("Transaction Error");
            }
            return doGetTBLMonthlyOwnerBilling(
                DBTableSQLBase.GetTBL(
                    string.Format("Select * From {0} with (UPDLOCK) Where {1} = {2}", "U11T", "U11000", SetDBString(inPrimaryKey)), inConnection, new DBTableBase.NewObjectDelegate(Creator), inCommandTimeout));
        }

        /// <summary>
        /// 
        /// 月次請求情報を取得する
        /// 
        /// </summary>
        /// <param name="inSelect">
        /// 
        /// データベース選択文
        /// 
        /// </param>
        /// <param name="inRowNumber">
        /// 
        /// 行数
        /// 
        /// </param>
        /// <param name="inOffset">
        /// 
        /// オフセット行数
        /// 
        /// </param>
        /// <param name="inConnection">
        /// 
        /// DBコネクション
        /// 
        /// </param>
        /// <returns>
        /// 
        /// 月次請求情報、ページ形式
        /// 
        /// </returns>
        /// <overloads>
        /// 
        /// 月次請求情報を取得する
        /// 
        /// </overloads>
        public static TBLMonthlyOwnerBilling[] GetTBLMonthlyOwnerBillingsPage(string inSelect, int inRowNumber, int inOffset, DBConnectionBase inConnection)
        {
            // inRowNumber and inOffset select one page from the rows inSelect returns; paging is
            // done by GetTBL.
            return doGetTBLMonthlyOwnerBillings(
                DBTableSQLBase.GetTBL(inSelect, inRowNumber, inOffset, inConnection, new DBTableBase.NewObjectDelegate(Creator)));
        }

        /// <summary>
        /// 
        /// 月次請求情報を指定したタイムアウト時間で取得する
        /// 
        /// </summary>
        /// <param name="inSelect">
        /// 
        /// データベース選択文
        /// 
        /// </param>
        /// <param name="inRowNumber">
        /// 
        /// 行数
        /// 
        /// </param>
        /// <param name="inOffset">
        /// 
        /// オフセット行数
        /// 
        /// </param>
        /// <param name="inConnection">
        /// 
        /// DBコネクション
        /// 
        /// </param>
        /// <param name="inCommandTimeout">
        /// 
        /// データベース操作タイムアウト値(秒)
        /// 
        /// </param>
        /// <returns>
        /// 
        /// 月次請求情報、ページ形式
        /// 
        /// </returns>
        /// <overloads>
        /// 
        /// 月次請求情報を指定したタイムアウト時間で取得する
        /// 
        /// </overloads>
        public static TBLMonthlyOwnerBilling[] GetTBLMonthlyOwnerBillingsPage(string inSelect, int inRowNumber, int inOffset, DBConnectionBase inConnection, int inCommandTimeout)
        {
            return doGetTBLMonthlyOwnerBillings(
                DBTableSQLBase.GetTBL(inSelect, inRowNumber, inOffset, inConnection, new DBTableBase.NewObjectDelegate(Creator), inCommandTimeout));
        }
        #endregion

        #region Private Methods

        private static TBLMonthlyOwnerBilling[] doGetTBLMonthlyOwnerBillings(DBTableBase[] inTableBases)
        {
            List<TBLMonthlyOwnerBilling> tagList = new List<TBLMonthlyOwnerBilling>();
            foreach (DBTableBase dbTableBase in inTableBases) {
                tagList.Add((TBLMonthlyOwnerBilling)dbTableBase);
            }
            return tagList.ToArray();
        }

        private static TBLMonthlyOwnerBilling doGetTBLMonthlyOwnerBilling(DBTableBase[] inTableBases)
        {
            // Zero rows and more than one row both yield null, so a caller cannot tell a missing
            // key from a duplicate.
            if (inTableBases.Length == 1) {
                return (TBLMonthlyOwnerBilling)inTableBases[0];
            }
            return null;
        }

        /// <summary>
        /// Row factory handed to GetTBL so the rows it builds are of this derived type.
        /// </summary>
        private static TBLMonthlyOwnerBilling Creator(DBReaderBase inReader)
        {
            return new TBLMonthlyOwnerBilling(inReader);
        }

        #endregion
    }
}
