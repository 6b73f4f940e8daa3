/*
 * Maps one row of table U20T, a user record with role, enabled flag, owner ID, user code and
 * free-form information, to an in-memory object and back. Each constructor registers this class's
 * SQL builders and its clear and recover routines with the DBTableSQL base, then fills the fields
 * from defaults, a database reader or an encoded string. Each SQL builder calls the GetValue hook,
 * snapshots the update count and both timestamps, then changes them; RecoverMethod restores that
 * snapshot. Updates and deletes match only while the stored update count equals this object's
 * count, and the Refresh methods reload all fields by user ID.
 */
using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.BCL.DB
{

	/// BCLシステム
	/// TBLUser ユーザ情報テーブル
	/// 処理名：TBLUser ユーザ情報テーブル
	/// [解 説] TBLUser クラスは TBLUser テーブルに対するレコード処理および
	/// TBLUser レコードの実体処理を行う以下の機能を提供する クラス
	/// ・クラスの属性に対する取得／設定機能
	/// ・データベースからの Insert/Update/Delete 機能
	/// ・BASE64 文字列の TBLUser レコードへの変換機能
	/// [制 限] 特になし
	/// 作成日：2016/12/05
	public class TBLUser_Base : DBTableSQL {
		/// <summary>リカバー用 更新回数</summary>
		private int m_RecoverUpCount;
		/// <summary>リカバー用 新規作成日付</summary>
		private UTCDateTime m_RecoverCreateDate;
		/// <summary>リカバー用 更新日付</summary>
		private UTCDateTime m_RecoverUpDateDate;
		/// <summary>ユーザID</summary>
		private string m_UserID;
		/// <summary>ユーザロール種別</summary>
		private UserRoleTypeCode m_UserRoleType;
		/// <summary>有効フラグ</summary>
		private bool m_Enable;
		/// <summary>所属主体ID</summary>
		private string m_OwnerID;
		/// <summary>ユーザコード</summary>
		private string m_UserCD;
		/// <summary>ユーザ情報</summary>
		private string m_Information;
		/// <summary>新規作成日付</summary>
		private UTCDateTime m_CreateTime;
		/// <summary>最終更新日付</summary>
		private UTCDateTime m_UpdateTime;
		/// <summary>更新回数</summary>
		private int m_UpdateCount;

		/// <summary>TBLUser クラスのデフォルトコンストラクタです。</summary>
		public TBLUser_Base()
		{
			// The five callbacks are registered before Clear runs, so the base class holds this
			// class's builders and its clear and recover routines from construction onward.
			SetInterface(new DBCallBackDelegate(InsertSQL),new DBCallBackDelegate(UpdateSQL),new DBCallBackDelegate(DeleteSQL),new ClearCallBackDelegate(ClearRecord),new RecoverCallBackDelegate(RecoverMethod));
			Clear();
		}

		/// <summary>TBLUser クラスのコンストラクタです。</summary>
		/// <param name="inReader">取得元 DBReaderBase インスタンス</param>
		public TBLUser_Base(DBReaderBase inReader) : base(inReader)
		{
			SetInterface(new DBCallBackDelegate(InsertSQL),new DBCallBackDelegate(UpdateSQL),new DBCallBackDelegate(DeleteSQL),new ClearCallBackDelegate(ClearRecord),new RecoverCallBackDelegate(RecoverMethod));
			Clear();
			// Runs after Clear, so every field ends up holding the row's column value, the user ID
			// included.
			SetRecord(inReader);
		}

		/// <summary>プロパティクリアメソッド</summary>
		protected virtual void ClearRecord()
		{
			// Each clear generates a new user ID, so a cleared object can be inserted as a new
			// row; the role defaults to User (1200) and the flag to false.
			m_UserID = GUID.GetGUID();
			m_UserRoleType = UserRoleTypeCode.User;
			m_Enable = false;
			m_OwnerID = System.String.Empty;
			m_UserCD = System.String.Empty;
			m_Information = System.String.Empty;
			m_CreateTime = UTCDateTime.InitialDateTime;
			m_UpdateTime = UTCDateTime.InitialDateTime;
			m_UpdateCount = 0;
			// ClearValue runs last so a subclass can reset its own properties after the base
			// fields hold their defaults.
			ClearValue();
		}

		/// <summary>InsertSQL生成メソッド</summary>
		/// <returns>生成したSQL文字列</returns>
		protected virtual string InsertSQL()
		{
			// GetValue comes first so a subclass can copy its property values into these fields
			// before they are written into the SQL.
			GetValue();
			// The count and both timestamps are copied into the recover fields; RecoverMethod, the
			// registered recover callback, puts them back.
			m_RecoverUpCount = m_UpdateCount;
			m_RecoverCreateDate = new UTCDateTime(m_CreateTime.DateTime);
			m_RecoverUpDateDate = new UTCDateTime(m_UpdateTime.DateTime);

			// Creation and last-update times share one instant, and the count is written
			// unchanged, which is 0 after a clear.
			m_CreateTime = UTCDateTime.NowDateTime;
			m_UpdateTime = new UTCDateTime(m_CreateTime.DateTime);

			// The role is written as its bare integer, so User becomes 1200; the flag and the
			// information pass through SetDBBoolString and SetDBBase64ExtensionString, matching
			// the GetDBBoolString and GetDBBase64ExtensionString reads in SetRecord.
			return
				"INSERT INTO U20T (" +
				"U20000" +
				",U20001" +
				",U20010" +
				",U20100" +
				",U20200" +
				",U20800" +
				",U20901" +
				",U20902" +
				",U20903" +
				") VALUES (" +
				SetDBString(m_UserID)
				+ "," + ((int)m_UserRoleType).ToString()
				+ "," +SetDBBoolString(m_Enable)
				+ "," +SetDBString(m_OwnerID)
				+ "," +SetDBString(m_UserCD)
				+ "," +SetDBBase64ExtensionString(m_Information)
				+ "," +SetDBUTCDateTime(m_CreateTime)
				+ "," +SetDBUTCDateTime(m_UpdateTime)
				+ "," +SetDBInt(m_UpdateCount)
				+ ")";
		}

		/// <summary>UpdateSQL生成メソッド</summary>
		/// <returns>生成したSQL文字列</returns>
		protected virtual string UpdateSQL()
		{
			GetValue();
			m_RecoverUpCount = m_UpdateCount;
			m_RecoverCreateDate = new UTCDateTime(m_CreateTime.DateTime);
			m_RecoverUpDateDate = new UTCDateTime(m_UpdateTime.DateTime);

			// The count advances before the SQL is built, so SET writes the new count while WHERE
			// uses the snapshot. Example: right after an insert with count 0, this sets U20903=1
			// and matches only while the row still holds 0; if another writer already raised it,
			// no row changes.
			m_UpdateCount ++;
			m_UpdateTime = UTCDateTime.NowDateTime;

			// The key column U20000 is absent from the SET list, so an update never changes the
			// user ID.
			return
				"UPDATE U20T SET " +
				"U20001=" + ((int)m_UserRoleType).ToString()+
				",U20010=" +SetDBBoolString(m_Enable)+
				",U20100=" +SetDBString(m_OwnerID)+
				",U20200=" +SetDBString(m_UserCD)+
				",U20800=" +SetDBBase64ExtensionString(m_Information)+
				",U20901=" +SetDBUTCDateTime(m_CreateTime)+
				",U20902=" +SetDBUTCDateTime(m_UpdateTime)+
				",U20903=" +SetDBInt(m_UpdateCount)+
				" WHERE U20000 = " +SetDBString(m_UserID)+
				" AND U20903 = " +SetDBInt(m_RecoverUpCount);
		}

		/// <summary>DeleteSQL生成メソッド</summary>
		/// <returns>生成したSQL文字列</returns>
		protected virtual string DeleteSQL()
		{
			GetValue();
			m_RecoverUpCount = m_UpdateCount;
			m_RecoverCreateDate = new UTCDateTime(m_CreateTime.DateTime);
			m_RecoverUpDateDate = new UTCDateTime(m_UpdateTime.DateTime);

			// The in-memory count advances while WHERE keeps the pre-increment snapshot, so a row
			// changed by another writer since it was read is not deleted.
			m_UpdateCount ++;

			return 
				"DELETE FROM U20T " +
				" WHERE U20000 = " + SetDBString(m_UserID)+
				" AND U20903 = " + SetDBInt(m_RecoverUpCount);
		}

		/// <summary>TBLUser値 設定メソッド</summary>
		protected virtual void SetRecord(DBReaderBase inReader)
		{
			m_UserID = inReader.GetDBString("U20000");
			// A C# enum cast does not check the number, so a value outside UserRoleTypeCode is
			// kept as it is.
			m_UserRoleType = (UserRoleTypeCode)inReader.GetDBInt("U20001");
			m_Enable = inReader.GetDBBoolString("U20010");
			m_OwnerID = inReader.GetDBString("U20100");
			m_UserCD = inReader.GetDBString("U20200");
			m_Information = inReader.GetDBBase64ExtensionString("U20800");
			m_CreateTime = inReader.GetDBUTCDateTime("U20901");
			m_UpdateTime = inReader.GetDBUTCDateTime("U20902");
			m_UpdateCount = inReader.GetDBInt("U20903");
			// SetValue hands the loaded fields on to subclass properties.
			SetValue();
		}

		/// <summary>プロパティへの値の設定メソッド</summary>
		protected virtual void SetValue()
		{
		}
		/// <summary>プロパティからの値の取得メソッド</summary>
		protected virtual void GetValue()
		{
		}
		/// <summary>プロパティのクリアメソッド</summary>
		protected virtual void ClearValue()
		{
		}

		/// <summary>リカバーメソッド</summary>
		protected virtual void RecoverMethod()
		{
			// Only the count and the two timestamps come back from the snapshot; role, flag, IDs
			// and information keep their current values.
			m_UpdateCount = m_RecoverUpCount;
			m_UpdateTime = new UTCDateTime(m_RecoverUpDateDate.DateTime);
			m_CreateTime = new UTCDateTime(m_RecoverCreateDate.DateTime);
		}

		/// <summary>TBLUser値の再取得メソッド</summary>
		public virtual void Refresh(DBConnectionBase inConnection) {
			// Reloads by user ID and throws DBUserException when no row has it; otherwise every
			// field is replaced.
			TBLUser lTBLUser = TBLUser.GetTBLUser(m_UserID,inConnection);
			if (lTBLUser == null) {
				throw new DBUserException("Refresh Error -- Data Not Found");
			}
			SetRefresh(lTBLUser);
		}

		/// <summary>排他TBLUser値の再取得メソッド</summary>
		public virtual void RefreshWithLock(DBConnectionBase inConnection) {
			// Same as Refresh, but the row is read through the locking lookup.
			TBLUser lTBLUser = TBLUser.GetTBLUserWithLock(m_UserID,inConnection);
			if (lTBLUser == null) {
				throw new DBUserException("Refresh Error -- Data Not Found");
			}
			SetRefresh(lTBLUser);
		}

		/// <summary>TBLUser値の再取得メソッド(更新回数チェック有り)</summary>
		public virtual bool RefreshWithCheck(DBConnectionBase inConnection) {
			// Returns false and copies nothing when the row is gone or its update count differs.
			// Example: this object holds 5 and the stored row holds 6, so the caller learns its
			// copy is stale.
			TBLUser lTBLUser = TBLUser.GetTBLUser(m_UserID,inConnection);
			if (lTBLUser == null) {
				return false;
			}
			if (m_UpdateCount != lTBLUser.UpdateCount) {
				return false;
			}
			SetRefresh(lTBLUser);
			return true;
		}

		/// <summary>排他TBLUser値の再取得メソッド(更新回数チェック有り)</summary>
		public virtual bool RefreshWithLockCheck(DBConnectionBase inConnection) {
			// Same checks as RefreshWithCheck, but the row is read through the locking lookup.
			TBLUser lTBLUser = TBLUser.GetTBLUserWithLock(m_UserID,inConnection);
			if (lTBLUser == null) {
				return false;
			}
			if (m_UpdateCount != lTBLUser.UpdateCount) {
				return false;
			}
			SetRefresh(lTBLUser);
			return true;
		}

		/// <summary>TBLUser値の再取得メソッド中間処理</summary>
		private void SetRefresh(TBLUser inTBLUser) {
			m_UserID = inTBLUser.UserID;
			m_UserRoleType = inTBLUser.UserRoleType;
			// The flag is taken from the loaded record's Enable_Strict member rather than its
			// Enable property.
			m_Enable = inTBLUser.Enable_Strict;
			m_OwnerID = inTBLUser.OwnerID;
			m_UserCD = inTBLUser.UserCD;
			m_Information = inTBLUser.Information;
			m_CreateTime = inTBLUser.CreateTime;
			m_UpdateTime = inTBLUser.UpdateTime;
			m_UpdateCount = inTBLUser.UpdateCount;
			// SetValue passes the reloaded fields on to subclass properties.
			SetValue();
		}

		/// <summary>TBLUser クラスのコンストラクタです。</summary>
		/// <param name="inEncodedObject">コピー元 TBLUser クラスの EncodedObject プロパティ値</param>
		public TBLUser_Base(string inEncodedObject)
		{
			// Decodes a string produced by EncodedObject after Clear, so the object reproduces
			// that record's nine fields.
			SetInterface(new DBCallBackDelegate(InsertSQL),new DBCallBackDelegate(UpdateSQL),new DBCallBackDelegate(DeleteSQL),new ClearCallBackDelegate(ClearRecord),new RecoverCallBackDelegate(RecoverMethod));
			Clear();
			SetRecord(inEncodedObject);
		}

		/// <summary>TBLUser レコード値 取得／設定プロパティ</summary>
		/// <value>TBLUser クラスの TBLUser レコードを BSTR 形式の文字列に変換したものです。</value>
		public virtual string EncodedObject {
			// Reading builds the encoded string from the current fields; writing decodes one and
			// overwrites every field.
			get {
				return GetRecord();
			}
			set {
				SetRecord(value);
			}
		}

		/// <summary>TBLUser値 取得メソッド</summary>
		private string GetRecord()
		{
			// GetValue runs first so subclass values are included. The slot order must match
			// SetRecord(string); the role is stored as integer text, for example "1200", and the
			// flag as bool.ToString output, "True" or "False", which Boolean.Parse reads back.
			GetValue();
			BSTRX lBSTRX = new BSTRX(9);
			lBSTRX[0] = m_UserID;
			lBSTRX[1] = Convert.ToString((int)m_UserRoleType);
			lBSTRX[2] = m_Enable.ToString();
			lBSTRX[3] = m_OwnerID;
			lBSTRX[4] = m_UserCD;
			lBSTRX[5] = m_Information;
			lBSTRX[6] = m_CreateTime.SaveDateTimeWithMillisec;
			lBSTRX[7] = m_UpdateTime.SaveDateTimeWithMillisec;
			lBSTRX[8] = m_UpdateCount.ToString();
			return lBSTRX.Base64Extension;
		}

		/// <summary>TBLUser値 設定メソッド</summary>
		private void SetRecord(string inBase64)
		{
			// Slots are read in GetRecord's order; Int32.Parse and Boolean.Parse throw on
			// malformed slots. Here the information is taken as the plain slot text, whereas the
			// database path runs it through the Base64 extension helpers.
			BSTRX lBSTRX = new BSTRX(inBase64, BSTRX.StringStyle.Base64Extension);
			m_UserID = lBSTRX[0];
			m_UserRoleType = (UserRoleTypeCode)Int32.Parse(lBSTRX[1]);
			m_Enable = Boolean.Parse(lBSTRX[2]);
			m_OwnerID = lBSTRX[3];
			m_UserCD = lBSTRX[4];
			m_Information = lBSTRX[5];
			m_CreateTime = new UTCDateTime(lBSTRX[6]);
			m_UpdateTime = new UTCDateTime(lBSTRX[7]);
			m_UpdateCount = Int32.Parse(lBSTRX[8]);
			SetValue();
		}

		/// <summary>ユーザID 取得プロパティ</summary>
		/// <value>ユーザIDを取得する（読取り専用）</value>
		public virtual string UserID {
			// Read-only from outside; the user ID changes only through clearing, loading from a
			// reader or a string, and refreshing.
			get { 
				return m_UserID; 
			}
		}

		/// <summary>ユーザロール種別 取得／設定プロパティ</summary>
		/// <value>ユーザロール種別を取得／設定する</value>
		public virtual UserRoleTypeCode UserRoleType {
			get { 
				return m_UserRoleType; 
			}
			set { 
				m_UserRoleType = value; 
			}
		}

		/// <summary>有効フラグ 取得／設定プロパティ</summary>
		/// <value>有効フラグを取得／設定する</value>
		public virtual bool Enable {
			get { 
				return m_Enable; 
			}
			set { 
				m_Enable = value; 
			}
		}

		/// <summary>所属主体ID 取得／設定プロパティ</summary>
		/// <value>所属主体IDを取得／設定する</value>
		public virtual string OwnerID {
			get { 
				return m_OwnerID; 
			}
			set { 
				m_OwnerID = value; 
			}
		}

		/// <summary>ユーザコード 取得／設定プロパティ</summary>
		/// <value>ユーザコードを取得／設定する</value>
		public virtual string UserCD {
			get { 
				return m_UserCD; 
			}
			set { 
				m_UserCD = value; 
			}
		}

		/// <summary>ユーザ情報 取得／設定プロパティ</summary>
		/// <value>ユーザ情報を取得／設定する</value>
		public virtual string Information {
			get { 
				return m_Information; 
			}
			set { 
				m_Information = value; 
			}
		}

		/// <summary>新規作成日付 取得／設定プロパティ</summary>
		/// <value>新規作成日付を取得／設定する</value>
		public virtual UTCDateTime CreateTime {
			get { 
				return m_CreateTime; 
			}
			set { 
				m_CreateTime = value; 
			}
		}

		/// <summary>最終更新日付 取得／設定プロパティ</summary>
		/// <value>最終更新日付を取得／設定する</value>
		public virtual UTCDateTime UpdateTime {
			get { 
				return m_UpdateTime; 
			}
			set { 
				m_UpdateTime = value; 
			}
		}

		/// <summary>更新回数 取得／設定プロパティ</summary>
		/// <value>更新回数を取得／設定する</value>
		public virtual int UpdateCount {
			get { 
				return m_UpdateCount; 
			}
			// Setting this changes the count that the next UpdateSQL or DeleteSQL matches in its
			// WHERE clause.
			set { 
				m_UpdateCount = value; 
			}
		}
	}
}
