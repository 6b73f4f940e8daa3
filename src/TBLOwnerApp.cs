using System.Data.SqlClient;
using System.Collections.Generic;
using lorrevia.com.Bridge.DB;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.BCL.DB
{
	/// <summary>
	/// 画面ＩＤ/ＡＰＩ（DBクライアント私書箱）テーブル
	/// </summary>
	public class TBLOwnerApp : TBLOwnerApp_Base
	{
		/// <summary>
		/// コンストラクタ（Ｂｒｇｗｅｂ専用）
		/// </summary>
		public TBLOwnerApp() { }

		/// <summary>
		/// リーダコンストラクタ
		/// </summary>
		/// <param name="inReader">IDataReader型 / DBReaderBase型</param>
		public TBLOwnerApp(DBReaderBase inReader) : base(inReader) { }

		/// <summary>
		/// アンカプセルングコンストラクタ
		/// </summary>
		/// <param name="inEncodedObject">Base64</param>
		public TBLOwnerApp(string inEncodedObject) : base(inEncodedObject) { }

		/// <summary>
		/// ＴＢＬＯｗｎｅｒＡｐｐ を取得する
		/// </summary>
		/// <param name="inSelect">取得用ＳＱＬ</param>
		/// <param name="inConnection">コネクションクラス</param>
		/// <returns>取得したＴＢＬＯｗｎｅｒＡｐｐ の配列</returns>
		public static TBLOwnerApp[] GetTBLOwnerApps(string inSelect, DBConnectionBase inConnection)
		{
			// Each element is built by Creator, so doGetTBLOwnerApps can cast every row to
			// TBLOwnerApp. An empty result gives an empty array, not null.
			return doGetTBLOwnerApps(DBTableSQLBase.GetTBL(inSelect, inConnection, new DBTableBase.NewObjectDelegate(Creator)));
		}

		/// <summary>
		/// ＴＢＬＯｗｎｅｒＡｐｐ を取得する
		/// </summary>
		/// <param name="inSelect">取得用ＳＱＬ</param>
		/// <param name="inConnection">コネクションクラス</param>
		/// <param name="inCommandTimeout">タイムアウト値</param>
		/// <returns>取得したＴＢＬＯｗｎｅｒＡｐｐ の配列</returns>
		public static TBLOwnerApp[] GetTBLOwnerApps(string inSelect, DBConnectionBase inConnection, int inCommandTimeout)
		{
			return doGetTBLOwnerApps(DBTableSQLBase.GetTBL(inSelect, inConnection, new DBTableBase.NewObjectDelegate(Creator), inCommandTimeout));
		}

		/// <summary>
		/// ＴＢＬＯｗｎｅｒＡｐｐ を取得する
		/// </summary>
		/// <param name="inPrimaryKey">プライマリ キー値</param>
		/// <param name="inConnection">コネクションクラス</param>
		/// <returns>取得したＴＢＬＯｗｎｅｒＡｐｐ</returns>
		public static TBLOwnerApp GetTBLOwnerApp(string inPrimaryKey, DBConnectionBase inConnection)
		{
			// The key goes through SetDBString before it is put into the WHERE clause of the
			// select on U02000.
			return doGetTBLOwnerApp(
				DBTableSQLBase.GetTBL(
					string.Format("Select * From {0} Where {1} = {2}"
					, "U02T"
					, "U02000"
					, DBTableSQLBase.SetDBString(inPrimaryKey)
					),
					inConnection,
					new DBTableBase.NewObjectDelegate(Creator)
				)
			);
		}

		/// <summary>
		/// ＴＢＬＯｗｎｅｒＡｐｐ を取得する
		/// </summary>
		/// <param name="inPrimaryKey">プライマリ キー値</param>
		/// <param name="inConnection">コネクションクラス</param>
		/// <param name="inCommandTimeout">タイムアウト値</param>
		/// <returns>取得したＴＢＬＯｗｎｅｒＡｐｐ</returns>
		public static TBLOwnerApp GetTBLOwnerApp(string inPrimaryKey, DBConnectionBase inConnection, int inCommandTimeout)
		{
			return doGetTBLOwnerApp(
				DBTableSQLBase.GetTBL(
					string.Format("Select * From {0} Where {1} = {2}"
					, "U02T"
					, "U02000"
					, DBTableSQLBase.SetDBString(inPrimaryKey)
					),
					inConnection,
					new DBTableBase.NewObjectDelegate(Creator),
					inCommandTimeout
				)
			);
		}

		/// <summary>
		/// ＴＢＬＯｗｎｅｒＡｐｐ を取得する（ＵＰＬＯＣＫ付き）
		/// </summary>
		/// <param name="inPrimaryKey">プライマリ キー値</param>
		/// <param name="inConnection">コネクションクラス</param>
		/// <returns>取得したＴＢＬＯｗｎｅｒＡｐｐ</returns>
		public static TBLOwnerApp GetTBLOwnerAppWithLock(string inPrimaryKey, DBConnectionBase inConnection)
		{
			// The UPDLOCK is only held until the transaction ends, so this refuses to run outside
			// one. It throws before any query is sent.
			if (! inConnection.InTransaction)
			{
				throw new DBUserException("Transaction Error");
			}

			// Same lookup as GetTBLOwnerApp, but the row is update-locked. Another writer cannot
			// change it between this read and the caller's update.
			return doGetTBLOwnerApp(
				DBTableSQLBase.GetTBL(
					string.Format("Select * From {0} with (UPDLOCK) Where {1} = {2}"
					, "U02T"
					, "U02000"
					, DBTableSQLBase.SetDBString(inPrimaryKey)
					),
					inConnection,
					new DBTableBase.NewObjectDelegate(Creator)
				)
			);
		}

		/// <summary>
		/// ＴＢＬＯｗｎｅｒＡｐｐ を取得する（ＵＰＬＯＣＫ付き）
		/// </summary>
		/// <param name="inPrimaryKey">プライマリ キー値</param>
		/// <param name="inConnection">コネクションクラス</param>
		/// <param name="inCommandTimeout">タイムアウト値</param>
		/// <returns>取得したＴＢＬＯｗｎｅｒＡｐｐ</returns>
		public static TBLOwnerApp GetTBLOwnerAppWithLock(string inPrimaryKey, DBConnectionBase inConnection, int inCommandTimeout)
		{
			if (! inConnection.InTransaction)
			{
				throw new DBUserException("Transaction Error");
			}

			return doGetTBLOwnerApp(
				DBTableSQLBase.GetTBL(
					string.Format("Select * From {0} with (UPDLOCK) Where {1} = {2}"
					, "U02T"
					, "U02000"
					, DBTableSQLBase.SetDBString(inPrimaryKey)
					),
					inConnection,
					new DBTableBase.NewObjectDelegate(Creator),
					inCommandTimeout
				)
			);
		}

		/// <summary>
		/// ＴＢＬＯｗｎｅｒＡｐｐ をページ範囲で取得する
		/// </summary>
		/// <param name="inSelect">取得用ＳＱＬ</param>
		/// <param name="inRowNumber">行数</param>
		/// <param name="inOffset">ページ</param>
		/// <param name="inConnection">コネクションクラス</param>
		/// <returns>取得したＴＢＬＯｗｎｅｒＡｐｐ の配列</returns>
		public static TBLOwnerApp[] GetTBLOwnerAppsPage(string inSelect, int inRowNumber, int inOffset, DBConnectionBase inConnection)
		{
			// inRowNumber and inOffset are passed through unchanged to DBTableSQLBase.GetTBL,
			// which does the paging.
			return doGetTBLOwnerApps(DBTableSQLBase.GetTBL(inSelect, inRowNumber, inOffset, inConnection, new DBTableBase.NewObjectDelegate(Creator)));
		}

		/// <summary>
		/// ＴＢＬＯｗｎｅｒＡｐｐ をページ範囲で取得する
		/// </summary>
		/// <param name="inSelect">取得用ＳＱＬ</param>
		/// <param name="inRowNumber">行数</param>
		/// <param name="inOffset">ページ</param>
		/// <param name="inConnection">コネクションクラス</param>
		/// <param name="inCommandTimeout">タイムアウト値</param>
		/// <returns>取得したＴＢＬＯｗｎｅｒＡｐｐ の配列</returns>
		public static TBLOwnerApp[] GetTBLOwnerAppsPage(string inSelect, int inRowNumber, int inOffset, DBConnectionBase inConnection, int inCommandTimeout)
		{
			return doGetTBLOwnerApps(DBTableSQLBase.GetTBL(inSelect, inRowNumber, inOffset, inConnection, new DBTableBase.NewObjectDelegate(Creator), inCommandTimeout));
		}

		/// <summary>
		/// The list is copied in reader order, so the array keeps the order set by the select.
		/// </summary>
		private static TBLOwnerApp[] doGetTBLOwnerApps(DBTableBase[] inTableBases)
		{
			List<TBLOwnerApp> tList = new List<TBLOwnerApp>();
			foreach (DBTableBase tBase in inTableBases)
			{
				tList.Add((TBLOwnerApp)tBase);
			}
			return tList.ToArray();
		}

		/// <summary>
		/// A single-key lookup counts only when exactly one row comes back. No rows, or more than
		/// one, both give null, so callers must check for null.
		/// </summary>
		private static TBLOwnerApp doGetTBLOwnerApp(DBTableBase[] inTableBases)
		{
			if (inTableBases.Length == 1)
			{
				return (TBLOwnerApp)inTableBases[0];
			}
			return null;
		}

		/// <summary>
		/// This is the factory passed to GetTBL. It makes every row a TBLOwnerApp, which the casts
		/// above depend on.
		/// </summary>
		private static TBLOwnerApp Creator(DBReaderBase inReader)
		{
			return new TBLOwnerApp(inReader);
		}

	}	//	class TBLOwnerApp

}	//	namespace lorrevia.com.BCL.DB
