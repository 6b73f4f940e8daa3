/*
 * Holds one row of table U02T in ten private fields and turns those fields into INSERT, UPDATE and
 * DELETE SQL text. The row is filled from a database reader, from a Base64 string, or by a fresh
 * clear; TBLOwnerApp builds rows from this class through its reader constructor. Column U02903 is
 * a write counter: UPDATE and DELETE match on its old value, and the counter and timestamps are
 * first saved to the m_Recover fields so that RecoverMethod can put them back. The Refresh methods
 * re-read the row by its key through TBLOwnerApp's lookups and copy the result into this object.
 */
using System;
using System.Data.SqlClient;
using lorrevia.com.Bridge.DB;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.BCL.DB
{

	/// <summary>
	/// ＴＢＬＯｗｎｅｒＡｐｐ テーブルの基底クラス
	/// </summary>
	public class TBLOwnerApp_Base : DBTableSQL
	{
		//	コンストラクタ


		/// <summary>
		/// コンストラクタ
		/// Ｂｒｇｗｅｂ専用です
		/// </summary>
		public TBLOwnerApp_Base()
		{
			// Hands the SQL builders and the clear and recover methods to the base class as
			// callbacks; each constructor does this before filling any field.
			SetInterface(
				new DBCallBackDelegate(InsertSQL),
				new DBCallBackDelegate(UpdateSQL),
				new DBCallBackDelegate(DeleteSQL),
				new ClearCallBackDelegate(ClearRecord),
				new RecoverCallBackDelegate(RecoverMethod)
			);
			Clear();
		}

		/// <summary>
		/// コンストラクタ
		/// リーダ（ＳＱＬ文の取得結果）
		/// </summary>
		/// <param name="inReader">リーダ</param>
		public TBLOwnerApp_Base(DBReaderBase inReader) : base(inReader)
		{
			SetInterface(
				new DBCallBackDelegate(InsertSQL),
				new DBCallBackDelegate(UpdateSQL),
				new DBCallBackDelegate(DeleteSQL),
				new ClearCallBackDelegate(ClearRecord),
				new RecoverCallBackDelegate(RecoverMethod)
			);
			// The fields are cleared first, so any column the reader does not set keeps its
			// cleared default.
			Clear();
			SetRecord(inReader);
		}

		//	オーバーライドメソッド

		/// <summary>
		/// クリアメソッド
		/// </summary>
		protected virtual void ClearRecord()
		{
			// A cleared row gets a new GUID as its key, so an object made with the parameterless
			// constructor is ready to insert without setting a key.
			m_OwnerAppID = GUID.GetGUID();
			m_OwnerID = "";
			m_AppType = AppTypeCode.Monitor;
			m_AppOwnerID = "";
			m_AppOwnerCD = "";
			m_AppStartTime = UTCDateTime.InitialDateTime;
			m_AppEndTime = UTCDateTime.InitialDateTime;
			m_CreateTime = UTCDateTime.InitialDateTime;
			m_UpdateTime = UTCDateTime.InitialDateTime;
			m_UpdateCount = 0;

			// Subclass hook; it runs after the built-in defaults, so it can override them.
			ClearValue();
		}

		/// <summary>
		/// Ｉｎｓｅｒｔ用ＳＱＬ文を作成する
		/// </summary>
		/// <returns>ＳＱＬ文</returns>
		protected virtual string InsertSQL()
		{
			// Lets a subclass copy derived values into the fields before they are written into the
			// SQL.
			GetValue();

			// Snapshot of the counter and timestamps taken before they change; RecoverMethod
			// restores exactly these.
			m_RecoverUpCount = m_UpdateCount;
			m_RecoverCreateDate = new UTCDateTime(m_CreateTime.DateTime);
			m_RecoverUpDateDate = new UTCDateTime(m_UpdateTime.DateTime);

			m_CreateTime = UTCDateTime.NowDateTime;
			// Update time is set to the same instant as the create time, in its own UTCDateTime
			// instance. The counter is not incremented on insert.
			m_UpdateTime = new UTCDateTime(m_CreateTime.DateTime);

			return	"INSERT INTO U02T (U02000,U02001,U02002,U02003,U02004,U02301,U02302,U02901,U02902,U02903) VALUES (" +
				 SetDBString(m_OwnerAppID) +
				"," + SetDBString(m_OwnerID) +
				"," +  ((int)m_AppType).ToString() +
				"," + SetDBString(m_AppOwnerID) +
				"," + SetDBString(m_AppOwnerCD) +
				"," + SetDBUTCDateTime(m_AppStartTime) +
				"," + SetDBUTCDateTime(m_AppEndTime) +
				"," + SetDBUTCDateTime(m_CreateTime) +
				"," + SetDBUTCDateTime(m_UpdateTime) +
				"," + SetDBInt(m_UpdateCount) +
 ")";
		}

		/// <summary>
		/// Ｕｐｄａｔｅ用ＳＱＬ文を作成する
		/// </summary>
		/// <returns>ＳＱＬ文</returns>
		protected virtual string UpdateSQL()
		{
			GetValue();

			m_RecoverUpCount = m_UpdateCount;
			m_RecoverCreateDate = new UTCDateTime(m_CreateTime.DateTime);
			m_RecoverUpDateDate = new UTCDateTime(m_UpdateTime.DateTime);

			// Example: a row loaded with count 3 saves 3 as the recover value and writes U02903=4.
			// The WHERE clause requires U02903 = 3, so if another writer has already moved the
			// count on, no row matches.
			m_UpdateCount++;

			m_UpdateTime = UTCDateTime.NowDateTime;

			return "UPDATE U02T SET U02001=" + SetDBString(m_OwnerID) +
				",U02002=" +  ((int)m_AppType).ToString() +
				",U02003=" + SetDBString(m_AppOwnerID) +
				",U02004=" + SetDBString(m_AppOwnerCD) +
				",U02301=" + SetDBUTCDateTime(m_AppStartTime) +
				",U02302=" + SetDBUTCDateTime(m_AppEndTime) +
				",U02901=" + SetDBUTCDateTime(m_CreateTime) +
				",U02902=" + SetDBUTCDateTime(m_UpdateTime) +
				",U02903=" + SetDBInt(m_UpdateCount) +
				" WHERE U02000 = " + SetDBString(m_OwnerAppID) +
				" AND U02903 = " + SetDBInt(m_RecoverUpCount);
		}

		/// <summary>
		/// Ｄｅｌｅｔｅ用ＳＱＬ文を作成する
		/// </summary>
		/// <returns>ＳＱＬ文</returns>
		protected virtual string DeleteSQL()
		{
			GetValue();

			m_RecoverUpCount = m_UpdateCount;
			m_RecoverCreateDate = new UTCDateTime(m_CreateTime.DateTime);
			m_RecoverUpDateDate = new UTCDateTime(m_UpdateTime.DateTime);

			// Only the pre-increment value saved in m_RecoverUpCount appears in the DELETE
			// statement.
			m_UpdateCount++;

			return  "DELETE FROM U02T " +
				" WHERE U02000 = " + SetDBString(m_OwnerAppID) +
				" AND U02903 = " + SetDBInt(m_RecoverUpCount);
		}

		/// <summary>
		/// フィールドの再取得の時起動するメソッド
		/// </summary>
		/// <param name="inReader">リーダ</param>
		protected virtual void SetRecord(DBReaderBase inReader)
		{
			// Column map: U02000 key, U02001 owner, U02002 app type as an int, U02003 and U02004
			// app owner values, U02301 and U02302 start and end times, U02901 created, U02902
			// updated, U02903 counter.
			m_OwnerAppID = inReader.GetDBString("U02000");
			m_OwnerID = inReader.GetDBString("U02001");
			m_AppType = (AppTypeCode)inReader.GetDBInt("U02002");
			m_AppOwnerID = inReader.GetDBString("U02003");
			m_AppOwnerCD = inReader.GetDBString("U02004");
			m_AppStartTime = inReader.GetDBUTCDateTime("U02301");
			m_AppEndTime = inReader.GetDBUTCDateTime("U02302");
			m_CreateTime = inReader.GetDBUTCDateTime("U02901");
			m_UpdateTime = inReader.GetDBUTCDateTime("U02902");
			m_UpdateCount = inReader.GetDBInt("U02903");
			SetValue();
		}

		/// <summary>
		/// プログラマブルな属性の設定メソッド (追加編集可能) 投入の終了の時呼ばれます
		/// </summary>
		protected virtual void SetValue()
		{
		}

		/// <summary>
		/// プログラマブルな属性の取得メソッド (追加編集可能) 投入処理の呼び出し前に呼ばれます
		/// </summary>
		protected virtual void GetValue()
		{
		}

		/// <summary>
		/// プログラマブルな属性のクリアメソッド (追加編集可能) クリヤ処理の呼出し時に呼ばれます
		/// </summary>
		protected virtual void ClearValue()
		{
		}

		/// <summary>
		/// リカバーメソッド
		/// </summary>
		protected virtual void RecoverMethod()
		{
			// Undoes the counter and timestamp changes made by the last SQL builder call, using
			// the snapshot that builder took.
			m_UpdateCount = m_RecoverUpCount;
			m_UpdateTime = new UTCDateTime(m_RecoverUpDateDate.DateTime);
			m_CreateTime = new UTCDateTime(m_RecoverCreateDate.DateTime);
		}

		/// <summary>
		/// データのリフレッシュメソッド (追加編集不可能)
		/// 同じキー情報で情報を取得して、自分のフィールドを再設定する
		/// </summary>
		/// <param name="inConnection">コネクション</param>
		public virtual void Refresh(DBConnectionBase inConnection)
		{
			TBLOwnerApp tTBLOwnerApp;
			// Looks the row up by this object's current key; null comes back unless exactly one
			// row matches.
			tTBLOwnerApp = TBLOwnerApp.GetTBLOwnerApp(m_OwnerAppID, inConnection);
			if (tTBLOwnerApp == null)
			{
				throw new DBUserException("Refresh Error -- Data Not Found");
			}
			SetRefresh(tTBLOwnerApp);
		}

		/// <summary>
		/// データのリフレッシュメソッド (追加編集不可能)
		/// 同じキー情報でＬｏｃｋ付き情報を取得して、自分のフィールドを再設定する
		/// </summary>
		/// <param name="inConnection">コネクション</param>
		public virtual void RefreshWithLock(DBConnectionBase inConnection)
		{
			TBLOwnerApp tTBLOwnerApp;
			// The locked lookup throws DBUserException if the connection has no open transaction.
			tTBLOwnerApp = TBLOwnerApp.GetTBLOwnerAppWithLock(m_OwnerAppID, inConnection);
			if (tTBLOwnerApp == null)
			{
				throw new DBUserException("Refresh Error -- Data Not Found");
			}
			SetRefresh(tTBLOwnerApp);
		}

		/// <summary>
		/// データのリフレッシュメソッド (追加編集不可能)
		/// 情報を取得して、同時に情報の確認をして、自分のフィールドを再設定する
		/// 情報が正常に取得できれば true を返す
		/// </summary>
		/// <param name="inConnection">コネクション</param>
		/// <returns>取得の成功確認[true:成功/false:失敗]</returns>
		public virtual bool RefreshWithCheck(DBConnectionBase inConnection)
		{
			TBLOwnerApp tTBLOwnerApp;
			tTBLOwnerApp = TBLOwnerApp.GetTBLOwnerApp(m_OwnerAppID, inConnection);
			if (tTBLOwnerApp == null)
			{
				return false;
			}
			// A different counter means the stored row was written after this object was loaded;
			// false is returned and none of the fields are changed.
			if (m_UpdateCount != tTBLOwnerApp.UpdateCount)
			{
				return false;
			}
			SetRefresh(tTBLOwnerApp);
			return true;
		}

		/// <summary>
		/// データのリフレッシュメソッド (追加編集不可能)
		/// 情報を取得して、同時に情報の確認をして、自分のフィールドを再設定する
		/// Ｌｏｃｋ付きで取得する
		/// 情報が正常に取得できれば true を返す
		///	同じキー情報でＬｏｃｋ付き情報を取得して、自分のフィールドを再設定する
		/// </summary>
		/// <param name="inConnection">コネクション</param>
		/// <returns>取得の成功確認[true:成功/false:失敗]</returns>
		public virtual bool RefreshWithLockCheck(DBConnectionBase inConnection)
		{
			TBLOwnerApp tTBLOwnerApp;
			// The UPDLOCK select has already run at this point, so a false result does not undo
			// the lock taken within the transaction.
			tTBLOwnerApp = TBLOwnerApp.GetTBLOwnerAppWithLock(m_OwnerAppID, inConnection);
			if (tTBLOwnerApp == null)
			{
				return false;
			}
			if (m_UpdateCount != tTBLOwnerApp.UpdateCount)
			{
				return false;
			}
			SetRefresh(tTBLOwnerApp);
			return true;
		}

		/// <summary>
		/// リフレッシュ用処理
		/// </summary>
		/// <param name="inTBLOwnerApp">ＴＢＬＯｗｎｅｒＡｐｐ</param>
		private void SetRefresh(TBLOwnerApp inTBLOwnerApp)
		{
			// Copies all ten column values, including key and counter; the m_Recover snapshot
			// fields are left as they are.
			m_OwnerAppID = inTBLOwnerApp.OwnerAppID;
			m_OwnerID = inTBLOwnerApp.OwnerID;
			m_AppType = inTBLOwnerApp.AppType;
			m_AppOwnerID = inTBLOwnerApp.AppOwnerID;
			m_AppOwnerCD = inTBLOwnerApp.AppOwnerCD;
			m_AppStartTime = inTBLOwnerApp.AppStartTime;
			m_AppEndTime = inTBLOwnerApp.AppEndTime;
			m_CreateTime = inTBLOwnerApp.CreateTime;
			m_UpdateTime = inTBLOwnerApp.UpdateTime;
			m_UpdateCount = inTBLOwnerApp.UpdateCount;

			SetValue();
		}

		//	インタフェース

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="inEncodedObject">Ｂａｓｅ６４に変換された基データ列</param>
		public TBLOwnerApp_Base(string inEncodedObject)
		{
			SetInterface(
				new DBCallBackDelegate(InsertSQL),
				new DBCallBackDelegate(UpdateSQL),
				new DBCallBackDelegate(DeleteSQL),
				new ClearCallBackDelegate(ClearRecord),
				new RecoverCallBackDelegate(RecoverMethod)
			);
			Clear();
			// Decodes a string produced by EncodedObject; a non-numeric app type or counter makes
			// int.Parse throw.
			SetRecord(inEncodedObject);
		}

		/// <summary>
		/// 中味を含めて、オブジェクトをＢａｓｅ６４にＥｎｃｏｄｅするプロパティ
		/// </summary>
		public virtual string EncodedObject
		{
			// Reading and then writing this value round-trips all ten column fields.
			get
			{
				return GetRecord();
			}
			set
			{
				SetRecord(value);
			}
		}

		/// <summary>
		/// Ｂａｓｅ６４に変換するメソッド
		/// </summary>
		private string GetRecord()
		{
			GetValue();
			// Slot order 0 to 9 must match the indexes read by SetRecord(string). Times are kept
			// with milliseconds so that they survive the round trip.
			BSTRX tBSTRX = new BSTRX(10);
			tBSTRX[0] = m_OwnerAppID;
			tBSTRX[1] = m_OwnerID;
			tBSTRX[2] =  Convert.ToString((int)m_AppType);
			tBSTRX[3] = m_AppOwnerID;
			tBSTRX[4] = m_AppOwnerCD;
			tBSTRX[5] = m_AppStartTime.SaveDateTimeWithMillisec;
			tBSTRX[6] = m_AppEndTime.SaveDateTimeWithMillisec;
			tBSTRX[7] = m_CreateTime.SaveDateTimeWithMillisec;
			tBSTRX[8] = m_UpdateTime.SaveDateTimeWithMillisec;
			tBSTRX[9] = m_UpdateCount.ToString();
			return tBSTRX.Base64Extension;
		}

		/// <summary>
		/// Ｂａｓｅ６４から変換するメソッド
		/// </summary>
		/// <param name="inBase64">Base64</param>
		private void SetRecord(string inBase64)
		{
			BSTRX tBSTRX = new BSTRX(inBase64, BSTRX.StringStyle.Base64Extension);
			m_OwnerAppID = tBSTRX[0];
			m_OwnerID = tBSTRX[1];
			m_AppType = (AppTypeCode)int.Parse(tBSTRX[2]);
			m_AppOwnerID = tBSTRX[3];
			m_AppOwnerCD = tBSTRX[4];
			m_AppStartTime = new UTCDateTime(tBSTRX[5]);
			m_AppEndTime = new UTCDateTime(tBSTRX[6]);
			m_CreateTime = new UTCDateTime(tBSTRX[7]);
			m_UpdateTime = new UTCDateTime(tBSTRX[8]);
			m_UpdateCount = int.Parse(tBSTRX[9]);
			SetValue();
		}

		//	メンバ変数

		private int m_RecoverUpCount;
		/// <summary>
		/// Together with m_RecoverUpCount, these hold the state saved by InsertSQL, UpdateSQL and
		/// DeleteSQL for RecoverMethod.
		/// </summary>
		private UTCDateTime m_RecoverCreateDate;
		private UTCDateTime m_RecoverUpDateDate;
		/// <summary>
		/// Primary key, column U02000; it is used in the WHERE clause of UPDATE, DELETE and every
		/// Refresh lookup.
		/// </summary>
		private string m_OwnerAppID;
		private string m_OwnerID;
		private AppTypeCode m_AppType;
		private string m_AppOwnerID;
		private string m_AppOwnerCD;
		private UTCDateTime m_AppStartTime;
		private UTCDateTime m_AppEndTime;
		private UTCDateTime m_CreateTime;
		private UTCDateTime m_UpdateTime;
		/// <summary>
		/// Write counter, column U02903. UpdateSQL and DeleteSQL raise it by one, while InsertSQL
		/// writes it unchanged.
		/// </summary>
		private int m_UpdateCount;

		//	メンバプロパティ
		
		/// <summary>
		/// Ｇｅｔ専用プロパティ
		/// 「ＣＡＰＩ・クライアント私書箱Ｉ・Ｄ」
		/// クライアント這い回り目印になるところの Key
		/// </summary>
		public virtual string OwnerAppID
		{
			// Read-only; the key changes only through ClearRecord, loading, decoding or refresh.
			get
			{
				return m_OwnerAppID;
			}
		}

		/// <summary>
		/// プロパティ
		/// 「ＣＡＰＩ・所有者Ｉ・Ｄ」
		/// ＣＡＰＩが持ち回るセキュリティ情報 誰が使用しているか 所属部門、所属社
		/// </summary>
		public virtual string OwnerID
		{
			get
			{
				return m_OwnerID;
			}
			set
			{
				m_OwnerID = value;
			}
		}

		/// <summary>
		/// プロパティ
		/// 「ＣＡＰＩ・種別」
		/// Ｂｒｇｗｅｂ、Ｍｏｎｉｔｏｒ_Ｉｊ_、ＳａＳホスト
		/// </summary>
		public virtual AppTypeCode AppType
		{
			get
			{
				return m_AppType;
			}
			set
			{
				m_AppType = value;
			}
		}

		/// <summary>
		/// プロパティ
		/// 「ＣＡＰＩ・所有者Ｉ・Ｄ」
		/// ＣＡＰＩを使ってログインしているユーザ または、ＳａＳ側  は受け付けて
		/// 返却したＣＡＰＩを含めた全てのリクエストが同じユーザとなります。
		///  それぞれの行動権限は変えられない
		/// </summary>
		public virtual string AppOwnerID
		{
			get
			{
				return m_AppOwnerID;
			}
			set
			{
				m_AppOwnerID = value;
			}
		}

		/// <summary>
		/// プロパティ
		/// 「ＣＡＰＩ・所有者コード」
		/// ＣＡＰＩアプリ固有情報（ＣＳＶレイアウトなど）
		/// </summary>
		public virtual string AppOwnerCD
		{
			get
			{
				return m_AppOwnerCD;
			}
			set
			{
				m_AppOwnerCD = value;
			}
		}

		/// <summary>
		/// プロパティ
		/// 「ＣＡＰＩ・使用可能開始日時」
		/// 時間到達無効が設定
		/// </summary>
		public virtual UTCDateTime AppStartTime
		{
			get
			{
				return m_AppStartTime;
			}
			set
			{
				m_AppStartTime = value;
			}
		}

		/// <summary>
		/// プロパティ
		/// 「ＣＡＰＩ・使用可能終了日時」
		/// 時間到達無効が設定
		/// </summary>
		public virtual UTCDateTime AppEndTime
		{
			get
			{
				return m_AppEndTime;
			}
			set
			{
				m_AppEndTime = value;
			}
		}

		/// <summary>
		/// Ｇｅｔ専用プロパティ
		/// 「登録日時」
		/// Ｉｎｓｅｒｔ時に書き換わります
		/// </summary>
		public virtual UTCDateTime CreateTime
		{
			// Set to the current time by InsertSQL, and restored by RecoverMethod.
			get
			{
				return m_CreateTime;
			}
		}

		/// <summary>
		/// Ｇｅｔ専用プロパティ
		/// 「更新日時」
		/// このレコードの最後の書き込み日時
		/// Ｕｐｄａｔｅ時に書き換わります
		/// </summary>
		public virtual UTCDateTime UpdateTime
		{
			get
			{
				return m_UpdateTime;
			}
		}

		/// <summary>
		/// Ｇｅｔ専用プロパティ
		/// 「更新回数」
		/// 排他処理用の同時更新エラー回避用のプロパティ
		/// このレコードの保存回数
		/// Ｕｐｄａｔｅ、Ｄｅｌｅｔｅ時に書き換わります
		/// </summary>
		public virtual int UpdateCount
		{
			// RefreshWithCheck and RefreshWithLockCheck compare against this value to detect a
			// changed row.
			get
			{
				return m_UpdateCount;
			}
		}
	}

}
