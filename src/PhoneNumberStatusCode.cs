using lorrevia.com.Bridge.Common;

namespace lorrevia.com.BCL.DB
{
	/// BCLシステム 
	/// PhoneNumberStatus 日本国内架電電話番号登録状態
	/// 作成日：2016/12/05
	public enum PhoneNumberStatusCode
	{
		///<summary>未登録</summary>
		None = 100,
		///<summary>確認中</summary>
		Confirming = 110,
		///<summary>受付完了</summary>
		Ready = 200,
		///<summary>登録拒否</summary>
		Reject = 500,
	}
}
