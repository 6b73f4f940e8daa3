using lorrevia.com.Bridge.Common;

namespace lorrevia.com.BCL.DB
{
	/// BCLシステム 
	/// OrderTypeCode 注文ナンバー種別
	/// 作成日：2016/12/05
	public enum OrderTypeCode
	{
		///<summary>旧内部システム</summary>
		OldInternal = 0,
		///<summary>販売窓口</summary>
		Sales = 100,
		///<summary>リセール窓口</summary>
		SDE = 200,
		///<summary>社内</summary>
		Internal = 300,
	}
}
