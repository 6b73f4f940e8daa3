/*
 * Junction row type for the U21T table, with static getters shaped like those of TBLUser. Each
 * getter runs its SQL through DBTableSQLBase.GetTBL with Creator as the row factory. It then
 * either casts all rows into an array or, for primary-key lookups on U21000, returns the single
 * match or null. The lock variants add an UPDLOCK hint and refuse to run outside a transaction.
 */
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.BCL.DB {
	public class TBLUserJunction : TBLUserJunction_Base {
		/// <summary>
		/// The three constructors forward to TBLUserJunction_Base; the reader form is the one
		/// Creator uses for query rows.
		/// </summary>
		public TBLUserJunction()
			: base() {
		}

		public TBLUserJunction(DBReaderBase inReader)
			: base(inReader) {
		}

		public TBLUserJunction(string inEncodedObject)
			: base(inEncodedObject) {
		}
		#region TBLユーザジャンクションメソッド

		/// <summary>
		/// TBLユーザジャンクションを複数取得する
		/// </summary>
		/// <param name="inSelect">Select文</param>
		/// <param name="inConnection">DBコネクション</param>
		/// <returns>TBLユーザジャンクション</returns>
		public static TBLUserJunction[] GetTBLUserJunctions(string inSelect, DBConnectionBase inConnection) {
			// inSelect is executed as given, and every row becomes a TBLUserJunction through
			// Creator, so the later cast holds.
			return doGetTBLUserJunctions(DBTableSQLBase.GetTBL(inSelect, inConnection, Creator));
		}

		/// <summary>
		/// TBLユーザジャンクションを複数取得する
		/// </summary>
		/// <param name="inSelect">Select文</param>
		/// <param name="inConnection">DBコネクション</param>
		/// <param name="inCommandTimeout">(+) 0 以上を指定するとタイムアウト値を設定（秒単位）。0未満を指定するとCommand.CommandTimeoutのデフォルト値が使用されます。0を指定するとタイムアウトが発生しません</param>
		/// <returns>TBLユーザジャンクション</returns>
		public static TBLUserJunction[] GetTBLUserJunctions(string inSelect, DBConnectionBase inConnection, int inCommandTimeout) {
			return doGetTBLUserJunctions(DBTableSQLBase.GetTBL(inSelect, inConnection, Creator, inCommandTimeout));
		}

		/// <summary>
		/// 主キーからTBLユーザジャンクションを取得する
		/// </summary>
		/// <param name="inPrimaryKey">主キー</param>
		/// <param name="inConnection">DBコネクション</param>
		/// <returns>TBLユーザジャンクション</returns>
		public static TBLUserJunction GetTBLUserJunction(string inPrimaryKey, DBConnectionBase inConnection) {
			// The key passes through SetDBString before it is joined into the SQL text; zero or
			// several matches give null.
			return doGetTBLUserJunction(DBTableSQLBase.GetTBL("Select * From " + "U21T" + " Where " + "U21000" + " = " + DBTableSQLBase.SetDBString(inPrimaryKey), inConnection, Creator));
		}

		/// <summary>
		/// 主キーからTBLユーザジャンクションを取得する
		/// </summary>
		/// <param name="inPrimaryKey">主キー</param>
		/// <param name="inConnection">DBコネクション</param>
		/// <param name="inCommandTimeout">(+) 0 以上を指定するとタイムアウト値を設定（秒単位）。0未満を指定するとCommand.CommandTimeoutのデフォルト値が使用されます。0を指定するとタイムアウトが発生しません</param>
		/// <returns>TBLユーザジャンクション</returns>
		public static TBLUserJunction GetTBLUserJunction(string inPrimaryKey, DBConnectionBase inConnection, int inCommandTimeout) {
			return doGetTBLUserJunction(DBTableSQLBase.GetTBL("Select * From " + "U21T" + " Where " + "U21000" + " = " + DBTableSQLBase.SetDBString(inPrimaryKey), inConnection, Creator, inCommandTimeout));
		}

		/// <summary>
		/// 主キーからTBLユーザジャンクションを取得する（行ロック付き）
		/// </summary>
		/// <param name="inPrimaryKey">主キー</param>
		/// <param name="inConnection">DBコネクション</param>
		/// <returns>TBLユーザジャンクション</returns>
		public static TBLUserJunction GetTBLUserJunctionWithLock(string inPrimaryKey, DBConnectionBase inConnection) {
			// Checked before querying: without an open transaction this throws DBUserException,
			// because UPDLOCK only holds the row until that transaction ends.
			if (!inConnection.InTransaction) {
				throw new DBUserException("Transaction Error");
			}
			return doGetTBLUserJunction(DBTableSQLBase.GetTBL("Select * From " + "U21T" + " with (UPDLOCK) Where " + "U21000" + " = " + DBTableSQLBase.SetDBString(inPrimaryKey), inConnection, Creator));
		}

		/// <summary>
		/// 主キーからTBLユーザジャンクションを取得する（行ロック付き）
		/// </summary>
		/// <param name="inPrimaryKey">主キー</param>
		/// <param name="inConnection">DBコネクション</param>
		/// <param name="inCommandTimeout">(+) 0 以上を指定するとタイムアウト値を設定（秒単位）。0未満を指定するとCommand.CommandTimeoutのデフォルト値が使用されます。0を指定するとタイムアウトが発生しません</param>
		/// <returns>TBLユーザジャンクション</returns>
		public static TBLUserJunction GetTBLUserJunctionWithLock(string inPrimaryKey, DBConnectionBase inConnection, int inCommandTimeout) {
			if (!inConnection.InTransaction) {
				throw new DBUserException("Transaction Error");
			}
			return doGetTBLUserJunction(DBTableSQLBase.GetTBL("Select * From " + "U21T" + " with (UPDLOCK) Where " + "U21000" + " = " + DBTableSQLBase.SetDBString(inPrimaryKey), inConnection, Creator, inCommandTimeout));
		}

		/// <summary>
		/// TBLユーザジャンクションを、ページング付きで複数取得する
		/// </summary>
		/// <param name="inSelect">Select文</param>
		/// <param name="inRowNumber">先頭からの行数</param>
		/// <param name="inOffset">取得開始行</param>
		/// <param name="inConnection">DBコネクション</param>
		/// <returns>TBLユーザジャンクション</returns>
		public static TBLUserJunction[] GetTBLUserJunctionsPage(string inSelect, int inRowNumber, int inOffset, DBConnectionBase inConnection) {
			// Paging values go to GetTBL unchanged, and the rows are cast the same way as the
			// unpaged query.
			return doGetTBLUserJunctions(DBTableSQLBase.GetTBL(inSelect, inRowNumber, inOffset, inConnection, Creator));
		}

		/// <summary>
		/// TBLユーザジャンクションを、ページング付きで複数取得する
		/// </summary>
		/// <param name="inSelect">Select文</param>
		/// <param name="inRowNumber">先頭からの行数</param>
		/// <param name="inOffset">取得開始行</param>
		/// <param name="inConnection">DBコネクション</param>
		/// <param name="inCommandTimeout">(+) 0 以上を指定するとタイムアウト値を設定（秒単位）。0未満を指定するとCommand.CommandTimeoutのデフォルト値が使用されます。0を指定するとタイムアウトが発生しません</param>
		/// <returns>TBLユーザジャンクション</returns>
		public static TBLUserJunction[] GetTBLUserJunctionsPage(string inSelect, int inRowNumber, int inOffset, DBConnectionBase inConnection, int inCommandTimeout) {
			return doGetTBLUserJunctions(DBTableSQLBase.GetTBL(inSelect, inRowNumber, inOffset, inConnection, Creator, inCommandTimeout));
		}

		/// <summary>
		/// Keeps the query's row order; an empty input yields an empty array.
		/// </summary>
		private static TBLUserJunction[] doGetTBLUserJunctions(DBTableBase[] inTableBases) {
			var rets = new System.Collections.Generic.List<TBLUserJunction>();
			foreach (var ret in inTableBases) {
				rets.Add((TBLUserJunction)ret);
			}
			return rets.ToArray();
		}

		private static TBLUserJunction doGetTBLUserJunction(DBTableBase[] inTableBases) {
			// Exactly one row is required, and none or duplicates both return null, so callers
			// must check for null.
			if (inTableBases.Length == 1) {
				return (TBLUserJunction)inTableBases[0];
			}
			return null;
		}

		/// <summary>
		/// Row factory passed to every GetTBL call in this class; it builds each object through the
		/// reader constructor.
		/// </summary>
		private static TBLUserJunction Creator(DBReaderBase inReader) {
			return new TBLUserJunction(inReader);
		}

		#endregion

	}
}
