using lorrevia.com.Bridge.Common;

namespace lorrevia.com.BCL.DB
{
	/// BCLシステム 
	/// UserRoleTypeCode ユーザロール種別
	/// 作成日：2016/12/05
	public enum UserRoleTypeCode
	{
		///<summary>フルコントローラ</summary>
		FullController = 100,
		///<summary>コントローラ</summary>
		Controller = 200,
		///<summary>企業管理者</summary>
		EnterpriseAdmin = 1000,
		///<summary>ノード管理者</summary>
		NodeAdmin = 1050,
		///<summary>サービス管理者</summary>
		ServiceAdmin = 1100,
		///<summary>一般ユーザ</summary>
		User = 1200,
		///<summary>販売員</summary>
		Sales = 2000,
	}
}
