using lorrevia.com.Bridge.Common;

namespace lorrevia.com.BCL.DB
{
	/// BCLシステム 
	/// BillingNodeTypeCode 課金対象管理ノード種別
	/// 作成日：2016/12/05
	public enum BillingNodeTypeCode
	{
		///<summary>エージェント</summary>
		Agent = 100,
		///<summary>独自監視0</summary>
		Custom0 = 200,
		///<summary>独自監視1</summary>
		Custom1 = 210,
		///<summary>エンドポイント監視</summary>
		EndpointWatch = 300,
		///<summary>API監視</summary>
		APIWatch = 400,
	}
}
