using lorrevia.com.Bridge.Common;

namespace lorrevia.com.BCL.DB
{
	/// BCLシステム 
	/// AppTypeCode アプリケーション種別
	/// 作成日：2016/12/05
	public enum AppTypeCode
	{
		///<summary>監視型</summary>
		Monitor = 100,
		///<summary>ビュー監視型</summary>
		BOC = 200,
	}
}
