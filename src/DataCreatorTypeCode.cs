using lorrevia.com.Bridge.Common;

namespace lorrevia.com.BCL.DB
{
	/// BCLシステム 
	/// DataCreatorTypeCode データ作成者種別
	/// 作成日：2016/12/05
	public enum DataCreatorTypeCode
	{
		///<summary>自動計算</summary>
		AutoCompute = 100,
		///<summary>Webユーザ</summary>
		WebUser = 200,
		///<summary>修正プログラム</summary>
		Fixer = 900,
	}
}
