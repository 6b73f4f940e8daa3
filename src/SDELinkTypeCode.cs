using lorrevia.com.Bridge.Common;

namespace lorrevia.com.BCL.DB
{
	/// BCLシステム 
	/// SDELinkTypeCode リセール企業リンク状態
	/// 作成日：2016/12/05
	public enum SDELinkTypeCode
	{
		///<summary>未リンク(リンク申請中)</summary>
		Waiting = 0,
		///<summary>リンク済み</summary>
		Complete = 100,
		///<summary>リセール企業ではない</summary>
		NotSDE = 999,
	}
}
