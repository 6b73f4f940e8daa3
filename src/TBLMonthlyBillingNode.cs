/*
 * Reads single rows of U13T as TBLMonthlyBillingNode objects; the column mapping and the SQL
 * builders come from TBLMonthlyBillingNode_Base. Both lookups format a select on the key column
 * U13000 and pass it, together with Creator, to DBTableSQLBase.GetTBL. The result is kept only
 * when exactly one row comes back. The locking variant needs an open transaction on the
 * connection.
 */
using lorrevia.com.Bridge.DB;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.BCL.DB
{
    /// <summary>
    /// 月請求 ツリー部品 Table object
    /// </summary>
    public class TBLMonthlyBillingNode : TBLMonthlyBillingNode_Base
    {
        #region Constructor

        /// <summary>
        /// Insert用
        /// </summary>
        public TBLMonthlyBillingNode()
            : base()
        {
        }

        /// <summary>
        /// Select用
        /// </summary>
        /// <param name="inReader"></param>
        public TBLMonthlyBillingNode(DBReaderBase inReader)
            : base(inReader)
        {
        }

        #endregion

        #region Property sql create method

        /// <summary>
        /// 指定月請求ツリー部品IDの月請求ツリー部品を取り出す
        /// </summary>
        /// <param name="inPrimaryKey">月請求ツリー部品ID</param>
        /// <param name="inConnection">DBコネクション</param>
        /// <returns></returns>
        public static TBLMonthlyBillingNode GetTBLMonthlyBillingNode(string inPrimaryKey, DBConnectionBase inConnection)
        {
            // The key is quoted through SetDBString; when zero rows come back, or more than one,
            // the caller receives null.
            return doGetTBLMonthlyBillingNode(
                        DBTableSQLBase.GetTBL(
                            string.Format("Select * From {0} Where {1} = {2}",
                                                "U13T",
                                                "U13000",
                                                SetDBString(inPrimaryKey)),
                                            inConnection, Creator));
        }

        /// <summary>
        /// 指定月請求ツリー部品IDの月請求ツリー部品を取り出し、ロックする。
        /// </summary>
        /// <param name="inPrimaryKey">月請求ツリー部品ID</param>
        /// <param name="inConnection">DBコネクション</param>
        /// <returns></returns>
        public static TBLMonthlyBillingNode GetTBLMonthlyBillingNodeWithLock(string inPrimaryKey, DBConnectionBase inConnection)
        {
            // The UPDLOCK hint holds the row lock for the length of a transaction, so without one
            // the method throws DBUserException and does not query.
            if (!inConnection.InTransaction)
            {
                throw new DBUserException("Transaction Error");
            }

            return doGetTBLMonthlyBillingNode(
                        DBTableSQLBase.GetTBL(
                            string.Format("Select * From {0} with (UPDLOCK) Where {1} = {2}",
                                                "U13T",
                                                "U13000",
                                                SetDBString(inPrimaryKey)),
                                            inConnection, Creator));
        }

        /// <summary>
        /// 一つのレコードを取り出した時の内部メソッド
        /// </summary>
        /// <param name="inTableBases">取り出した月請求ツリー部品</param>
        /// <returns></returns>
        private static TBLMonthlyBillingNode doGetTBLMonthlyBillingNode(DBTableBase[] inTableBases)
        {
            // Any count other than one gives null, so callers must check the result before using
            // it.
            if (inTableBases.Length == 1)
            {
                return (TBLMonthlyBillingNode)inTableBases[0];
            }
            return null;
        }

        /// <summary>
        /// TBLMonthlyBillingNodeのデリゲートメソッド
        /// </summary>
        /// <param name="inReader"></param>
        /// <returns></returns>
        private static TBLMonthlyBillingNode Creator(DBReaderBase inReader)
        {
            // GetTBL calls this factory for each row it reads, building the object through the
            // reader constructor.
            return new TBLMonthlyBillingNode(inReader);
        }
        #endregion
    }
}
