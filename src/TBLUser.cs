/*
 * Represents one user row whose extra settings are packed into a single delimited Information
 * string, and loads such rows from the U20T table. GetValue writes the properties into 26 BSTRX
 * slots, with the password encoded by CryptoP2 under a key built from UserID. SetValue reads the
 * slots back, fills defaults for any slot a shorter string lacks, and overrides some permissions
 * by UserRoleType. Login lockout is computed from LoginErrorCount and LoginErrorTime against
 * INIWebEnvironments settings, and the Enable and AllowWebLogin accessors fold that state in. The
 * static getters run SQL through DBTableSQLBase with Creator as the row factory and cast the rows
 * that come back.
 */
using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.BCL.DB {
	public class TBLUser : TBLUser_Base {
		// ****************************************************
		// OwnerProperties
		// ****************************************************
		// <System>
		/// <summary>
		/// メールアドレス（編集不可）
		/// この値がユーザー名にもなる
		/// </summary>
		public string MailAddr { get; set; }
		/// <summary>
		/// Key for encoding and decoding the password in slot 25. It depends on UserID, so UserID
		/// must hold the same value when GetValue writes the record and when SetValue reads it.
		/// </summary>
		private string PasswordKey => UserID + "<PASSWORD_KEY_SUFFIX>";
		/// <summary>
		/// パスワード
		/// </summary>
		public string Password { get; set; }

		/// <summary>
		/// ユーザー名（表示名）
		/// </summary>
		public string UserName { get; set; }

		// 表示言語
		public enum LanguageTypeCode {
			/// <summary>
			/// Stored as its integer value in slot 3, so 100 is what the Information string holds
			/// for jp; SetValue casts the parsed integer straight back to this enum.
			/// </summary>
			jp = 100
		}
		public LanguageTypeCode LanguageType { get; set; }

		/// <summary>
		/// 備考
		/// </summary>
		public string Remarks { get; set; }

		/// <summary>
		/// Webログイン許可
		/// </summary>
		private bool m_AllowWebLogin;
		public bool AllowWebLogin {
			get { return m_AllowWebLogin; }
			// While the user is locked out, changing this flag in either direction clears the
			// lockout counters; assigning the value it already holds leaves them as they are.
			set {
				if (LoginLockout) {
					if (m_AllowWebLogin) {
						if (!value) {
							ClearLoginLockout();// ロック解除
						}
					} else {
						if (value) {
							ClearLoginLockout();// ロック解除
						}
					}
				}
				m_AllowWebLogin = value;
			}
		}

		/// <summary>
		/// WebAPIログイン許可
		/// </summary>
		public bool AllowAPI { get; set; }


		/// <summary>
		/// センター案内を受け取る
		/// </summary>
		public bool ReceiveCenterNotification { get; set; }

		/// <summary>
		/// 権限内の全てのアプリケーションオーナーをアクセス可能にする
		/// </summary>
		public bool AllowAllApplicationOwner { get; set; }


		/// <summary>
		/// ログインエラー時刻
		/// </summary>
		public UTCDateTime LoginErrorTime { get; set; }

		/// <summary>
		/// ログインエラーカウント
		/// </summary>
		public int LoginErrorCount { get; set; }

		/// <summary>
		/// ログインエラー超過ロックアウト？
		/// </summary>
		public bool LoginLockout {
			get {
				// Settings are fetched on every read, so a change to the configured border or
				// interval takes effect at the next check.
				var ini = INIWebEnvironments.GetInstance();
				// Locked out only when the error count has reached LoginErrorBorderCount and the
				// last error is more recent than LoginErrorClearIntervalMinutes. For example, with
				// a border of 5 and an interval of 30, a count of 5 with the last error 10 minutes
				// ago gives true, and the same count 31 minutes later gives false. The lock
				// therefore lifts by itself without the count being reset.
				if (LoginErrorCount >= ini.LoginErrorBorderCount) {
					if ((UTCDateTime.NowDateTime.DateTime - LoginErrorTime.DateTime).TotalMinutes < ini.LoginErrorClearIntervalMinutes) {
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// データベース上で有効か
		/// LoginLockoutを考慮しない
		/// </summary>
		public bool Enable_Strict => base.Enable;

		/// <summary>
		/// Reports false during a lockout even when the stored flag is true; Enable_Strict returns
		/// the stored flag alone.
		/// </summary>
		public override bool Enable {
			get {
				if (!base.Enable) {
					return false;
				}
				if (LoginLockout) {
					return false;// ロックアウト
				}
				return true;
			}
			set {
				// Setting true during a lockout clears the counters first, so a re-enabled user is
				// not at once reported as disabled again by the getter; setting false leaves the
				// counters untouched.
				if (LoginLockout) {
					if (value) {
						ClearLoginLockout();// ロック解除
					}
				}
				base.Enable = value;
			}
		}

		/// <summary>
		/// ログインエラーロック解除
		/// </summary>
		public void ClearLoginLockout() {
			// The minimum time makes the elapsed minutes in LoginLockout very large, so it returns
			// false even if the configured border were zero.
			LoginErrorCount = 0;
			LoginErrorTime = UTCDateTime.MinDateTime;
		}


		/// <summary>
		/// メール通知受取
		/// </summary>
		public bool ReceiveMailNotification { get; set; }

		// <電話番号>
		/// <summary>
		/// 電話番号の有効状態
		/// </summary>
		public PhoneNumberStatusCode PhoneNumberStatus { get; set; }
		/// <summary>
		/// 電話番号
		/// +81 アクセスコード形式
		/// </summary>
		public string PhoneNumber { get; set; }

		/// <summary>
		/// 画面用の番号形式に変更
		/// </summary>
		/// <returns></returns>
		public string EditPhoneNumber() {
			// Returns the stored +81-style number unchanged; the overload below converts it to the
			// domestic form.
			return PhoneNumber;
		}

		/// <summary>
		/// 画面用の番号形式に変更
		/// 日本の場合は、後頭部の3文字を0にする
		/// </summary>
		/// <param name="inJapaneseNumber">日本の電話番号</param>
		/// <returns></returns>
		public string EditPhoneNumber(bool inJapaneseNumber) {
			// Only a leading +81 is replaced by a single 0, so "+819012345678" becomes
			// "09012345678". Any other prefix, or passing false, returns the stored value as is.
			if (inJapaneseNumber && PhoneNumber.StartsWith("+81")) {
				return "0" + PhoneNumber.Substring(3);
			}
			return PhoneNumber;
		}

		/// <summary>
		/// 応答待ち時間
		/// </summary>
		public int CallTimeoutSeconds { get; set; }
		/// <summary>
		/// このユーザーを使って音声ガイダンス連絡を行った障害ID
		/// </summary>
		public string PhoneIncidentID { get; set; }
		// </電話番号>

		/// <summary>
		/// Tracer：ファイル送信許可
		/// </summary>
		public bool AllowDTSUpload { get; set; }

		/// <summary>
		/// Tracer：ファイル受信許可
		/// </summary>
		public bool AllowDTSDownload { get; set; }


		/// <summary>
		/// 二段階認証利用許可
		/// </summary>
		public bool UseTwoFactorAuth { get; set; }

		/// <summary>
		/// 二段階認証利用強制
		/// </summary>
		public bool ForceTwoFactorAuth { get; set; }
		/// <summary>
		/// 二段階認証最秘密鍵
		/// </summary>
		public string TwoFactorAutnSecretKey { get; set; }

		/// <summary>
		/// 支払い情報閲覧可能
		/// </summary>
		public bool AllowViewBillingInfo { get; set; }

		// ****************************************************
		// COMMON FUNCTION
		// ****************************************************
		public static TBLUser GetNewEneterpriseAdmin(string inOwnerID,
			 string inUserCD,
			 string inUserName,
			 string inPassword,
			 string inMailAddr,
			 string inRemarks) {
			// Enable and AllowWebLogin are assigned through their setters, so their lockout checks
			// run. LanguageType, ReceiveMailNotification and the phone fields are not set here and
			// keep whatever values the new object already holds.
			return new TBLUser {
				// OwnerProperties
				Enable = true,
				OwnerID = inOwnerID,
				UserCD = inUserCD,
				UserRoleType = UserRoleTypeCode.EnterpriseAdmin,

				MailAddr = inMailAddr,
				Password = inPassword,
				UserName = inUserName,
				Remarks = inRemarks,
				AllowWebLogin = true,
				AllowAPI = false,
				AllowDTSUpload = false,
				AllowDTSDownload = false,

				UseTwoFactorAuth = false,
				ForceTwoFactorAuth = false,
				TwoFactorAutnSecretKey = string.Empty,
				AllowViewBillingInfo = true,
				ReceiveCenterNotification = true,
				AllowAllApplicationOwner = true,
			};
		}
		public TBLUser() {
		}
		public TBLUser(DBReaderBase inReader)
			: base(inReader) {
		}

		public TBLUser(string inEncodedObject)
			: base(inEncodedObject) {
		}

		/// <summary>
		/// Resets every property to its default. m_AllowWebLogin is written through the field so
		/// the AllowWebLogin setter's lockout check does not run. AllowAllApplicationOwner and
		/// ReceiveMailNotification default to true, while the other permission flags default to
		/// false.
		/// </summary>
		protected override void ClearValue() {
			// 追加管理項目
			MailAddr = string.Empty;
			Password = string.Empty;
			UserName = string.Empty;
			LanguageType = LanguageTypeCode.jp;
			Remarks = string.Empty;
			m_AllowWebLogin = false;
			AllowAPI = false;
			AllowDTSUpload = false;
			AllowDTSDownload = false;
			ReceiveCenterNotification = false;
			AllowAllApplicationOwner = true;
			// EXTENDED PROPERTY
			ClearLoginLockout();
			ReceiveMailNotification = true;

			// 電話連絡設定
			ClearPhoneNumber();
			// MFA
			UseTwoFactorAuth = false;
			ForceTwoFactorAuth = false;
			TwoFactorAutnSecretKey = string.Empty;

			AllowViewBillingInfo = false;
		}
		/// <summary>
		/// Resets phone contact to none with a 15-second call timeout. SetValue calls this first,
		/// so any phone slot missing from a short string keeps these defaults.
		/// </summary>
		public void ClearPhoneNumber() {
			PhoneNumberStatus = PhoneNumberStatusCode.None; // 電話番号無し
			PhoneNumber = string.Empty;
			CallTimeoutSeconds = 15;
			PhoneIncidentID = string.Empty;
		}

		protected override void GetValue() {
			// Slot 1 is written empty and the password goes only to slot 25 in encoded form. The
			// slot order here must match the indexes SetValue reads.
			var bstr = new BSTRX(26);
			bstr[0] = MailAddr;
			bstr[1] = string.Empty;
			bstr[2] = UserName;
			bstr[3] = ((int)LanguageType).ToString();
			bstr[4] = Remarks;
			bstr[5] = string.Empty;
			bstr[6] = m_AllowWebLogin.ToString();
			bstr[7] = AllowAPI.ToString();
			bstr[8] = ReceiveCenterNotification.ToString();
			bstr[9] = AllowAllApplicationOwner.ToString();

			bstr[10] = LoginErrorCount.ToString();
			// Written with milliseconds; SetValue reads it back through the UTCDateTime string
			// constructor.
			bstr[11] = LoginErrorTime.SaveDateTimeWithMillisec;
			bstr[12] = ReceiveMailNotification.ToString();
			bstr[13] = ((int)PhoneNumberStatus).ToString();
			bstr[14] = PhoneNumber;
			bstr[15] = string.Empty;
			bstr[16] = string.Empty;
			bstr[17] = CallTimeoutSeconds.ToString();
			bstr[18] = PhoneIncidentID;

			bstr[19] = AllowDTSUpload.ToString();
			bstr[20] = AllowDTSDownload.ToString();

			bstr[21] = UseTwoFactorAuth.ToString();
			bstr[22] = ForceTwoFactorAuth.ToString();
			bstr[23] = TwoFactorAutnSecretKey;

			bstr[24] = AllowViewBillingInfo.ToString();
			// CryptoP2 is keyed by PasswordKey, so UserID must already be set when this runs.
			bstr[25] = new lorrevia.com.Bridge.Common.CryptoP2(PasswordKey).Encode(Password);
			Information = bstr.Plain;
		}

		protected override void SetValue() {
			// Each group of slots is read only when the string has more items than the highest
			// index that group needs, so a shorter string still loads and the missing properties
			// get defaults. The role checks read UserRoleType, so it must already be set when this
			// runs.
			var bstr = new BSTRX(Information, BSTRX.StringStyle.All);
			// Lowercased on load, so a mail address read back compares the same regardless of the
			// case it was saved in.
			MailAddr = bstr[0].ToLower();
			UserName = bstr[2];
			LanguageType = (LanguageTypeCode)int.Parse(bstr[3]);
			Remarks = bstr[4];
			m_AllowWebLogin = bool.Parse(bstr[6]);
			AllowAPI = bool.Parse(bstr[7]);
			ReceiveCenterNotification = bool.Parse(bstr[8]);

			// FullController, EnterpriseAdmin and Sales always get every application owner, and
			// Controller never does. Only other roles read slot 9, which defaults to true when it
			// is missing.
			if (UserRoleType == UserRoleTypeCode.FullController) {
				AllowAllApplicationOwner = true;
			} else if (UserRoleType == UserRoleTypeCode.EnterpriseAdmin) {
				AllowAllApplicationOwner = true;
			} else if (UserRoleType == UserRoleTypeCode.Sales) {
				AllowAllApplicationOwner = true;
			} else if (UserRoleType == UserRoleTypeCode.Controller) {
				AllowAllApplicationOwner = false;
			} else {
				if (bstr.Items.Length > 9) {
					AllowAllApplicationOwner = bool.Parse(bstr[9]);
				} else {
					AllowAllApplicationOwner = true;
				}
			}

			// Slots 10 and 11 are read together; when they are missing, the lockout counters are
			// cleared instead.
			if (bstr.Items.Length > 10) {
				LoginErrorCount = int.Parse(bstr[10]);
				LoginErrorTime = new UTCDateTime(bstr[11]);
			} else {
				ClearLoginLockout();
			}
			if (bstr.Items.Length > 12) {
				ReceiveMailNotification = bool.Parse(bstr[12]);
			} else {
				ReceiveMailNotification = true;
			}

			// Defaults are set first so each check below overwrites only what the string carries.
			// For example, with 15 items the status and number load, while the timeout stays 15
			// and the incident ID stays empty.
			ClearPhoneNumber();
			if (bstr.Items.Length > 13) {
				PhoneNumberStatus = (PhoneNumberStatusCode)int.Parse(bstr[13]);
				PhoneNumber = bstr[14];
			}
			if (bstr.Items.Length > 17) {
				CallTimeoutSeconds = int.Parse(bstr[17]);
			}
			if (bstr.Items.Length > 18) {
				PhoneIncidentID = bstr[18];
			}

			if (bstr.Items.Length > 19) {
				AllowDTSUpload = bool.Parse(bstr[19]);
				AllowDTSDownload = bool.Parse(bstr[20]);
			} else {
				AllowDTSUpload = false;
				AllowDTSDownload = false;
			}

			// MFA
			if (bstr.Items.Length > 21) {
				UseTwoFactorAuth = bool.Parse(bstr[21]);
				ForceTwoFactorAuth = bool.Parse(bstr[22]);
				TwoFactorAutnSecretKey = bstr[23];
				// When the MFA slots exist, Sales and EnterpriseAdmin can always view billing
				// info, and other roles take slot 24.
				if (UserRoleType == UserRoleTypeCode.Sales) {
					AllowViewBillingInfo = true;
				} else if (UserRoleType == UserRoleTypeCode.EnterpriseAdmin) {
					AllowViewBillingInfo = true;
				} else {
					AllowViewBillingInfo = bool.Parse(bstr[24]);
				}
			} else {
				UseTwoFactorAuth = false;
				ForceTwoFactorAuth = false;
				TwoFactorAutnSecretKey = string.Empty;
				// Without the MFA slots, FullController and Controller are also granted billing
				// view, whereas the branch above makes them read slot 24.
				if (UserRoleType == UserRoleTypeCode.FullController) {
					AllowViewBillingInfo = true;
				} else if (UserRoleType == UserRoleTypeCode.Controller) {
					AllowViewBillingInfo = true;
				} else if (UserRoleType == UserRoleTypeCode.Sales) {
					AllowViewBillingInfo = true;
				} else if (UserRoleType == UserRoleTypeCode.EnterpriseAdmin) {
					AllowViewBillingInfo = true;
				} else {
					AllowViewBillingInfo = false;
				}
			}

			// A string with 26 or more items carries the encoded password in slot 25; a shorter
			// one is read as holding the password unencoded in slot 1.
			if (bstr.Items.Length > 25) {
				Password = new lorrevia.com.Bridge.Common.CryptoP2(PasswordKey).Decode(bstr[25]);
			} else {
				Password = bstr[1];
			}
		}

		#region TBLUserメソッド

		/// <summary>
		/// TBLユーザを複数取得する
		/// </summary>
		/// <param name="inSelect">Select文</param>
		/// <param name="inConnection">DBコネクション</param>
		/// <returns>TBLユーザ</returns>
		public static TBLUser[] GetTBLUsers(string inSelect, DBConnectionBase inConnection) {
			// Creator turns each returned row into a TBLUser, which is why the cast in
			// doGetTBLUsers holds. inSelect is run as given.
			return doGetTBLUsers(DBTableSQLBase.GetTBL(inSelect, inConnection, Creator));
		}

		/// <summary>
		/// TBLユーザを複数取得する
		/// </summary>
		/// <param name="inSelect">Select文</param>
		/// <param name="inConnection">DBコネクション</param>
		/// <param name="inCommandTimeout">(+) 0 以上を指定するとタイムアウト値を設定（秒単位）。0未満を指定するとCommand.CommandTimeoutのデフォルト値が使用されます。0を指定するとタイムアウトが発生しません</param>
		/// <returns>TBLユーザ</returns>
		public static TBLUser[] GetTBLUsers(string inSelect, DBConnectionBase inConnection, int inCommandTimeout) {
			return doGetTBLUsers(DBTableSQLBase.GetTBL(inSelect, inConnection, Creator, inCommandTimeout));
		}

		/// <summary>
		/// 主キーからTBLユーザを取得する
		/// </summary>
		/// <param name="inPrimaryKey">主キー</param>
		/// <param name="inConnection">DBコネクション</param>
		/// <returns>TBLユーザ</returns>
		public static TBLUser GetTBLUser(string inPrimaryKey, DBConnectionBase inConnection) {
			// The key passes through DBTableSQLBase.SetDBString before it is joined into the SQL
			// text. The result is null unless exactly one row matches.
			return doGetTBLUser(DBTableSQLBase.GetTBL("Select * From " + "U20T" + " Where " + "U20000" + " = " + DBTableSQLBase.SetDBString(inPrimaryKey), inConnection, Creator));
		}

		/// <summary>
		/// 主キーからTBLユーザを取得する
		/// </summary>
		/// <param name="inPrimaryKey">主キー</param>
		/// <param name="inConnection">DBコネクション</param>
		/// <param name="inCommandTimeout">(+) 0 以上を指定するとタイムアウト値を設定（秒単位）。0未満を指定するとCommand.CommandTimeoutのデフォルト値が使用されます。0を指定するとタイムアウトが発生しません</param>
		/// <returns>TBLユーザ</returns>
		public static TBLUser GetTBLUser(string inPrimaryKey, DBConnectionBase inConnection, int inCommandTimeout) {
			return doGetTBLUser(DBTableSQLBase.GetTBL("Select * From " + "U20T" + " Where " + "U20000" + " = " + DBTableSQLBase.SetDBString(inPrimaryKey), inConnection, Creator, inCommandTimeout));
		}

		/// <summary>
		/// 主キーからTBLユーザを取得する（行ロック付き）
		/// </summary>
		/// <param name="inPrimaryKey">主キー</param>
		/// <param name="inConnection">DBコネクション</param>
		/// <returns>TBLユーザ</returns>
		public static TBLUser GetTBLUserWithLock(string inPrimaryKey, DBConnectionBase inConnection) {
			// UPDLOCK holds the row's update lock until the transaction ends, so this requires an
			// open transaction and throws DBUserException before any query runs if there is none.
			if (!inConnection.InTransaction) {
				throw new DBUserException("Transaction Error");
			}
			return doGetTBLUser(DBTableSQLBase.GetTBL("Select * From " + "U20T" + " with (UPDLOCK) Where " + "U20000" + " = " + DBTableSQLBase.SetDBString(inPrimaryKey), inConnection, Creator));
		}

		/// <summary>
		/// 主キーからTBLユーザを取得する（行ロック付き）
		/// </summary>
		/// <param name="inPrimaryKey">主キー</param>
		/// <param name="inConnection">DBコネクション</param>
		/// <param name="inCommandTimeout">(+) 0 以上を指定するとタイムアウト値を設定（秒単位）。0未満を指定するとCommand.CommandTimeoutのデフォルト値が使用されます。0を指定するとタイムアウトが発生しません</param>
		/// <returns>TBLユーザ</returns>
		public static TBLUser GetTBLUserWithLock(string inPrimaryKey, DBConnectionBase inConnection, int inCommandTimeout) {
			if (!inConnection.InTransaction) {
				throw new DBUserException("Transaction Error");
			}
			return doGetTBLUser(DBTableSQLBase.GetTBL("Select * From " + "U20T" + " with (UPDLOCK) Where " + "U20000" + " = " + DBTableSQLBase.SetDBString(inPrimaryKey), inConnection, Creator, inCommandTimeout));
		}

		/// <summary>
		/// TBLユーザを、ページング付きで複数取得する
		/// </summary>
		/// <param name="inSelect">Select文</param>
		/// <param name="inRowNumber">先頭からの行数</param>
		/// <param name="inOffset">取得開始行</param>
		/// <param name="inConnection">DBコネクション</param>
		/// <returns>TBLユーザ</returns>
		public static TBLUser[] GetTBLUsersPage(string inSelect, int inRowNumber, int inOffset, DBConnectionBase inConnection) {
			// The paging values go to DBTableSQLBase.GetTBL unchanged, and the rows are cast the
			// same way as the unpaged query.
			return doGetTBLUsers(DBTableSQLBase.GetTBL(inSelect, inRowNumber, inOffset, inConnection, Creator));
		}

		/// <summary>
		/// TBLユーザを、ページング付きで複数取得する
		/// </summary>
		/// <param name="inSelect">Select文</param>
		/// <param name="inRowNumber">先頭からの行数</param>
		/// <param name="inOffset">取得開始行</param>
		/// <param name="inConnection">DBコネクション</param>
		/// <param name="inCommandTimeout">(+) 0 以上を指定するとタイムアウト値を設定（秒単位）。0未満を指定するとCommand.CommandTimeoutのデフォルト値が使用されます。0を指定するとタイムアウトが発生しません</param>
		/// <returns>TBLユーザ</returns>
		public static TBLUser[] GetTBLUsersPage(string inSelect, int inRowNumber, int inOffset, DBConnectionBase inConnection, int inCommandTimeout) {
			return doGetTBLUsers(DBTableSQLBase.GetTBL(inSelect, inRowNumber, inOffset, inConnection, Creator, inCommandTimeout));
		}

		/// <summary>
		/// Keeps the query's row order; an empty input gives an empty array.
		/// </summary>
		private static TBLUser[] doGetTBLUsers(DBTableBase[] inTableBases) {
			var rets = new System.Collections.Generic.List<TBLUser>();
			foreach (var ret in inTableBases) {
				rets.Add((TBLUser)ret);
			}
			return rets.ToArray();
		}

		private static TBLUser doGetTBLUser(DBTableBase[] inTableBases) {
			// Zero rows and more than one row both give null, so a caller cannot tell a missing
			// key from duplicates.
			if (inTableBases.Length == 1) {
				return (TBLUser)inTableBases[0];
			}
			return null;
		}

		/// <summary>
		/// Row factory passed to DBTableSQLBase.GetTBL; it builds each TBLUser through the reader
		/// constructor.
		/// </summary>
		private static TBLUser Creator(DBReaderBase inReader) {
			return new TBLUser(inReader);
		}

		#endregion

	}
}
