using lorrevia.com.Bridge.Common;

namespace lorrevia.com.BCL.DB
{
	/// BCLシステム 
	/// BillingStatusCode 課金ステータス
	/// 作成日：2016/12/05
	public enum BillingStatusCode
	{
		///<summary>課金情報確定状態</summary>
		Confirmed = 0,
		///<summary>課金情報仮確定状態</summary>
		PreConfirmed = 1,
		///<summary>課金情報未確定状態</summary>
		NotConfirmed = 2,
	}
}
