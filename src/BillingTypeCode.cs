using lorrevia.com.Bridge.Common;

namespace lorrevia.com.BCL.DB
{
	/// BCLシステム 
	/// BillingTypeCode 課金タイプ
	/// 作成日：2016/12/05
	public enum BillingTypeCode
	{
		///<summary>販売窓口情報</summary>
		Sales = 100,
		///<summary>リセール窓口情報</summary>
		SDE = 200,
		///<summary>社内情報</summary>
		Internal = 300,
		///<summary>システム運用者情報</summary>
		Admin = 900,
	}
}
