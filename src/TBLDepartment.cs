/*
 * Reads rows of table U03T, keyed by column U03000, as TBLDepartment objects built on
 * TBLDepartment_Base. It also splits and joins their semicolon-separated mail address string. The
 * static getters take a caller's SELECT or format one for a key, then pass it with the Creator
 * factory to DBTableSQLBase.GetTBL. The rows that come back become an array for the many-row
 * calls, or a single object or null for the key lookups. The locking variants require an open
 * transaction and add UPDLOCK, so the rows read stay update-locked until that transaction ends.
 */
using lorrevia.com.Bridge.Code;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace lorrevia.com.BCL.DB
{
    /// <summary>
    /// 自動生成クラス（変更禁止）
    /// テーブル部課名検索クラス
    /// </summary>
    public class TBLDepartment : TBLDepartment_Base
    {
        /// <summary>
        /// 配列で取得（区切り文字;）
        /// </summary>
        public string[] MailAddresses
        {
            get
            {
                // Empty pieces are dropped, so "a;;b;" gives the two entries "a" and "b".
                return MailAddressString.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            }
            set
            {
                // Each non-empty address is followed by ";", including the last one, so {"a", "",
                // "b"} gives "a;b;". A null array or a null entry throws.
                StringBuilder l_MailAddresses = new StringBuilder();
                foreach (string l_MailAddress in value)
                {
                    if (l_MailAddress.Length == 0) continue;
                    l_MailAddresses.Append(l_MailAddress + ";");
                }
                MailAddressString = l_MailAddresses.ToString();
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TBLDepartment() { }

        /// <summary>
        /// DBリーダーから作成
        /// </summary>
        public TBLDepartment(DBReaderBase inReader)
            : base(inReader) { }

        /// <summary>
        /// エンコードされた文字列から作成
        /// </summary>
        public TBLDepartment(string inEncodedObject)
            : base(inEncodedObject) { }

        #region パブリック静的メソッド
        /// <summary>
        /// SELECT文からテーブル部課名を取得
        /// </summary>
        /// <param name="inSelect">SELECT文</param>
        /// <param name="inConnection">接続情報</param>
        /// <returns>部課名情報配列</returns>
        public static TBLDepartment[] GetTBLDepartments(string inSelect,
            DBConnectionBase inConnection)
        {
            // Creator makes GetTBL build every row as a TBLDepartment, which is what lets the
            // casts in doGetTBLDepartments succeed.
            return doGetTBLDepartments(
                DBTableSQLBase.GetTBL(inSelect, inConnection, Creator));
        }

        /// <summary>
        /// SELECT文からテーブル部課名を取得
        /// </summary>
        /// <param name="inSelect">SELECT文</param>
        /// <param name="inConnection">接続情報</param>
        /// <param name="inCommandTimeout">SQLコマンドタイムアウト</param>
        /// <returns>部課名情報配列</returns>
        public static TBLDepartment[] GetTBLDepartments(string inSelect,
            DBConnectionBase inConnection, int inCommandTimeout)
        {
            // Same as the overload above, except that the command timeout is passed through to
            // GetTBL.
            return doGetTBLDepartments(
                DBTableSQLBase.GetTBL(inSelect, inConnection, Creator, inCommandTimeout));
        }

        /// <summary>
        /// プライマリキーの情報を取得
        /// </summary>
        /// <param name="inPrimaryKey">プライマリキー</param>
        /// <param name="inConnection">接続情報</param>
        /// <returns>部課名情報</returns>
        public static TBLDepartment GetTBLDepartment(string inPrimaryKey,
            DBConnectionBase inConnection)
        {
            // SetDBString formats the key for the WHERE clause. The query selects every column of
            // U03T whose U03000 equals the key.
            return doGetTBLDepartment(
                DBTableSQLBase.GetTBL(String.Format(
                    "Select * From {0} Where {1} = {2}", 
                    "U03T",
                    "U03000",
                    DBTableSQLBase.SetDBString(inPrimaryKey)),
                    inConnection, Creator));
        }

        /// <summary>
        /// プライマリキーの情報を取得
        /// </summary>
        /// <param name="inPrimaryKey">プライマリキー</param>
        /// <param name="inConnection">接続情報</param>
        /// <param name="inCommandTimeout">SQLコマンドタイムアウト</param>
        /// <returns>部課名情報</returns>
        public static TBLDepartment GetTBLDepartment(string inPrimaryKey,
            DBConnectionBase inConnection, int inCommandTimeout)
        {
            // Same lookup as above, with the caller's command timeout passed to GetTBL.
            return doGetTBLDepartment(
                DBTableSQLBase.GetTBL(String.Format(
                    "Select * From {0} Where {1} = {2}", 
                    "U03T",
                    "U03000", 
                    DBTableSQLBase.SetDBString(inPrimaryKey)),
                    inConnection, Creator, inCommandTimeout));
        }

        /// <summary>
        /// 部課名情報を取得(レコードをロック)
        /// </summary>
        /// <param name="inPrimaryKey">プライマリキー</param>
        /// <param name="inConnection">接続情報</param>
        /// <returns>部課名情報</returns>
        public static TBLDepartment GetTBLDepartmentWithLock(string inPrimaryKey,
            DBConnectionBase inConnection)
        {
            // UPDLOCK holds only for the life of a transaction, so the call throws DBUserException
            // when the connection is not in one.
            if (inConnection.InTransaction == false) throw new DBUserException("Transaction Error");

            // The update lock makes other transactions that ask for an update lock on the same row
            // wait until this transaction ends.
            return doGetTBLDepartment(
                DBTableSQLBase.GetTBL(String.Format(
                    "Select * From {0} with (UPDLOCK) Where {1} = {2}",
                    "U03T", 
                    "U03000",
                    DBTableSQLBase.SetDBString(inPrimaryKey)),
                    inConnection, Creator));
        }

        /// <summary>
        /// 部課名情報を取得(レコードをロック)
        /// </summary>
        /// <param name="inPrimaryKey">プライマリキー</param>
        /// <param name="inConnection">接続情報</param>
        /// <param name="inCommandTimeout">SQLコマンドタイムアウト</param>
        /// <returns>部課名情報</returns>
        public static TBLDepartment GetTBLDepartmentWithLock(string inPrimaryKey,
            DBConnectionBase inConnection, int inCommandTimeout)
        {
            // The same transaction requirement as the overload above applies here.
            if (inConnection.InTransaction == false) throw new DBUserException("Transaction Error");

            return doGetTBLDepartment(
                DBTableSQLBase.GetTBL(String.Format(
                    "Select * From {0} with (UPDLOCK) Where {1} = {2}",
                    "U03T",
                    "U03000",
                    DBTableSQLBase.SetDBString(inPrimaryKey)),
                    inConnection, Creator, inCommandTimeout));
        }

        /// <summary>
        /// SELECT文からテーブル部課名を取得（ページング対応）
        /// </summary>
        /// <param name="inSelect">SELECT文</param>
        /// <param name="inOffset">オフセット</param>
        /// <param name="inRowNumber">最大行数</param>
        /// <param name="inConnection">接続情報</param>
        /// <returns>部課名情報配列</returns>
        public static TBLDepartment[] GetTBLDepartmentsPage(string inSelect,
            int inRowNumber, int inOffset, DBConnectionBase inConnection)
        {
            // The row count and the offset are passed to GetTBL in that order, so the order of
            // this method's parameters must match.
            return doGetTBLDepartments(
                DBTableSQLBase.GetTBL(inSelect, inRowNumber, inOffset, 
                inConnection, Creator));
        }

        /// <summary>
        /// SELECT文からテーブル部課名を取得（ページング対応）
        /// </summary>
        /// <param name="inSelect">SELECT文</param>
        /// <param name="inOffset">オフセット</param>
        /// <param name="inRowNumber">最大行数</param>
        /// <param name="inConnection">接続情報</param>
        /// <param name="inCommandTimeout">SQLコマンドタイムアウト</param>
        /// <returns>部課名情報配列</returns>
        public static TBLDepartment[] GetTBLDepartmentsPage(string inSelect,
            int inRowNumber, int inOffset, DBConnectionBase inConnection,
            int inCommandTimeout)
        {
            // Same as the overload above, with the command timeout passed through.
            return doGetTBLDepartments(
                DBTableSQLBase.GetTBL(inSelect, inRowNumber, inOffset,
                inConnection, Creator, inCommandTimeout));
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// テーブル配列を部課名情報配列に変換
        /// </summary>
        /// <param name="inTableBases">配列の内容</param>
        /// <returns>部課情報配列</returns>
        private static TBLDepartment[] doGetTBLDepartments(DBTableBase[] inTableBases)
        {
            List<TBLDepartment> result = new List<TBLDepartment>();

            // The foreach casts each element to TBLDepartment, and an element of any other type
            // throws InvalidCastException. An empty input gives an empty array, not null.
            foreach (TBLDepartment l_TBLDepartment in inTableBases)
            {
                result.Add(l_TBLDepartment);
            }
            return result.ToArray();
        }

        /// <summary>
        /// No exist or greater than 2 record then null set
        /// </summary>
        /// <param name="inTableBases">配列の内容</param>
        /// <returns>部課情報</returns>
        private static TBLDepartment doGetTBLDepartment(DBTableBase[] inTableBases)
        {
            // Only exactly one row is returned. Zero rows, or two or more rows, give null, so a
            // caller cannot tell "not found" from duplicate keys.
            if (inTableBases.Length == 1)
            {
                return (TBLDepartment)(inTableBases[0]);
            }
            return null;
        }

        /// <summary>
        /// create instance
        /// </summary>
        /// <param name="inReader">DBリーダー</param>
        /// <returns>部課名情報</returns>
        private static TBLDepartment Creator(DBReaderBase inReader)
        {
            // This is the factory handed to GetTBL. It uses the reader constructor, which passes
            // the reader on to TBLDepartment_Base.
            return new TBLDepartment(inReader);
        }
        #endregion
    }
}
