using lorrevia.com.Bridge.Common;

namespace lorrevia.com.BCL.DB
{
	/// BCLシステム 
	/// KickerPlanCode 起動プラン種別
	/// 作成日：2016/12/05
	public enum KickerPlanCode
	{
		///<summary>Aプラン</summary>
		Plan_A = 100,
		///<summary>Bプラン</summary>
		Plan_B = 200,
		///<summary>Cプラン</summary>
		Plan_C = 300,
		///<summary>Dプラン</summary>
		Plan_D = 400,
	}
}
