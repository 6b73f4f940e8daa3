using System;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.BCL.DB
{
	/// <summary>
	/// 
	/// 月次請求情報を表すクラスです。
	/// 
	/// </summary>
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
	public class TBLMonthlyOwnerBilling_Base : DBTableSQL
	{
		/// <summary>
		/// Copies of the counter and timestamps taken before each statement is built, so
		/// RecoverMethod can restore them if the statement fails.
		/// </summary>
		private int m_RecoverUpCount;
		private UTCDateTime m_RecoverCreateDate;
		private UTCDateTime m_RecoverUpDateDate;

		private string m_MonthlyOwnerBillingID;
		private string m_DepartmentID;
		private string m_OwnerID;
		private BillingTypeCode m_BillingType;
		private string m_BillingCD;
		private BillingStatusCode m_BillingStatus;
		private string m_UsageMonth;
		private int m_TotalBilling;
		private SDELinkTypeCode m_SDELinkType;
		private UTCDateTime m_CreateTime;
		private UTCDateTime m_UpdateTime;
		private int m_UpdateCount;

		#region Methods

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
		public TBLMonthlyOwnerBilling_Base()
		{
			// 基底クラスの初期化
			this.SetInterface(this.InsertSQL, this.UpdateSQL, this.DeleteSQL, this.ClearRecord, this.RecoverMethod);

			// フィールド初期化
			this.Clear();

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
		public TBLMonthlyOwnerBilling_Base(DBReaderBase inReader)
			: base(inReader)
		{
			// 基底クラスの初期化
			this.SetInterface(this.InsertSQL, this.UpdateSQL, this.DeleteSQL, this.ClearRecord, this.RecoverMethod);

			// フィールド初期化
			this.Clear();

			// データ格納
			this.SetRecord(inReader);
		}

		/// <summary>
		/// 
		/// レコードクリアメソッド
		/// 
		/// </summary>
		/// <overloads>
		/// 
		/// レコードクリアメソッド
		/// 
		/// </overloads>
		protected virtual void ClearRecord()
		{
			// A new record gets a fresh GUID as its key, so an insert without setting an ID still
			// has a unique primary key.
			this.m_MonthlyOwnerBillingID = GUID.GetGUID();
			this.m_DepartmentID = string.Empty;
			this.m_OwnerID = string.Empty;
			this.m_BillingType = BillingTypeCode.Internal;
			this.m_BillingCD = string.Empty;
			this.m_BillingStatus = BillingStatusCode.NotConfirmed;
			this.m_UsageMonth = string.Empty;
			this.m_TotalBilling = 0;
			this.m_SDELinkType = SDELinkTypeCode.NotSDE;
			this.m_CreateTime = UTCDateTime.InitialDateTime;
			this.m_UpdateTime = UTCDateTime.InitialDateTime;
			this.m_UpdateCount = 0;
			// Hook for derived classes to reset their own fields after the base fields are
			// cleared.
			this.ClearValue() ; // virtual
		}

		/// <summary>
		/// 
		/// INSERT文取得
		/// 
		/// </summary>
		/// <returns>
		/// 
		/// INSERT文
		/// 
		/// </returns>
		/// <overloads>
		/// 
		/// INSERT文取得
		/// 
		/// </overloads>
		protected virtual string InsertSQL()
		{
			// Derived classes push their values into the base fields first, before the SQL is
			// built from them.
			this.GetValue() ; // virtual
			// Saved before the timestamps change, so a failed insert can restore the prior state
			// through RecoverMethod.
			this.m_RecoverUpCount = this.m_UpdateCount;
			this.m_RecoverCreateDate = new UTCDateTime(this.m_CreateTime.DateTime);
			this.m_RecoverUpDateDate = new UTCDateTime(this.m_UpdateTime.DateTime);
			// Create and update times are both set to the same instant on insert; the update
			// counter is inserted unchanged.
			this.m_CreateTime = UTCDateTime.NowDateTime;
			this.m_UpdateTime = new UTCDateTime(this.m_CreateTime.DateTime);
			return "INSERT INTO U11T (U11000,U11001,U11002,"
				+ "U11101,U11102,U11151,"
				+ "U11201,U11202,U11301,"
				+ "U11901,U11902,U11903"
				+ ") VALUES ("
				+ SetDBString(this.m_MonthlyOwnerBillingID) + "," + SetDBString(this.m_DepartmentID) + "," + SetDBString(this.m_OwnerID) + ","
				+ ((int)this.m_BillingType).ToString() + "," + SetDBBase64ExtensionString(this.m_BillingCD) + "," + SetDBString(((int)this.m_BillingStatus).ToString()) + ","
				+ SetDBString(this.m_UsageMonth) + "," + SetDBInt(this.m_TotalBilling) + "," + ((int)this.m_SDELinkType).ToString() + ","
				+ SetDBUTCDateTime(this.m_CreateTime) + "," + SetDBUTCDateTime(this.m_UpdateTime) + "," + SetDBInt(this.m_UpdateCount)
				+ ")";
		}

		/// <summary>
		/// 
		/// UPDATE文取得
		/// 
		/// </summary>
		/// <returns>
		/// 
		/// UPDATE文
		/// 
		/// </returns>
		/// <overloads>
		/// 
		/// UPDATE文取得
		/// 
		/// </overloads>
		protected virtual string UpdateSQL()
		{
			// Derived values are gathered before the counter moves so the statement sees them.
			this.GetValue() ; // virtual
			// The old counter is saved before the increment and used in the WHERE clause: the
			// update matches no row if someone else changed it since it was read.
			this.m_RecoverUpCount = this.m_UpdateCount;
			this.m_RecoverCreateDate = new UTCDateTime(this.m_CreateTime.DateTime);
			this.m_RecoverUpDateDate = new UTCDateTime(this.m_UpdateTime.DateTime);
			// For example a row read with counter 4 is written as 5 only where the stored counter
			// is still 4.
			this.m_UpdateCount++;
			this.m_UpdateTime = UTCDateTime.NowDateTime;
			return "UPDATE U11T SET "
				+ "U11001=" + SetDBString(this.m_DepartmentID)
				+ ",U11002=" + SetDBString(this.m_OwnerID)
				+ ",U11101=" + ((int)this.m_BillingType).ToString()
				+ ",U11102=" + SetDBBase64ExtensionString(this.m_BillingCD)
				+ ",U11151=" + SetDBString(((int)this.m_BillingStatus).ToString())
				+ ",U11201=" + SetDBString(this.m_UsageMonth)
				+ ",U11202=" + SetDBInt(this.m_TotalBilling)
				+ ",U11301=" + ((int)this.m_SDELinkType).ToString()
				+ ",U11901=" + SetDBUTCDateTime(this.m_CreateTime)
				+ ",U11902=" + SetDBUTCDateTime(this.m_UpdateTime)
				+ ",U11903=" + SetDBInt(this.m_UpdateCount)
				+ " WHERE U11000 = " + SetDBString(this.m_MonthlyOwnerBillingID)
				+ " AND U11903 = " + SetDBInt(this.m_RecoverUpCount);
		}

		/// <summary>
		/// 
		/// DELETE文取得
		/// 
		/// </summary>
		/// <returns>
		/// 
		/// DELETE文
		/// 
		/// </returns>
		/// <overloads>
		/// 
		/// DELETE文取得
		/// 
		/// </overloads>
		protected virtual string DeleteSQL()
		{
			this.GetValue() ; // virtual
			// The delete also matches on the counter read, so a row changed by another writer
			// since it was read is not deleted.
			this.m_RecoverUpCount = this.m_UpdateCount;
			this.m_RecoverCreateDate = new UTCDateTime(this.m_CreateTime.DateTime);
			this.m_RecoverUpDateDate = new UTCDateTime(this.m_UpdateTime.DateTime);
			// Incremented so the object no longer matches the row it was read from; RecoverMethod
			// puts it back if the delete fails.
			this.m_UpdateCount++;
			return "DELETE FROM U11T "
				+ " WHERE U11000 = " + SetDBString(this.m_MonthlyOwnerBillingID)
				+ " AND U11903 = " + SetDBInt(this.m_RecoverUpCount);
		}

		/// <summary>
		/// 
		/// レコード情報を取得し配置するメソッド
		/// 
		/// </summary>
		/// <param name="inReader">
		/// 
		/// DBReaderBase
		/// 
		/// </param>
		/// <overloads>
		/// 
		/// レコード情報を取得し配置するメソッド
		/// 
		/// </overloads>
		protected virtual void SetRecord(DBReaderBase inReader)
		{
			this.m_MonthlyOwnerBillingID = inReader.GetDBString("U11000");
			this.m_DepartmentID = inReader.GetDBString("U11001");
			this.m_OwnerID = inReader.GetDBString("U11002");
			this.m_BillingType = (BillingTypeCode)inReader.GetDBInt("U11101");
			this.m_BillingCD = inReader.GetDBBase64ExtensionString("U11102");
			// Status is stored as text and parsed back to an int, matching InsertSQL and UpdateSQL
			// which write it quoted; a non-numeric value throws.
			this.m_BillingStatus = (BillingStatusCode)int.Parse(inReader.GetDBString("U11151"));
			this.m_UsageMonth = inReader.GetDBString("U11201");
			this.m_TotalBilling = inReader.GetDBInt("U11202");
			this.m_SDELinkType = (SDELinkTypeCode)inReader.GetDBInt("U11301");
			this.m_CreateTime = inReader.GetDBUTCDateTime("U11901");
			this.m_UpdateTime = inReader.GetDBUTCDateTime("U11902");
			this.m_UpdateCount = inReader.GetDBInt("U11903");
			// Lets a derived class fill its own fields from the base fields just read.
			this.SetValue() ; // virtual
		}

		/// <summary>
		/// 
		/// 値格納メソッド(Virtual)
		/// 
		/// </summary>
		/// <overloads>
		/// 
		/// 値格納メソッド(Virtual)
		/// 
		/// </overloads>
		protected virtual void SetValue()
		{
			; // virtual
		}

		/// <summary>
		/// 
		/// 値取得メソッド(Virtual)
		/// 
		/// </summary>
		/// <overloads>
		/// 
		/// 値取得メソッド(Virtual)
		/// 
		/// </overloads>
		protected virtual void GetValue()
		{
			; // virtual
		}

		/// <summary>
		/// 
		/// 値クリアメソッド(Virtual)
		/// 
		/// </summary>
		/// <overloads>
		/// 
		/// 値クリアメソッド(Virtual)
		/// 
		/// </overloads>
		protected virtual void ClearValue()
		{
			; // virtual
		}

		/// <summary>
		/// 
		/// ロールバックメソッド
		/// 
		/// </summary>
		/// <overloads>
		/// 
		/// ロールバックメソッド
		/// 
		/// </overloads>
		protected virtual void RecoverMethod()
		{
			// Undoes the counter and timestamp changes made while building a statement, so a retry
			// after a failed write uses the values read from the database.
			this.m_UpdateCount = this.m_RecoverUpCount;
			this.m_UpdateTime = new UTCDateTime(this.m_RecoverUpDateDate.DateTime);
			this.m_CreateTime = new UTCDateTime(this.m_RecoverCreateDate.DateTime);
		}

		/// <summary>
		/// 
		/// 最新データ取得メソッド（更新カラムを含む）
		/// 
		/// </summary>
		/// <param name="inConnection">
		/// 
		/// DBコネクション
		/// 
		/// </param>
		/// <overloads>
		/// 
		/// 最新データ取得メソッド（更新カラムを含む）
		/// 
		/// </overloads>
		public virtual void Refresh(DBConnectionBase inConnection)
		{
			// Reloads by key and overwrites every field, including the counter, discarding unsaved
			// local edits.
			TBLMonthlyOwnerBilling tblMonthlyOwnerBilling
				= TBLMonthlyOwnerBilling.GetTBLMonthlyOwnerBilling(this.m_MonthlyOwnerBillingID, inConnection);
			// A row deleted since it was read raises an exception here, while RefreshWithCheck
			// returns false instead.
			if (tblMonthlyOwnerBilling == null) {
				throw new DBUserException("Refresh Error -- Data Not Found");
			}
			this.SetRefresh(tblMonthlyOwnerBilling);
		}

		/// <summary>
		/// 
		/// 最新データ取得メソッド（更新カラムを含む 排他付き）
		/// 
		/// </summary>
		/// <param name="inConnection">
		/// 
		/// DBコネクション
		/// 
		/// </param>
		/// <overloads>
		/// 
		/// 最新データ取得メソッド（更新カラムを含む 排他付き）
		/// 
		/// </overloads>
		public virtual void RefreshWithLock(DBConnectionBase inConnection)
		{
			// Must run inside a transaction; the lock read throws otherwise.
			TBLMonthlyOwnerBilling tblMonthlyOwnerBilling
				= TBLMonthlyOwnerBilling.GetTBLMonthlyOwnerBillingWithLock(this.m_MonthlyOwnerBillingID, inConnection);
			if (tblMonthlyOwnerBilling == null) {
				throw new DBUserException("Refresh Error -- Data Not Found");
			}
			this.SetRefresh(tblMonthlyOwnerBilling);
		}

		/// <summary>
		/// 
		/// 最新データ取得メソッド
		/// （更新日時、更新カウンタ チェック付き）
		/// 
		/// </summary>
		/// <param name="inConnection">
		/// 
		/// DBコネクション
		/// 
		/// </param>
		/// <returns>
		/// 
		/// true: OK false: NG
		/// 
		/// </returns>
		/// <overloads>
		/// 
		/// 最新データ取得メソッド
		/// （更新日時、更新カウンタ チェック付き）
		/// 
		/// </overloads>
		public virtual bool RefreshWithCheck(DBConnectionBase inConnection)
		{
			TBLMonthlyOwnerBilling tblMonthlyOwnerBilling
				= TBLMonthlyOwnerBilling.GetTBLMonthlyOwnerBilling(this.m_MonthlyOwnerBillingID, inConnection);
			if (tblMonthlyOwnerBilling == null) {
				return false;
			}
			// A counter mismatch means the row changed since this object read it; local values are
			// then kept and false is returned.
			if (this.m_UpdateCount != tblMonthlyOwnerBilling.UpdateCount) {
				return false;
			}
			this.SetRefresh(tblMonthlyOwnerBilling);
			return true;
		}

		/// <summary>
		/// 
		/// 最新データ取得メソッド
		/// （更新日時、更新カウンタ チェック付き 排他付き）
		/// </summary>
		/// <param name="inConnection">
		/// 
		/// DBコネクション
		/// 
		/// </param>
		/// <returns>
		/// 
		/// true: OK false: NG
		/// 
		/// </returns>
		/// <overloads>
		/// 
		/// 最新データ取得メソッド
		/// （更新日時、更新カウンタ チェック付き 排他付き）
		/// </overloads>
		public virtual bool RefreshWithLockCheck(DBConnectionBase inConnection)
		{
			TBLMonthlyOwnerBilling tblMonthlyOwnerBilling
				= TBLMonthlyOwnerBilling.GetTBLMonthlyOwnerBillingWithLock(this.m_MonthlyOwnerBillingID, inConnection);
			if (tblMonthlyOwnerBilling == null) {
				return false;
			}
			// Same counter check as RefreshWithCheck, but the row stays update-locked until the
			// transaction ends.
			if (this.m_UpdateCount != tblMonthlyOwnerBilling.UpdateCount) {
				return false;
			}
			this.SetRefresh(tblMonthlyOwnerBilling);
			return true;
		}

		/// <summary>
		/// 
		/// 自分自身への値のセットを行う。
		/// 
		/// </summary>
		/// <param name="inTBLMonthlyOwnerBilling">
		/// 
		/// 月次請求情報データ
		/// 
		/// </param>
		private void SetRefresh(TBLMonthlyOwnerBilling inTBLMonthlyOwnerBilling)
		{
			this.m_MonthlyOwnerBillingID = inTBLMonthlyOwnerBilling.MonthlyOwnerBillingID;
			this.m_DepartmentID = inTBLMonthlyOwnerBilling.DepartmentID;
			this.m_OwnerID = inTBLMonthlyOwnerBilling.OwnerID;
			this.m_BillingType = inTBLMonthlyOwnerBilling.BillingType;
			this.m_BillingCD = inTBLMonthlyOwnerBilling.BillingCD;
			this.m_BillingStatus = inTBLMonthlyOwnerBilling.BillingStatus;
			this.m_UsageMonth = inTBLMonthlyOwnerBilling.UsageMonth;
			this.m_TotalBilling = inTBLMonthlyOwnerBilling.TotalBilling;
			this.m_SDELinkType = inTBLMonthlyOwnerBilling.SDELinkType;
			this.m_CreateTime = inTBLMonthlyOwnerBilling.CreateTime;
			this.m_UpdateTime = inTBLMonthlyOwnerBilling.UpdateTime;
			this.m_UpdateCount = inTBLMonthlyOwnerBilling.UpdateCount;
			this.SetValue(); // virtual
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
		public TBLMonthlyOwnerBilling_Base(string inEncodedObject)
		{
			// 基底クラスの初期化
			this.SetInterface(this.InsertSQL, this.UpdateSQL, this.DeleteSQL, this.ClearRecord, this.RecoverMethod);

			// フィールド初期化
			this.Clear();

			// データ格納
			this.SetRecord(inEncodedObject);
		}

		#endregion

		#region Properties

		#region Getter / Setter

		/// <summary>
		/// 
		/// 月次請求情報ID アクセッサ
		/// 
		/// </summary>
		/// <remarks>
		/// 主キー  ReadOnlyプロパティ
		/// </remarks>
		public virtual string MonthlyOwnerBillingID
		{
			get
			{
				return this.m_MonthlyOwnerBillingID;
			}
		}

		/// <summary>
		/// 
		/// 部署ID アクセッサ
		/// 
		/// </summary>
		public virtual string DepartmentID
		{
			get
			{
				return this.m_DepartmentID;
			}
			set
			{
				this.m_DepartmentID = value;
			}
		}

		/// <summary>
		/// 
		/// オーナー部署ID アクセッサ
		/// 
		/// </summary>
		public virtual string OwnerID
		{
			get
			{
				return this.m_OwnerID;
			}
			set
			{
				this.m_OwnerID = value;
			}
		}

		/// <summary>
		/// 
		/// 請求先区分 アクセッサ
		/// 
		/// </summary>
		/// <seealso cref="BillingTypeCode"/>
		public virtual BillingTypeCode BillingType
		{
			get
			{
				return this.m_BillingType;
			}
			set
			{
				this.m_BillingType = value;
			}
		}

		/// <summary>
		/// 
		/// 請求先コード アクセッサ
		/// 
		/// </summary>
		public virtual string BillingCD
		{
			get
			{
				return this.m_BillingCD;
			}
			set
			{
				this.m_BillingCD = value;
			}
		}

		/// <summary>
		/// 
		/// 請求状態 アクセッサ
		/// 
		/// </summary>
		/// <seealso cref="BillingStatusCode"/>
		public virtual BillingStatusCode BillingStatus
		{
			get
			{
				return this.m_BillingStatus;
			}
			set
			{
				this.m_BillingStatus = value;
			}
		}

		/// <summary>
		/// 
		/// 利用月 アクセッサ
		/// 
		/// </summary>
		/// <remarks>
		/// Char(6)
		/// </remarks>
		public virtual string UsageMonth
		{
			get
			{
				return this.m_UsageMonth;
			}
			set
			{
				this.m_UsageMonth = value;
			}
		}

		/// <summary>
		/// 
		/// 調整前金額 アクセッサ
		/// 
		/// </summary>
		public virtual int TotalBilling
		{
			get
			{
				return this.m_TotalBilling;
			}
			set
			{
				this.m_TotalBilling = value;
			}
		}

		/// <summary>
		/// 
		/// SDE連携区分 アクセッサ
		/// 
		/// </summary>
		/// <seealso cref="SDELinkTypeCode"/>
		public virtual SDELinkTypeCode SDELinkType
		{
			get
			{
				return this.m_SDELinkType;
			}
			set
			{
				this.m_SDELinkType = value;
			}
		}

		/// <summary>
		/// 
		/// 作成日時 アクセッサ
		/// 
		/// </summary>
		/// <remarks>
		/// UTCDateTime型  ReadOnlyプロパティ
		/// </remarks>
		public virtual UTCDateTime CreateTime
		{
			get
			{
				return this.m_CreateTime;
			}
		}

		/// <summary>
		/// 
		/// 更新日時 アクセッサ
		/// 
		/// </summary>
		/// <remarks>
		/// UTCDateTime型  ReadOnlyプロパティ
		/// </remarks>
		public virtual UTCDateTime UpdateTime
		{
			get
			{
				return this.m_UpdateTime;
			}
		}

		/// <summary>
		/// 
		/// 更新カウンタ アクセッサ
		/// 
		/// </summary>
		/// <remarks>
		/// ReadOnlyプロパティ
		/// </remarks>
		public virtual int UpdateCount
		{
			get
			{
				return this.m_UpdateCount;
			}
		}


		#endregion

		/// <summary>
		/// 
		/// Byte単位の時系列の文字配列
		/// 
		/// </summary>
		public virtual string EncodedObject
		{
			get
			{
				return this.GetRecord();
			}
			set
			{
				this.SetRecord(value);
			}
		}

		#endregion

		#region Encode / Decode Methods

		/// <summary>
		/// 
		/// Byte単位の時系列の文字配列に変換するメソッド
		/// 
		/// </summary>
		/// <returns>
		/// 
		/// Byte単位の時系列の文字配列
		/// 
		/// </returns>
		private string GetRecord()
		{
			this.GetValue() ; // virtual
			// Field order here and in SetRecord(string) must match; index 4 holds BillingCD
			// already Base64-extended.
			BSTRX tagBSTRX = new BSTRX(12);
			tagBSTRX[0] = this.m_MonthlyOwnerBillingID;
			tagBSTRX[1] = this.m_DepartmentID;
			tagBSTRX[2] = this.m_OwnerID;
			tagBSTRX[3] = Convert.ToString((int)this.m_BillingType);
			tagBSTRX[4] = ConvertMethod.String2Base64Extension(this.m_BillingCD);
			tagBSTRX[5] = ((int)this.m_BillingStatus).ToString();
			tagBSTRX[6] = this.m_UsageMonth;
			tagBSTRX[7] = this.m_TotalBilling.ToString();
			tagBSTRX[8] = Convert.ToString((int)this.m_SDELinkType);
			// Timestamps keep milliseconds so a round trip does not lose precision.
			tagBSTRX[9] = this.m_CreateTime.SaveDateTimeWithMillisec;
			tagBSTRX[10] = this.m_UpdateTime.SaveDateTimeWithMillisec;
			tagBSTRX[11] = this.m_UpdateCount.ToString();
			return tagBSTRX.Base64Extension;
		}

		/// <summary>
		/// 
		/// レコードのセットを行うメソッド
		/// 
		/// </summary>
		/// <param name="inBase64">
		/// 
		/// Byte単位の時系列の文字配列
		/// 
		/// </param>
		private void SetRecord(string inBase64)
		{
			BSTRX tagBSTRX = new BSTRX(inBase64, BSTRX.StringStyle.Base64Extension);
			this.m_MonthlyOwnerBillingID = tagBSTRX[0];
			this.m_DepartmentID = tagBSTRX[1];
			this.m_OwnerID = tagBSTRX[2];
			// Enums are parsed from their integer text, so an encoded string with a non-numeric
			// value throws.
			this.m_BillingType = (BillingTypeCode)int.Parse(tagBSTRX[3]);
			this.m_BillingCD = ConvertMethod.Base64Extension2String(tagBSTRX[4]);
			this.m_BillingStatus = (BillingStatusCode)int.Parse(tagBSTRX[5]);
			this.m_UsageMonth = tagBSTRX[6];
			this.m_TotalBilling = int.Parse(tagBSTRX[7]);
			this.m_SDELinkType = (SDELinkTypeCode)int.Parse(tagBSTRX[8]);
			this.m_CreateTime = new UTCDateTime(tagBSTRX[9]);
			this.m_UpdateTime = new UTCDateTime(tagBSTRX[10]);
			this.m_UpdateCount = int.Parse(tagBSTRX[11]);
			// Lets a derived class fill its own fields from the decoded base fields, as after a
			// database read.
			this.SetValue() ; // virtual
		}
		#endregion
	}
}
