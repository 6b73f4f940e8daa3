/*
 * Adds notification settings to the U22T row that are not table columns. GetValue packs a code, a
 * type, a hook name and four analysis flags into the base's Information string as a seven-item
 * BSTRX list before each write or encoding, and SetValue unpacks them after each load. ClearValue
 * sets the same defaults that SetValue uses when Information is empty or too short. The static
 * getters run a SELECT through DBTableSQL.GetTBL, with Creator as the factory for each row, and
 * return either an array or a single record.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using System.Collections.Generic;

namespace lorrevia.com.BCL.DB
{
    /// <summary>
    /// 通知_ＳＴ会社テーブル管理クラス
    /// </summary>
    public class TBLHookUser : TBLHookUser_Base
    {
        /// <summary>
        /// 通知種別コード
        /// </summary>
        public enum NotificationTypeCode : int
        {
            /// <summary>情報</summary>
            Information = 100,
            /// <summary>警告</summary>
            Warning = 200,
            /// <summary>エラー</summary>
            Error = 300,
        }

        /// <summary>
        /// Ｃｏｎｓｔｒｕｃｔｏｒ
        /// </summary>
        public TBLHookUser()
        {

        }

        /// <summary>
        /// Ｃｏｎｓｔｒｕｃｔｏｒ
        /// </summary>
        /// <param name="inReader">リーダー</param>
        public TBLHookUser(DBReaderBase inReader)
            : base(inReader)
        {

        }

        /// <summary>
        /// 通知ＣＤ
        /// </summary>
        public string NotificationCD { get; set; }

        /// <summary>
        /// 通知種別
        /// </summary>
        public NotificationTypeCode NotificationType { get; set; }

        /// <summary>
        /// Ｗｅｂｈｏｏｋ名
        /// </summary>
        public string HookName { get; set; }

        /// <summary>
        /// 分析有無（CloudWatchアラーム名）
        /// </summary>
        public bool UseAnalyze_CloudWatchAlarmName { get; set; }

        /// <summary>
        /// 分析有無（CloudWatch状態変化）
        /// </summary>
        public bool UseAnalyze_CloudWatchStateChange { get; set; }

        /// <summary>
        /// 分析有無（メールSubject）
        /// </summary>
        public bool UseAnalyze_MailSubject { get; set; }

        /// <summary>
        /// 分析有無（メール本文）
        /// </summary>
        public bool UseAnalyze_MailBody { get; set; }

        /// <summary>
        /// データクリア
        /// </summary>
        protected override void ClearValue()
        {
            // The default type is Error, not Information; SetValue uses the same defaults for
            // empty or short data.
            NotificationCD = string.Empty;
            NotificationType = NotificationTypeCode.Error;
            HookName = string.Empty;
            UseAnalyze_CloudWatchAlarmName = false;
            UseAnalyze_CloudWatchStateChange = false;
            UseAnalyze_MailSubject = false;
            UseAnalyze_MailBody = false;
        }

        /// <summary>
        /// データセット
        /// </summary>
        protected override void SetValue()
        {
            // Empty Information, as after a clear, leaves every setting at its default.
            if (string.IsNullOrEmpty(this.Information))
            {
                NotificationCD = string.Empty;
                NotificationType = NotificationTypeCode.Error;
                HookName = string.Empty;
                UseAnalyze_CloudWatchAlarmName = false;
                UseAnalyze_CloudWatchStateChange = false;
                UseAnalyze_MailSubject = false;
                UseAnalyze_MailBody = false;
            }
            else
            {
                // Information is expected in the Base64 extension format that GetValue writes.
                BSTRX strEx = new BSTRX(this.Information, BSTRX.StringStyle.Base64Extension);

                // Slot 0 is read before the length check, so even a list too short for the rest
                // keeps its notification code.
                NotificationCD = strEx[0];
                // With fewer than three items the type and hook name are missing, so everything
                // but the code is reset. Example: a one-item list gives that code, type Error, an
                // empty name and all flags false.
                if (strEx.Items.Length < 3)
                {
                    NotificationType = NotificationTypeCode.Error;
                    HookName = string.Empty;
                    UseAnalyze_CloudWatchAlarmName = false;
                    UseAnalyze_CloudWatchStateChange = false;
                    UseAnalyze_MailSubject = false;
                    UseAnalyze_MailBody = false;
                }
                else
                {
                    // A flag missing from a shorter list, saved before the flags existed, is
                    // false; bool.Parse and int.Parse throw on malformed text.
                    NotificationType = (NotificationTypeCode)int.Parse(strEx[1]);
                    HookName = strEx[2];
                    // The length test comes first in each &&, so bool.Parse is never called for a
                    // slot that is absent.
                    UseAnalyze_CloudWatchAlarmName = strEx.Items.Length > 3 && bool.Parse(strEx[3]);
                    UseAnalyze_CloudWatchStateChange = strEx.Items.Length > 4 && bool.Parse(strEx[4]);
                    UseAnalyze_MailSubject = strEx.Items.Length > 5 && bool.Parse(strEx[5]);
                    UseAnalyze_MailBody = strEx.Items.Length > 6 && bool.Parse(strEx[6]);
                }
            }
        }

        /// <summary>
        /// データ取得
        /// </summary>
        protected override void GetValue()
        {
            // Always writes all seven items, so a record saved through here never takes the
            // short-list branches in SetValue.
            BSTRX strEx = new BSTRX(7);
            strEx[0] = NotificationCD;
            // Stored as the enum's number, 100, 200 or 300 for the named members; the cast in
            // SetValue accepts any integer without checking it is one of these.
            strEx[1] = ((int)NotificationType).ToString();
            strEx[2] = HookName;
            // bool.ToString gives "True" or "False", which bool.Parse in SetValue reads back.
            strEx[3] = UseAnalyze_CloudWatchAlarmName.ToString();
            strEx[4] = UseAnalyze_CloudWatchStateChange.ToString();
            strEx[5] = UseAnalyze_MailSubject.ToString();
            strEx[6] = UseAnalyze_MailBody.ToString();

            // Overwrites Information; the base's builders and GetRecord call GetValue before
            // reading that field, so the packed text is current when it is saved or encoded.
            this.Information = strEx.Base64Extension;
        }

        //これより下は基本的にいじらないでください↓

        ///<summary>自テーブルを該当条件で取得</summary>
        ///<param name="inSelect">条件</param>
        ///<param name="inConnection">DB接続</param>
        ///<returns>テーブルの配列</returns>
        public static TBLHookUser[] GetTBLHookUsers(string inSelect, DBConnectionBase inConnection)
        {
            // inSelect is a whole query passed on as is; Creator turns each reader row into a
            // TBLHookUser.
            return (doGetTBLHookUsers(DBTableSQL.GetTBL(inSelect, inConnection, Creator)));
        }

        ///<summary>自テーブルを該当条件で取得</summary>
        ///<param name="inSelect">条件</param>
        ///<param name="inConnection">DB接続</param>
        ///<param name="inCommandTimeout">CommandTimeout</param>
        ///<returns>テーブルの配列</returns>
        public static TBLHookUser[] GetTBLHookUsers(string inSelect, DBConnectionBase inConnection, int inCommandTimeout)
        {
            return (doGetTBLHookUsers(DBTableSQL.GetTBL(inSelect, inConnection, Creator, inCommandTimeout)));
        }

        ///<summary>自テーブルを該当条件で取得</summary>
        ///<param name="inPrimaryKey">主キー(直接入力)</param>
        ///<param name="inConnection">DB接続</param>
        ///<returns>テーブルの配列</returns>
        public static TBLHookUser GetTBLHookUser(string inPrimaryKey, DBConnectionBase inConnection)
        {
            // The key is formatted as a string literal by SetDBString and compared against U22000.
            return (doGetTBLHookUser(DBTableSQL.GetTBL(string.Format("Select * From {0} Where {1} = {2}", "U22T", "U22000", SetDBString(inPrimaryKey)), inConnection, Creator)));
        }

        ///<summary>自テーブルを該当条件で取得</summary>
        ///<param name="inPrimaryKey">主キー(直接入力)</param>
        ///<param name="inConnection">DB接続</param>
        ///<param name="inCommandTimeout">CommandTimeout</param>
        ///<returns>テーブルの配列</returns>
        public static TBLHookUser GetTBLHookUser(string inPrimaryKey, DBConnectionBase inConnection, int inCommandTimeout)
        {
            return (doGetTBLHookUser(DBTableSQL.GetTBL(string.Format("Select * From {0} Where {1} = {2}", "U22T", "U22000", SetDBString(inPrimaryKey)), inConnection, Creator, inCommandTimeout)));
        }

        ///<summary>自テーブルを該当条件で取得（ＤＢより読み取った場合、レコードロック)</summary>
        ///<param name="inPrimaryKey">主キー(直接入力)</param>
        ///<param name="inConnection">DB接続</param>
        ///<returns>テーブルの配列</returns>
        public static TBLHookUser GetTBLHookUserWithLock(string inPrimaryKey, DBConnectionBase inConnection)
        {
            // Throws outside a transaction, because the lock taken by the UPDLOCK hint lasts only
            // until the surrounding transaction ends.
            if (!inConnection.InTransaction) { throw new DBUserException("Transaction Error"); }

            // UPDLOCK keeps the row read under an update lock, so no other transaction can take it
            // for update before this one commits or rolls back.
            return (doGetTBLHookUser(DBTableSQL.GetTBL(string.Format("Select * From {0} with (UPDLOCK) Where {1} = {2}", "U22T", "U22000", SetDBString(inPrimaryKey)), inConnection, Creator)));
        }

        ///<summary>自テーブルを該当条件で取得（ＤＢより読み取った場合、レコードロック)</summary>
        ///<param name="inPrimaryKey">主キー(直接入力)</param>
        ///<param name="inConnection">DB接続</param>
        ///<param name="inCommandTimeout">CommandTimeout</param>
        ///<returns>テーブルの配列</returns>
        public static TBLHookUser GetTBLHookUserWithLock(string inPrimaryKey, DBConnectionBase inConnection, int inCommandTimeout)
        {
            if (!inConnection.InTransaction) { throw new DBUserException("Transaction Error"); }

            return (doGetTBLHookUser(DBTableSQL.GetTBL(string.Format("Select * From {0} with (UPDLOCK) Where {1} = {2}", "U22T", "U22000", SetDBString(inPrimaryKey)), inConnection, Creator, inCommandTimeout)));
        }

        ///<summary>自テーブルを該当条件で取得（ページ指定）</summary>
        ///<param name="inSelect">条件</param>
        ///<param name="inRowNumber">RowNumber(返却最大件数)</param>
        ///<param name="inOffset">読み取り位置</param>
        ///<param name="inConnection">DB接続</param>
        ///<returns>テーブルの配列</returns>
        public static TBLHookUser[] GetTBLHookUsersPage(string inSelect, int inRowNumber, int inOffset, DBConnectionBase inConnection)
        {
            // inRowNumber caps how many rows come back and inOffset sets where reading starts;
            // both go straight to GetTBL.
            return (doGetTBLHookUsers(DBTableSQL.GetTBL(inSelect, inRowNumber, inOffset, inConnection, Creator)));
        }

        ///<summary>自テーブルを該当条件で取得（ページ指定）</summary>
        ///<param name="inSelect">条件</param>
        ///<param name="inRowNumber">RowNumber(返却最大件数)</param>
        ///<param name="inOffset">読み取り位置</param>
        ///<param name="inConnection">DB接続</param>
        ///<param name="inCommandTimeout">CommandTimeout</param>
        ///<returns>テーブルの配列</returns>
        public static TBLHookUser[] GetTBLHookUsersPage(string inSelect, int inRowNumber, int inOffset, DBConnectionBase inConnection, int inCommandTimeout)
        {
            return (doGetTBLHookUsers(DBTableSQL.GetTBL(inSelect, inRowNumber, inOffset, inConnection, Creator, inCommandTimeout)));
        }

        /// <summary>
        /// 取得テーブル抽出
        /// </summary>
        /// <param name="inTableBases">テーブル配列</param>
        /// <returns>テーブルリスト</returns>
        private static TBLHookUser[] doGetTBLHookUsers(DBTableBase[] inTableBases)
        {
            var tblList = new List<TBLHookUser>();

            // The foreach casts each element to TBLHookUser, and an element of another type throws
            // InvalidCastException; an empty input gives an empty array.
            foreach (TBLHookUser tbl in inTableBases)
            {
                tblList.Add(tbl);
            }

            return tblList.ToArray();
        }

        /// <summary>
        /// 取得テーブル抽出
        /// </summary>
        /// <param name="inTableBases">テーブル配列</param>
        /// <returns>テーブルリスト</returns>
        private static TBLHookUser doGetTBLHookUser(DBTableBase[] inTableBases)
        {
            // Exactly one row is required: zero rows and duplicates both give null, which the
            // Refresh methods treat as not found.
            if (inTableBases.Length == 1)
            {
                return (TBLHookUser)inTableBases[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// テーブル生成
        /// </summary>
        /// <param name="inReader">リーダー</param>
        /// <returns>テーブル</returns>
        private static TBLHookUser Creator(DBReaderBase inReader)
        {
            // Uses the reader constructor, which loads the row and then runs SetValue, so the
            // returned object already has its settings unpacked.
            return new TBLHookUser(inReader);
        }
    }
}
