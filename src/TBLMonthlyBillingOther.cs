/*
 * Gives the U14T row object six detail fields (name, remarks, unit price, unit name, quantity,
 * memo) and stores them all in the single Information column. GetValue packs the fields into a
 * six-slot BSTRX and saves its Base64Extension text, and SetValue reverses that, so the slot order
 * in both methods must match. The static lookups build SQL or take a caller's select text, pass it
 * to DBTableSQLBase.GetTBL with Creator as the row factory, and then either gather every row into
 * an array or return one row. The locking lookups refuse to run outside a transaction.
 */
using lorrevia.com.Bridge.DB;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.BCL.DB
{
    /// <summary>
    /// 月請求・その他明細 Table object
    /// </summary>
	public class TBLMonthlyBillingOther : TBLMonthlyBillingOther_Base
    {
        #region Constructor

        /// <summary>
        /// Insert用
        /// </summary>
        public TBLMonthlyBillingOther()
            : base()
        {
        }

        /// <summary>
        /// Select用
        /// </summary>
        /// <param name="inReader"></param>
        public TBLMonthlyBillingOther(DBReaderBase inReader)
            : base(inReader)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// 明細名
        /// </summary>
        public string DetailName
        {
            // Not a column of its own; it travels in slot 0 of Information.
            get;
            set;
        }
        /// <summary>
        /// 備考
        /// </summary>
        public string Remarks
        {
            get;
            set;
        }
        /// <summary>
        /// 単価
        /// </summary>
        public int UnitPrice
        {
            // Slot 2 of Information, stored as its decimal text and parsed back with int.Parse.
            get;
            set;
        }
        /// <summary>
        /// 単位名
        /// </summary>
        public string UnitName
        {
            get;
            set;
        }
        /// <summary>
        /// 数量
        /// </summary>
        public int Quantity
        {
            // Slot 4 of Information, stored as text like UnitPrice.
            get;
            set;
        }
        /// <summary>
        /// メモ
        /// </summary>
        public string Memo
        {
            get;
            set;
        }
        #endregion

        #region Method

        /// <summary>
        /// 変数のクリア
        /// </summary>
        protected override void ClearValue()
        {
            // Sets the same defaults as the empty-Information branch of SetValue, so a cleared
            // object and a row with no packed data look alike.
            DetailName = string.Empty;
            Remarks = string.Empty;
            UnitPrice = 0;
            UnitName = string.Empty;
            Quantity = 0;
            Memo = string.Empty;
        }

        /// <summary>
        /// 変数への展開
        /// </summary>
        protected override void SetValue()
        {
            // A null or empty Information means nothing was packed. The fields fall back to
            // defaults and decoding is skipped, so no slots are read.
            if (string.IsNullOrEmpty(Information))
            {
                DetailName = string.Empty;
                Remarks = string.Empty;
                UnitPrice = 0;
                UnitName = string.Empty;
                Quantity = 0;
                Memo = string.Empty;
                return;
            }

            // Decodes Information as Base64Extension text into indexed slots that mirror the
            // layout GetValue writes.
            BSTRX tempString = new BSTRX(this.Information, BSTRX.StringStyle.Base64Extension);

            DetailName = tempString[0];
            Remarks = tempString[1];
            // int.Parse throws FormatException if slot 2 is not an integer, and the same holds for
            // slot 4 below. A row loaded with such text fails during construction.
            UnitPrice = int.Parse(tempString[2]);
            UnitName = tempString[3];
            Quantity = int.Parse(tempString[4]);
            Memo = tempString[5];
        }

        /// <summary>
        /// 変数からの取得
        /// </summary>
        protected override void GetValue()
        {
            // Six slots, one per field. For example, UnitPrice 1200 becomes "1200" in slot 2, and
            // SetValue parses it back to 1200 from the same slot.
            BSTRX tempString = new BSTRX(6);
            tempString[0] = DetailName;
            tempString[1] = Remarks;
            tempString[2] = UnitPrice.ToString();
            tempString[3] = UnitName;
            tempString[4] = Quantity.ToString();
            tempString[5] = Memo;

            // Called by the base SQL builders before they read Information, so the INSERT or
            // UPDATE text carries the fields as they are at that moment.
            Information = tempString.Base64Extension;
        }

        #endregion

        #region Property sql create method

        /// <summary>
        /// 指定条件の月請求・その他明細を複数取り出す
        /// </summary>
        /// <param name="inSelect">Where句とOrder句が含まれている文字列</param>
        /// <param name="inConnection">DBコネクション</param>
        /// <returns></returns>
		public static TBLMonthlyBillingOther[] GetTBLMonthlyBillingOthers(string inSelect, DBConnectionBase inConnection)
        {
            // The caller's text goes to GetTBL unchanged, and Creator turns each reader row into a
            // TBLMonthlyBillingOther.
            return doGetTBLMonthlyBillingOthers(DBTableSQLBase.GetTBL(inSelect, inConnection, Creator));
        }
        /// <summary>
        /// 指定条件の月請求・その他明細を複数取り出す
        /// </summary>
        /// <param name="inSelect">Where句とOrder句が含まれている文字列</param>
        /// <param name="inConnection">DBコネクション</param>
        /// <param name="inCommandTimeout">コマンドタイムアウト秒</param>
        /// <returns></returns>
		public static TBLMonthlyBillingOther[] GetTBLMonthlyBillingOthers(string inSelect, DBConnectionBase inConnection, int inCommandTimeout)
        {
            return doGetTBLMonthlyBillingOthers(DBTableSQLBase.GetTBL(inSelect, inConnection, Creator, inCommandTimeout));
        }

        /// <summary>
        /// 指定月請求・その他明細IDの月請求・その他明細を取り出す
        /// </summary>
        /// <param name="inPrimaryKey">月請求・その他明細ID</param>
        /// <param name="inConnection">DBコネクション</param>
        /// <returns></returns>
		public static TBLMonthlyBillingOther GetTBLMonthlyBillingOther(string inPrimaryKey, DBConnectionBase inConnection)
        {
            // SetDBString formats the key into a SQL value. The result is null unless exactly one
            // row matches.
            return doGetTBLMonthlyBillingOther(
                        DBTableSQLBase.GetTBL(
                            string.Format("Select * From {0} Where {1} = {2}",
                                                "U14T",
                                                "U14000",
                                                SetDBString(inPrimaryKey)),
                                            inConnection, Creator));
        }
        /// <summary>
        /// 指定月請求・その他明細IDの月請求・その他明細を取り出す
        /// </summary>
        /// <param name="inPrimaryKey">月請求・その他明細ID</param>
        /// <param name="inConnection">DBコネクション</param>
        /// <param name="inCommandTimeout">コマンドタイムアウト秒</param>
        /// <returns></returns>
		public static TBLMonthlyBillingOther GetTBLMonthlyBillingOther(string inPrimaryKey, DBConnectionBase inConnection, int inCommandTimeout)
        {
            return doGetTBLMonthlyBillingOther(
                        DBTableSQLBase.GetTBL(
                            string.Format("Select * From {0} Where {1} = {2}",
                                                "U14T",
                                                "U14000",
                                                SetDBString(inPrimaryKey)),
                                            inConnection, Creator,
                                            inCommandTimeout));
        }

        /// <summary>
        /// 指定月請求・その他明細IDの月請求・その他明細を取り出し、ロックする。
        /// </summary>
        /// <param name="inPrimaryKey">月請求・その他明細ID</param>
        /// <param name="inConnection">DBコネクション</param>
        /// <returns></returns>
		public static TBLMonthlyBillingOther GetTBLMonthlyBillingOtherWithLock(string inPrimaryKey, DBConnectionBase inConnection)
        {
            // The lock is only held within a transaction, so the call is rejected with
            // DBUserException before any SQL runs when none is open.
            if (!inConnection.InTransaction)
            {
                throw new DBUserException("Transaction Error");
            }

            // The UPDLOCK hint takes update locks on the row read, which blocks other update-lock
            // readers of that row until the transaction ends.
            return doGetTBLMonthlyBillingOther(
                        DBTableSQLBase.GetTBL(
                            string.Format("Select * From {0} with (UPDLOCK) Where {1} = {2}",
                                                "U14T",
                                                "U14000",
                                                SetDBString(inPrimaryKey)),
                                            inConnection, Creator));
        }
        /// <summary>
        /// 指定月請求・その他明細IDの月請求・その他明細を取り出し、ロックする。
        /// </summary>
        /// <param name="inPrimaryKey">月請求・その他明細ID</param>
        /// <param name="inConnection">DBコネクション</param>
        /// <param name="inCommandTimeout">コマンドタイムアウト秒</param>
        /// <returns></returns>
		public static TBLMonthlyBillingOther GetTBLMonthlyBillingOtherWithLock(string inPrimaryKey, DBConnectionBase inConnection, int inCommandTimeout)
        {
            if (!inConnection.InTransaction)
            {
                throw new DBUserException("Transaction Error");
            }

            return doGetTBLMonthlyBillingOther(
                        DBTableSQLBase.GetTBL(
                            string.Format("Select * From {0} with (UPDLOCK) Where {1} = {2}",
                                                "U14T",
                                                "U14000",
                                                SetDBString(inPrimaryKey)),
                                            inConnection, Creator,
                                            inCommandTimeout));
        }


        /// <summary>
        /// 指定条件の月請求・その他明細を複数取り出す
        /// </summary>
        /// <param name="inSelect">Where句とOrder句が含まれている文字列</param>
        /// <param name="inRowNumber">行数</param>
        /// <param name="inOffset">ずらし数</param>
        /// <param name="inConnection">DBコネクション</param>
        /// <returns></returns>
		public static TBLMonthlyBillingOther[] GetTBLMonthlyBillingOthersPage(string inSelect, int inRowNumber, int inOffset, DBConnectionBase inConnection)
        {
            // Same as GetTBLMonthlyBillingOthers, with the row count and offset passed to GetTBL
            // as well.
            return doGetTBLMonthlyBillingOthers(DBTableSQLBase.GetTBL(inSelect, inRowNumber, inOffset, inConnection, Creator));
        }
        /// <summary>
        /// 指定条件の月請求・その他明細を複数取り出す
        /// </summary>
        /// <param name="inSelect">Where句とOrder句が含まれている文字列</param>
        /// <param name="inRowNumber">行数</param>
        /// <param name="inOffset">ずらし数</param>
        /// <param name="inConnection">DBコネクション</param>
        /// <param name="inCommandTimeout">コマンドタイムアウト秒</param>
        /// <returns></returns>
		public static TBLMonthlyBillingOther[] GetTBLMonthlyBillingOthersPage(string inSelect, int inRowNumber, int inOffset, DBConnectionBase inConnection, int inCommandTimeout)
        {
            return doGetTBLMonthlyBillingOthers(DBTableSQLBase.GetTBL(inSelect, inRowNumber, inOffset, inConnection, Creator, inCommandTimeout));
        }

        /// <summary>
        /// 複数レコードを取り出した時の内部メソッド
        /// </summary>
        /// <param name="inTableBases">取り出した月請求・その他明細</param>
        /// <returns></returns>
        private static TBLMonthlyBillingOther[] doGetTBLMonthlyBillingOthers(DBTableBase[] inTableBases)
        {
            System.Collections.Generic.List<TBLMonthlyBillingOther> tempClassTBL = new System.Collections.Generic.List<TBLMonthlyBillingOther>();

            // The foreach casts each element to TBLMonthlyBillingOther. Elements come from
            // Creator, which builds only that type; any other type would throw
            // InvalidCastException. An empty input gives an empty array, not null.
            foreach (TBLMonthlyBillingOther item in inTableBases)
            {
                tempClassTBL.Add(item);
            }

            return tempClassTBL.ToArray();
        }
        /// <summary>
        /// 一つのレコードを取り出した時の内部メソッド
        /// </summary>
        /// <param name="inTableBases">取り出した月請求・その他明細</param>
        /// <returns></returns>
        private static TBLMonthlyBillingOther doGetTBLMonthlyBillingOther(DBTableBase[] inTableBases)
        {
            // Zero rows and more than one row both return null, so callers cannot tell a missing
            // key from a duplicate.
            if (inTableBases.Length == 1)
            {
                return (TBLMonthlyBillingOther)inTableBases[0];
            }
            return null;
        }

        /// <summary>
        /// TBLMonthlyBillingOtherのデリゲートメソッド
        /// </summary>
        /// <param name="inReader"></param>
        /// <returns></returns>
        private static TBLMonthlyBillingOther Creator(DBReaderBase inReader)
        {
            // Passed to GetTBL as the factory for each row. The reader constructor loads the
            // columns and then unpacks Information through SetValue.
            return new TBLMonthlyBillingOther(inReader);
        }
        #endregion
    }
}
