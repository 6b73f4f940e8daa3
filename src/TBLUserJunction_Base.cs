/*
 * Maps one row of table U21T, which links a user ID to an owner ID under a generated key of its
 * own, to an in-memory object and back. Each constructor registers this class's SQL builders and
 * its clear and recover routines with the DBTableSQL base, then fills the fields from defaults, a
 * database reader or an encoded string. Each SQL builder first calls the GetValue hook, snapshots
 * the update count and both timestamps, and then changes them; RecoverMethod copies that snapshot
 * back. Updates and deletes match the row only while its stored update count still equals the
 * count this object held, and the Refresh methods reload every field by key.
 */
using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.BCL.DB
{

	/// BCLシステム
	/// TBLUserJunction 一意なユーザ単位を結節するテーブル
	/// 処理名：TBLUserJunction 一意なユーザ単位を結節するテーブル
	/// [解 説] TBLUserJunction クラスは TBLUserJunction テーブルに対するレコード処理および
	/// TBLUserJunction レコードの実体処理を行う以下の機能を提供する クラス
	/// ・クラスの属性に対する取得／設定機能
	/// ・データベースからの Insert/Update/Delete 機能
	/// ・BASE64 文字列の TBLUserJunction レコードへの変換機能
	/// [制 限] 特になし
	/// 作成日：2016/12/05
	public class TBLUserJunction_Base : DBTableSQL {
		/// <summary>リカバー用 更新回数</summary>
		private int m_RecoverUpCount;
		/// <summary>リカバー用 新規作成日付</summary>
		private UTCDateTime m_RecoverCreateDate;
		/// <summary>リカバー用 更新日付</summary>
		private UTCDateTime m_RecoverUpDateDate;
		/// <summary>ユーザ結節ID</summary>
		private string m_UserJunctionID;
		/// <summary>所属主体ID</summary>
		private string m_OwnerID;
		/// <summary>ユーザID</summary>
		private string m_UserID;
		/// <summary>新規作成日付</summary>
		private UTCDateTime m_CreateTime;
		/// <summary>最終更新日付</summary>
		private UTCDateTime m_UpdateTime;
		/// <summary>更新回数</summary>
		private int m_UpdateCount;

		/// <summary>TBLUserJunction クラスのデフォルトコンストラクタです。</summary>
		public TBLUserJunction_Base()
		{
			// The five callbacks are registered before Clear runs, so the base class holds this
			// class's builders and its clear and recover routines from construction onward.
			SetInterface(new DBCallBackDelegate(InsertSQL),new DBCallBackDelegate(UpdateSQL),new DBCallBackDelegate(DeleteSQL),new ClearCallBackDelegate(ClearRecord),new RecoverCallBackDelegate(RecoverMethod));
			Clear();
		}

		/// <summary>TBLUserJunction クラスのコンストラクタです。</summary>
		/// <param name="inReader">取得元 DBReaderBase インスタンス</param>
		public TBLUserJunction_Base(DBReaderBase inReader) : base(inReader)
		{
			SetInterface(new DBCallBackDelegate(InsertSQL),new DBCallBackDelegate(UpdateSQL),new DBCallBackDelegate(DeleteSQL),new ClearCallBackDelegate(ClearRecord),new RecoverCallBackDelegate(RecoverMethod));
			Clear();
			// Runs after Clear, so every field ends up holding the row's column value, the key
			// included.
			SetRecord(inReader);
		}

		/// <summary>プロパティクリアメソッド</summary>
		protected virtual void ClearRecord()
		{
			// Each clear gives the object a newly generated key, so a cleared object can be
			// inserted as a new row without the caller choosing an ID.
			m_UserJunctionID = GUID.GetGUID();
			m_OwnerID = System.String.Empty;
			m_UserID = System.String.Empty;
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
			// The count and both timestamps are copied into the recover fields, with the times
			// held as new UTCDateTime instances; RecoverMethod, the registered recover callback,
			// puts these values back.
			m_RecoverUpCount = m_UpdateCount;
			m_RecoverCreateDate = new UTCDateTime(m_CreateTime.DateTime);
			m_RecoverUpDateDate = new UTCDateTime(m_UpdateTime.DateTime);

			// Creation and last-update times are stamped with one instant, so a new row starts
			// with equal U21901 and U21902; the update count is written unchanged, which is 0
			// after a clear.
			m_CreateTime = UTCDateTime.NowDateTime;
			m_UpdateTime = new UTCDateTime(m_CreateTime.DateTime);

			// Columns and values appear in the same order, and each value goes through a SetDB
			// helper of the base class instead of being concatenated raw.
			return
				"INSERT INTO U21T (" +
				"U21000" +
				",U21001" +
				",U21002" +
				",U21901" +
				",U21902" +
				",U21903" +
				") VALUES (" +
				SetDBString(m_UserJunctionID)
				+ "," +SetDBString(m_OwnerID)
				+ "," +SetDBString(m_UserID)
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
			// uses the snapshot. Example: with a count of 3 read from the database, the statement
			// sets U21903=4 and matches only a row whose U21903 is still 3; if another writer has
			// already moved it to 4, no row changes.
			m_UpdateCount ++;
			m_UpdateTime = UTCDateTime.NowDateTime;

			// The key column U21000 is absent from the SET list, so an update never changes it.
			return
				"UPDATE U21T SET " +
				"U21001=" +SetDBString(m_OwnerID)+
				",U21002=" +SetDBString(m_UserID)+
				",U21901=" +SetDBUTCDateTime(m_CreateTime)+
				",U21902=" +SetDBUTCDateTime(m_UpdateTime)+
				",U21903=" +SetDBInt(m_UpdateCount)+
				" WHERE U21000 = " +SetDBString(m_UserJunctionID)+
				" AND U21903 = " +SetDBInt(m_RecoverUpCount);
		}

		/// <summary>DeleteSQL生成メソッド</summary>
		/// <returns>生成したSQL文字列</returns>
		protected virtual string DeleteSQL()
		{
			GetValue();
			m_RecoverUpCount = m_UpdateCount;
			m_RecoverCreateDate = new UTCDateTime(m_CreateTime.DateTime);
			m_RecoverUpDateDate = new UTCDateTime(m_UpdateTime.DateTime);

			// The in-memory count advances by one while WHERE still uses the pre-increment
			// snapshot, so a row changed by another writer since it was read is not deleted.
			m_UpdateCount ++;

			return 
				"DELETE FROM U21T " +
				" WHERE U21000 = " + SetDBString(m_UserJunctionID)+
				" AND U21903 = " + SetDBInt(m_RecoverUpCount);
		}

		/// <summary>TBLUserJunction値 設定メソッド</summary>
		protected virtual void SetRecord(DBReaderBase inReader)
		{
			// Columns are read by name, so the reader's current row must carry all six of them.
			m_UserJunctionID = inReader.GetDBString("U21000");
			m_OwnerID = inReader.GetDBString("U21001");
			m_UserID = inReader.GetDBString("U21002");
			m_CreateTime = inReader.GetDBUTCDateTime("U21901");
			m_UpdateTime = inReader.GetDBUTCDateTime("U21902");
			m_UpdateCount = inReader.GetDBInt("U21903");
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
			// Only the count and the two timestamps come back from the snapshot taken by the last
			// SQL builder; the IDs keep their current values. Example: after UpdateSQL moved the
			// count from 3 to 4, this sets it back to 3.
			m_UpdateCount = m_RecoverUpCount;
			m_UpdateTime = new UTCDateTime(m_RecoverUpDateDate.DateTime);
			m_CreateTime = new UTCDateTime(m_RecoverCreateDate.DateTime);
		}

		/// <summary>TBLUserJunction値の再取得メソッド</summary>
		public virtual void Refresh(DBConnectionBase inConnection) {
			// Reloads by the current key and throws DBUserException when no row has it; otherwise
			// every field, the key included, is replaced.
			TBLUserJunction lTBLUserJunction = TBLUserJunction.GetTBLUserJunction(m_UserJunctionID,inConnection);
			if (lTBLUserJunction == null) {
				throw new DBUserException("Refresh Error -- Data Not Found");
			}
			SetRefresh(lTBLUserJunction);
		}

		/// <summary>排他TBLUserJunction値の再取得メソッド</summary>
		public virtual void RefreshWithLock(DBConnectionBase inConnection) {
			// Same as Refresh, but the row is read through the locking lookup.
			TBLUserJunction lTBLUserJunction = TBLUserJunction.GetTBLUserJunctionWithLock(m_UserJunctionID,inConnection);
			if (lTBLUserJunction == null) {
				throw new DBUserException("Refresh Error -- Data Not Found");
			}
			SetRefresh(lTBLUserJunction);
		}

		/// <summary>TBLUserJunction値の再取得メソッド(更新回数チェック有り)</summary>
		public virtual bool RefreshWithCheck(DBConnectionBase inConnection) {
			// Returns false and leaves every field untouched when the row is gone or its update
			// count differs from this object's. Example: this object holds 2 and the stored row
			// holds 3, so nothing is copied and the caller learns its copy is stale.
			TBLUserJunction lTBLUserJunction = TBLUserJunction.GetTBLUserJunction(m_UserJunctionID,inConnection);
			if (lTBLUserJunction == null) {
				return false;
			}
			if (m_UpdateCount != lTBLUserJunction.UpdateCount) {
				return false;
			}
			SetRefresh(lTBLUserJunction);
			return true;
		}

		/// <summary>排他TBLUserJunction値の再取得メソッド(更新回数チェック有り)</summary>
		public virtual bool RefreshWithLockCheck(DBConnectionBase inConnection) {
			// Same checks as RefreshWithCheck, but the row is read through the locking lookup.
			TBLUserJunction lTBLUserJunction = TBLUserJunction.GetTBLUserJunctionWithLock(m_UserJunctionID,inConnection);
			if (lTBLUserJunction == null) {
				return false;
			}
			if (m_UpdateCount != lTBLUserJunction.UpdateCount) {
				return false;
			}
			SetRefresh(lTBLUserJunction);
			return true;
		}

		/// <summary>TBLUserJunction値の再取得メソッド中間処理</summary>
		private void SetRefresh(TBLUserJunction inTBLUserJunction) {
			// Shared by all four Refresh methods; SetValue at the end passes the reloaded fields
			// to subclass properties.
			m_UserJunctionID = inTBLUserJunction.UserJunctionID;
			m_OwnerID = inTBLUserJunction.OwnerID;
			m_UserID = inTBLUserJunction.UserID;
			m_CreateTime = inTBLUserJunction.CreateTime;
			m_UpdateTime = inTBLUserJunction.UpdateTime;
			m_UpdateCount = inTBLUserJunction.UpdateCount;
			SetValue();
		}

		/// <summary>TBLUserJunction クラスのコンストラクタです。</summary>
		/// <param name="inEncodedObject">コピー元 TBLUserJunction クラスの EncodedObject プロパティ値</param>
		public TBLUserJunction_Base(string inEncodedObject)
		{
			// Decodes a string produced by EncodedObject after Clear, so the object reproduces
			// that record's six fields.
			SetInterface(new DBCallBackDelegate(InsertSQL),new DBCallBackDelegate(UpdateSQL),new DBCallBackDelegate(DeleteSQL),new ClearCallBackDelegate(ClearRecord),new RecoverCallBackDelegate(RecoverMethod));
			Clear();
			SetRecord(inEncodedObject);
		}

		/// <summary>TBLUserJunction レコード値 取得／設定プロパティ</summary>
		/// <value>TBLUserJunction クラスの TBLUserJunction レコードを BSTR 形式の文字列に変換したものです。</value>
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

		/// <summary>TBLUserJunction値 取得メソッド</summary>
		private string GetRecord()
		{
			// GetValue runs first so subclass property values are included. The slot order, key,
			// owner, user, create, update, count, must match SetRecord(string); times are stored
			// as their SaveDateTimeWithMillisec text and rebuilt there by the UTCDateTime string
			// constructor.
			GetValue();
			BSTRX lBSTRX = new BSTRX(6);
			lBSTRX[0] = m_UserJunctionID;
			lBSTRX[1] = m_OwnerID;
			lBSTRX[2] = m_UserID;
			lBSTRX[3] = m_CreateTime.SaveDateTimeWithMillisec;
			lBSTRX[4] = m_UpdateTime.SaveDateTimeWithMillisec;
			lBSTRX[5] = m_UpdateCount.ToString();
			return lBSTRX.Base64Extension;
		}

		/// <summary>TBLUserJunction値 設定メソッド</summary>
		private void SetRecord(string inBase64)
		{
			// Slots are read in GetRecord's order; Int32.Parse throws if the count slot does not
			// hold an integer.
			BSTRX lBSTRX = new BSTRX(inBase64, BSTRX.StringStyle.Base64Extension);
			m_UserJunctionID = lBSTRX[0];
			m_OwnerID = lBSTRX[1];
			m_UserID = lBSTRX[2];
			m_CreateTime = new UTCDateTime(lBSTRX[3]);
			m_UpdateTime = new UTCDateTime(lBSTRX[4]);
			m_UpdateCount = Int32.Parse(lBSTRX[5]);
			SetValue();
		}

		/// <summary>ユーザ結節ID 取得プロパティ</summary>
		/// <value>ユーザ結節IDを取得する（読取り専用）</value>
		public virtual string UserJunctionID {
			// Read-only from outside; the key changes only through clearing, loading from a reader
			// or a string, and refreshing.
			get { 
				return m_UserJunctionID; 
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

		/// <summary>ユーザID 取得／設定プロパティ</summary>
		/// <value>ユーザIDを取得／設定する</value>
		public virtual string UserID {
			get { 
				return m_UserID; 
			}
			set { 
				m_UserID = value; 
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
