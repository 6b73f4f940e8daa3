/*
 * Maps one row of table U01T to an object whose fields can be loaded from a database reader, from
 * another instance, or from a Base64 string, and can be written back as INSERT, UPDATE or DELETE
 * text. The constructors register the SQL builders, the clear routine and the recover routine with
 * the DBTableSQL base class through SetInterface, then clear the fields. Each SQL builder first
 * saves the update count and the two timestamps, then changes them. RecoverMethod puts the saved
 * values back. UPDATE and DELETE match the row on its owner ID and the update count read earlier,
 * so a row changed by another writer is not matched.
 */
using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.BCL.DB
{
	/// <summary>
	/// 汎用テーブル　Ｕ０１Ｔ  -- Ｔａｂｌｅ　Ｂａｓｅ　Ｃｌａｓｓ
	/// </summary>
	public class TBLUniversalOwner_Base : DBTableSQL
	{
		// レコード生成用データ
		private Int32 m_RecoverUpCount;
		/// <summary>
		/// These fields, together with m_RecoverUpCount above, are a snapshot that InsertSQL,
		/// UpdateSQL and DeleteSQL take before they change the count or the timestamps;
		/// RecoverMethod copies them back.
		/// </summary>
		private UTCDateTime m_RecoverCreateDate;
		private UTCDateTime m_RecoverUpDateDate;

		// プロパティ値
		private string m_OwnerID;
		/// <summary>
		/// Column mapping used by the SQL builders: OwnerID U01000 (the key in every WHERE),
		/// OwnerCD U01001, OwnerName U01002, BillingType U01201, BillingCD U01202, DepartmentID
		/// U01203.
		/// </summary>
		private string m_OwnerCD;
		private string m_OwnerName;
		private BillingTypeCode m_BillingType;
		private string m_BillingCD;
		private string m_DepartmentID;
		/// <summary>
		/// Start and end times go to U01301 and U01302, Information to U01800, create and update
		/// times to U01901 and U01902, and the update count to U01903.
		/// </summary>
		private UTCDateTime m_OwnerStartTime;
		private UTCDateTime m_OwnerEndTime;
		private string m_Information;
		private UTCDateTime m_CreateTime;
		private UTCDateTime m_UpdateTime;
		private Int32 m_UpdateCount;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public TBLUniversalOwner_Base()
		{
			// コールバックメソッド登録
			SetInterface(
				new DBCallBackDelegate(
					InsertSQL
				), 
				new DBCallBackDelegate(
					UpdateSQL
				), 
				new DBCallBackDelegate(
					DeleteSQL
				),
				new ClearCallBackDelegate(
					ClearRecord
				), 
				new RecoverCallBackDelegate(
					RecoverMethod
				)
			);

			// 初期化
			Clear();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="inReader">DataReader</param>
		public TBLUniversalOwner_Base(DBReaderBase inReader) : base(inReader)
		{
			// コールバックメソッド登録
			SetInterface(
				new DBCallBackDelegate(
					InsertSQL
				), 
				new DBCallBackDelegate(
					UpdateSQL
				),
				new DBCallBackDelegate(
					DeleteSQL
				),
				new ClearCallBackDelegate(
					ClearRecord
				), 
				new RecoverCallBackDelegate(
					RecoverMethod
				)
			);

			// 初期化
			Clear();
			// データ読み込み
			SetRecord(inReader);
		}

		/// <summary>
		/// プロパティのクリア
		/// </summary>
		protected virtual void ClearRecord()
		{
			// プロパティの初期化
			m_OwnerID = string.Empty;
			m_OwnerCD = string.Empty;
			m_OwnerName = string.Empty;
			// A cleared record starts as BillingType SDE with NoCharge true, not as the enum's
			// default value.
			m_BillingType = BillingTypeCode.SDE;
			m_BillingCD = string.Empty;
			m_DepartmentID = string.Empty;
			m_OwnerStartTime = UTCDateTime.InitialDateTime;
			m_OwnerEndTime = UTCDateTime.InitialDateTime;
			m_Information = string.Empty;
			// NoCharge is an auto-property rather than an m_ field, so it is reset here through
			// its setter.
			NoCharge = true;
			// ※
			m_CreateTime = UTCDateTime.InitialDateTime;
			m_UpdateTime = UTCDateTime.InitialDateTime;
			// Zero is the update count that a new record's INSERT writes, since InsertSQL does not
			// increment it.
			m_UpdateCount = 0;

			// クリア後処理
			ClearValue();
		}

		/// <summary>
		/// INSERT文生成
		/// </summary>
		/// <returns>INSERT文</returns>
		protected virtual string InsertSQL()
		{
			// GetValue is an empty hook that lets a subclass push its own values into the fields
			// before they are read for SQL.
			GetValue();
			// レコード生成用データ保持
			m_RecoverUpCount = m_UpdateCount;
			// New UTCDateTime objects are built from the DateTime values, so later changes to
			// m_CreateTime and m_UpdateTime do not reach the snapshot.
			m_RecoverCreateDate = new UTCDateTime(m_CreateTime.DateTime);
			m_RecoverUpDateDate = new UTCDateTime(m_UpdateTime.DateTime);
			// ※
			m_CreateTime = UTCDateTime.NowDateTime;
			m_UpdateTime = new UTCDateTime(m_CreateTime.DateTime);

			// The values are joined into the statement as literal text, and each SetDB helper
			// formats its value for SQL. The owner name is formatted with the UNICODE Base64
			// variant, while BillingCD and Information use the plain variant.
			return "INSERT INTO U01T (" +
				"U01000," +
				"U01001," +
				"U01002," +
				"U01201," +
				"U01202," +
				"U01203," +
				"U01301," +
				"U01302," +
				"U01800," +
				"U01801," +
				"U01901," +
				"U01902," +
				"U01903" +
				") VALUES (" +
				SetDBString(m_OwnerID) + "," +
				SetDBString(m_OwnerCD) + "," +
				SetDBBase64ExtensionString_UNICODE(m_OwnerName) + "," +
				((Int32)m_BillingType).ToString() + "," +
				SetDBBase64ExtensionString(m_BillingCD) + "," +
				SetDBString(m_DepartmentID) + "," +
				SetDBUTCDateTime(m_OwnerStartTime) + "," +
				SetDBUTCDateTime(m_OwnerEndTime) + "," +
				SetDBBase64ExtensionString(m_Information) + "," +
				SetDBBoolString(NoCharge) + "," +
				SetDBUTCDateTime(m_CreateTime) + "," +
				SetDBUTCDateTime(m_UpdateTime) + "," +
				SetDBInt(m_UpdateCount) +
				")";
		}

		/// <summary>
		/// UDATE文生成
		/// </summary>
		/// <returns>UPDATE文</returns>
		protected virtual string UpdateSQL()
		{
			// The same hook and snapshot order as InsertSQL applies here; the snapshot has to come
			// before the increment, because the WHERE clause needs the old count.
			GetValue();
			// レコード生成用データ保持
			m_RecoverUpCount = m_UpdateCount;
			m_RecoverCreateDate = new UTCDateTime(m_CreateTime.DateTime);
			m_RecoverUpDateDate = new UTCDateTime(m_UpdateTime.DateTime);
			// ※
			m_UpdateCount++;
			m_UpdateTime = UTCDateTime.NowDateTime;

			return "UPDATE U01T SET " +
				"U01001=" + SetDBString(m_OwnerCD) +","+
				"U01002=" + SetDBBase64ExtensionString_UNICODE(m_OwnerName) +","+
				"U01201=" + ((Int32)m_BillingType).ToString() +","+
				"U01202=" + SetDBBase64ExtensionString(m_BillingCD) +","+
				"U01203=" + SetDBString(m_DepartmentID) +","+
				"U01301=" + SetDBUTCDateTime(m_OwnerStartTime) +","+
				"U01302=" + SetDBUTCDateTime(m_OwnerEndTime) +","+
				"U01800=" + SetDBBase64ExtensionString(m_Information) +","+
				"U01801=" + SetDBBoolString(NoCharge) +","+
				"U01901=" + SetDBUTCDateTime(m_CreateTime) +","+
				"U01902=" + SetDBUTCDateTime(m_UpdateTime) +","+
				"U01903=" + SetDBInt(m_UpdateCount) +" "+
				"WHERE U01000 = " + SetDBString(m_OwnerID)  +" "+
				"AND U01903 = " + SetDBInt(m_RecoverUpCount);
		}

		/// <summary>
		/// DELETE文生成
		/// </summary>
		/// <returns>DELETE文</returns>
		protected virtual string DeleteSQL()
		{
			// DELETE takes the same snapshot, so RecoverMethod can undo the count increment below.
			GetValue();
			// レコード生成用データ保持
			m_RecoverUpCount = m_UpdateCount;
			m_RecoverCreateDate = new UTCDateTime(m_CreateTime.DateTime);
			m_RecoverUpDateDate = new UTCDateTime(m_UpdateTime.DateTime);
			// ※
			m_UpdateCount++;

			return "DELETE FROM U01T " +
				" WHERE U01000 = " + SetDBString(m_OwnerID)  +" "+
				"AND U01903 = " + SetDBInt(m_RecoverUpCount);
		}

		/// <summary>
		/// プロパティへの値の格納
		/// </summary>
		/// <param name="inReader">DataReader</param>
		protected virtual void SetRecord(DBReaderBase inReader)
		{
			// プロパティの初期化
			m_OwnerID = inReader.GetDBString("U01000");
			m_OwnerCD = inReader.GetDBString("U01001");
			m_OwnerName = inReader.GetDBString("U01002");
			// Only names that begin with the "[U]" or "[8]" prefix are decoded; any other stored
			// value is kept exactly as read.
			if (m_OwnerName.StartsWith("[U]") || m_OwnerName.StartsWith("[8]"))
			{
				m_OwnerName = ConvertMethod.Base64Extension2String(m_OwnerName);
			}

			// プロパティの振り分け
			Int32 BillingTypeCD = inReader.GetDBInt("U01201");
			// Three stored codes are mapped to enum members and force NoCharge to true, ignoring
			// U01801. For example, 9910 gives BillingType SDE and NoCharge true. Any other code is
			// cast to the enum as it is, and NoCharge comes from U01801.
			if (BillingTypeCD == 9900)
			{
				m_BillingType = BillingTypeCode.Sales;
				NoCharge = true;
			}
			else if (BillingTypeCD == 9910)
			{
				m_BillingType = BillingTypeCode.SDE;
				NoCharge = true;
			}
			else if (BillingTypeCD == 9920)
			{
				m_BillingType = BillingTypeCode.Internal;
				NoCharge = true;
			}
			else
			{
				m_BillingType = (BillingTypeCode)BillingTypeCD;
				// When U01801 is null, NoCharge is false.
				NoCharge = inReader.GetDBBoolString_Null("U01801", false);
			}
			m_BillingCD = inReader.GetDBBase64ExtensionString("U01202");
			m_DepartmentID = inReader.GetDBString("U01203");
			m_OwnerStartTime = inReader.GetDBUTCDateTime("U01301");
			m_OwnerEndTime = inReader.GetDBUTCDateTime("U01302");
			// A null U01800 becomes an empty string, so Information is not null after a read.
			m_Information = inReader.GetDBBase64ExtensionString_Null("U01800", string.Empty);

			// ※
			m_CreateTime = inReader.GetDBUTCDateTime("U01901");
			m_UpdateTime = inReader.GetDBUTCDateTime("U01902");
			// The count read here is the one that a later UpdateSQL or DeleteSQL matches in its
			// WHERE clause.
			m_UpdateCount = inReader.GetDBInt("U01903");

			// 値の格納後処理
			SetValue();
		}

		/// <summary>
		/// プロパティへの値の格納後処理
		/// </summary>
		protected virtual void SetValue()
		{
		}

		/// <summary>
		/// プロパティ取得前処理
		/// </summary>
		protected virtual void GetValue()
		{
		}

		/// <summary>
		/// プロパティのクリア後処理
		/// </summary>
		protected virtual void ClearValue()
		{
		}

		/// <summary>
		/// レコードの生成
		/// </summary>
		protected virtual void RecoverMethod()
		{
			// Restores the count and both timestamps from the snapshot taken by the last SQL
			// builder call. Before any such call, the snapshot fields have not been set.
			m_UpdateCount = m_RecoverUpCount;
			m_UpdateTime = new UTCDateTime(m_RecoverUpDateDate.DateTime);
			m_CreateTime = new UTCDateTime(m_RecoverCreateDate.DateTime);
		}

		/// <summary>
		/// リフレッシュ
		/// </summary>
		/// <param name="inConnection">DB接続インスタンス</param>
		public virtual void Refresh(DBConnectionBase inConnection)
		{
			// Reloads this record by its current m_OwnerID. A missing row throws DBUserException
			// and leaves the fields unchanged.
			TBLUniversalOwner wTargetTBL = TBLUniversalOwner.GetTBLUniversalOwner(m_OwnerID, inConnection);
			if (wTargetTBL == null)
			{
				throw new DBUserException("Refresh Error -- Data Not Found");
			}

			SetRefresh(wTargetTBL);
		}

		/// <summary>
		/// リフレッシュ With ロック
		/// </summary>
		/// <param name="inConnection">DB接続インスタンス</param>
		public virtual void RefreshWithLock(DBConnectionBase inConnection)
		{
			// Same as Refresh, but loads through the WithLock lookup.
			TBLUniversalOwner wTargetTBL = TBLUniversalOwner.GetTBLUniversalOwnerWithLock(m_OwnerID, inConnection);
			if (wTargetTBL == null)
			{
				throw new DBUserException("Refresh Error -- Data Not Found");
			}

			SetRefresh(wTargetTBL);
		}

		/// <summary>
		/// リフレッシュ With 更新チェック
		/// </summary>
		/// <param name="inConnection">DB接続インスタンス</param>
		public virtual bool RefreshWithCheck(DBConnectionBase inConnection)
		{
			// Reloads this record by its current m_OwnerID, returning false instead of throwing
			// when the row cannot be used.
			TBLUniversalOwner wTargetTBL = TBLUniversalOwner.GetTBLUniversalOwner(m_OwnerID, inConnection);
			// 既に削除
			if (wTargetTBL == null)
			{
				// The row is gone; the fields stay as they were.
				return false;
			}

			// 他端末で更新
			if (this.m_UpdateCount != wTargetTBL.UpdateCount)
			{
				// The stored count differs from the one held here, so the caller learns that the
				// row was changed elsewhere, and no values are copied in.
				return false;
			}

			SetRefresh(wTargetTBL);

			return true;
		}

		/// <summary>
		/// リフレッシュ With ロック With 更新チェック
		/// </summary>
		/// <param name="inConnection">DB接続インスタンス</param>
		public virtual bool RefreshWithLockCheck(DBConnectionBase inConnection)
		{
			// Same checks as RefreshWithCheck, but the row is loaded through the WithLock lookup.
			TBLUniversalOwner wTargetTBL = TBLUniversalOwner.GetTBLUniversalOwnerWithLock(m_OwnerID, inConnection);
			// 既に削除
			if (wTargetTBL == null)
			{
				return false;
			}

			// 他端末で更新
			if (this.m_UpdateCount != wTargetTBL.UpdateCount)
			{
				return false;
			}

			SetRefresh(wTargetTBL);

			return true;
		}

		/// <summary>
		/// リフレッシュの際の値の格納
		/// </summary>
		/// <param name="inTBLUniversalOwner">TBLUniversalOwner</param>
		private void SetRefresh(TBLUniversalOwner inTBLUniversalOwner)
		{
			// プロパティの初期化
			m_OwnerID = inTBLUniversalOwner.OwnerID;
			// Copies every value, including NoCharge and the read-only timestamps and count, from
			// the freshly loaded instance, then runs the same SetValue hook as a database read.
			m_OwnerCD = inTBLUniversalOwner.OwnerCD;
			m_OwnerName = inTBLUniversalOwner.OwnerName;
			m_BillingType = inTBLUniversalOwner.BillingType;
			m_BillingCD = inTBLUniversalOwner.BillingCD;
			m_DepartmentID = inTBLUniversalOwner.DepartmentID;
			m_OwnerStartTime = inTBLUniversalOwner.OwnerStartTime;
			m_OwnerEndTime = inTBLUniversalOwner.OwnerEndTime;
			m_Information = inTBLUniversalOwner.Information;
			NoCharge = inTBLUniversalOwner.NoCharge;
			// ※
			m_CreateTime = inTBLUniversalOwner.CreateTime;
			m_UpdateTime = inTBLUniversalOwner.UpdateTime;
			m_UpdateCount = inTBLUniversalOwner.UpdateCount;

			// 値の格納後処理
			SetValue();
		}
		/// <summary>
		/// コンストラクタ（Base64エンコード文字列を指定して
		///　テーブルクラスを初期化します。）
		/// </summary>
		/// <param name="inEncodedObject">TBLUniversalOwner・インスタンスのBase64エンコード文字列</param>
		public TBLUniversalOwner_Base(string inEncodedObject)
		{
			//コールバックメソッド登録
			SetInterface(
				new DBCallBackDelegate(
					InsertSQL
				), 
				new DBCallBackDelegate(
					UpdateSQL
				), 
				new DBCallBackDelegate(
					DeleteSQL
				),
				new ClearCallBackDelegate(
					ClearRecord
				), 
				new RecoverCallBackDelegate(
					RecoverMethod
				)
			);

			//初期化
			this.Clear();
			//データ読み込み
			this.SetRecord(inEncodedObject);
		}
		/// <summary>
		/// ＴＢＬＵｎｉｖｅｒｓａｌＯｗｎｅｒ・エンコード済オブジェクト
		/// </summary>
		public virtual string EncodedObject
		{
			// Reading this property runs GetValue and serializes the current fields; the protected
			// setter replaces every field from an encoded string.
			get
			{
				return this.GetRecord();
			}
			protected set
			{
				this.SetRecord(value);
			}
		}
		/// <summary>
		/// ＴＢＬＵｎｉｖｅｒｓａｌＯｗｎｅｒ内のレコード値をBase64エンコード文字列にして返します。
		/// </summary>
		/// <returns>Base64エンコード文字列</returns>
		private string GetRecord()
		{
			//テーブル値を取得
			GetValue();
			//返却用変数・生成
			BSTRX wEncodedObject = new BSTRX(13);
			//オーナーＩＤ
			wEncodedObject[0] = this.m_OwnerID;
			//オーナーＣＤ
			wEncodedObject[1] = this.m_OwnerCD;
			//オーナー名
			wEncodedObject[2] = this.m_OwnerName;
			//請求区分
			wEncodedObject[3] = Convert.ToString((Int32)this.m_BillingType);
			//請求ＣＤ
			wEncodedObject[4] = this.m_BillingCD;
			//部門ＩＤ
			wEncodedObject[5] = this.m_DepartmentID;
			//開始日時
			wEncodedObject[6] = this.m_OwnerStartTime.SaveDateTimeWithMillisec;
			//終了日時
			wEncodedObject[7] = this.m_OwnerEndTime.SaveDateTimeWithMillisec;
			//情報
			wEncodedObject[8] = this.m_Information;
			//請求無し
			wEncodedObject[9] = this.NoCharge.ToString();
			//作成日時
			wEncodedObject[10] = this.m_CreateTime.SaveDateTimeWithMillisec;
			//更新日時
			wEncodedObject[11] = this.m_UpdateTime.SaveDateTimeWithMillisec;
			//更新回数
			wEncodedObject[12] = this.m_UpdateCount.ToString();
			//Base64で返す
			return wEncodedObject.Base64Extension;
		}
		/// <summary>
		///　引数のBase64文字列のデータをＴＢＬＵｎｉｖｅｒｓａｌＯｗｎｅｒ内に展開します。
		/// </summary>
		/// <param name="inBase64">Ｂａｓｅ６４文字列</param>
		private void SetRecord(string inBase64)
		{
			// The slot order must match GetRecord: 0 to 12 hold ID, CD, name, billing type,
			// billing CD, department, start, end, information, NoCharge, create time, update time
			// and count. The billing type is cast straight from its number, without the three-code
			// mapping used for database reads. Int32.Parse and bool.Parse throw on malformed
			// slots.
			BSTRX wDecodeObject = new BSTRX(inBase64, BSTRX.StringStyle.Base64);
			//オーナーＩＤ
			this.m_OwnerID = wDecodeObject[0];
			//オーナーＣＤ
			this.m_OwnerCD = wDecodeObject[1];
			//オーナー名
			this.m_OwnerName = wDecodeObject[2];
			//請求区分
			this.m_BillingType = (BillingTypeCode)Int32.Parse(wDecodeObject[3]);
			//請求ＣＤ
			this.m_BillingCD = wDecodeObject[4];
			//部門ＩＤ
			this.m_DepartmentID = wDecodeObject[5];
			//開始日時
			this.m_OwnerStartTime = new UTCDateTime(wDecodeObject[6]);
			//終了日時
			this.m_OwnerEndTime = new UTCDateTime(wDecodeObject[7]);
			//情報
			this.m_Information = wDecodeObject[8];
			//請求無し
			this.NoCharge = bool.Parse(wDecodeObject[9]);
			//作成日時
			this.m_CreateTime = new UTCDateTime(wDecodeObject[10]);
			//更新日時
			this.m_UpdateTime = new UTCDateTime(wDecodeObject[11]);
			//更新回数
			this.m_UpdateCount = Int32.Parse(wDecodeObject[12]);
			//値の格納後処理
			this.SetValue();
		}

		/// <summary>
		/// オーナーＩＤ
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
		/// オーナーＣＤ
		/// </summary>
		public virtual string OwnerCD
		{
			get
			{
				return m_OwnerCD;
			}
			set
			{
				m_OwnerCD = value;
			}
		}

		/// <summary>
		/// オーナー名
		/// </summary>
		public virtual string OwnerName
		{
			get
			{
				return m_OwnerName;
			}
			set
			{
				m_OwnerName = value;
			}
		}

		/// <summary>
		/// 請求区分
		/// </summary>
		public virtual BillingTypeCode BillingType
		{
			get
			{
				return m_BillingType;
			}
			set
			{
				m_BillingType = value;
			}
		}

		/// <summary>
		/// 請求ＣＤ
		/// </summary>
		public virtual string BillingCD
		{
			get
			{
				return m_BillingCD;
			}
			set
			{
				m_BillingCD = value;
			}
		}

		/// <summary>
		/// 部門ＩＤ
		/// </summary>
		public virtual string DepartmentID
		{
			get
			{
				return m_DepartmentID;
			}
			set
			{
				m_DepartmentID = value;
			}
		}

		/// <summary>
		/// 開始日時
		/// </summary>
		public virtual UTCDateTime OwnerStartTime
		{
			get
			{
				return m_OwnerStartTime;
			}
			set
			{
				m_OwnerStartTime = value;
			}
		}

		/// <summary>
		/// 終了日時
		/// </summary>
		public virtual UTCDateTime OwnerEndTime
		{
			get
			{
				return m_OwnerEndTime;
			}
			set
			{
				m_OwnerEndTime = value;
			}
		}

		/// <summary>
		/// 情報
		/// </summary>
		public virtual string Information
		{
			get
			{
				return m_Information;
			}
			set
			{
				m_Information = value;
			}
		}

		/// <summary>
		/// 請求無し
		/// </summary>
		public virtual bool NoCharge
		{
			// Kept as an auto-property, so GetRecord writes it with bool.ToString and SetRecord
			// reads it back with bool.Parse.
			get;
			set;
		}

		/// <summary>
		/// 作成日時
		/// </summary>
		public virtual UTCDateTime CreateTime
		{
			// There is no setter, so the create time changes only through a read, a refresh, a
			// decode, InsertSQL, or RecoverMethod.
			get
			{
				return m_CreateTime;
			}
		}

		/// <summary>
		/// 更新日時
		/// </summary>
		public virtual UTCDateTime UpdateTime
		{
			// The update time is changed by a read, a refresh, a decode, InsertSQL, UpdateSQL, or
			// RecoverMethod.
			get
			{
				return m_UpdateTime;
			}
		}

		/// <summary>
		/// 更新回数
		/// </summary>
		public virtual Int32 UpdateCount
		{
			// The update count is the optimistic-concurrency value: UpdateSQL and DeleteSQL
			// increment it, and RefreshWithCheck compares it with the stored row.
			get
			{
				return m_UpdateCount;
			}
		}
	}
}
