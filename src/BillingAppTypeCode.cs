using lorrevia.com.Bridge.Common;

namespace lorrevia.com.BCL.DB
{
	/// BCLシステム 
	/// BillingAppTypeCode 課金対象アプリケーション種別
	/// 作成日：2016/12/05
	public enum BillingAppTypeCode
	{
		///<summary>監視型</summary>
		Monitor = 100,
		///<summary>監視型/監視対象ノード</summary>
		Monitor_Node = 110,
		///<summary>監視型/監視対象ノードへのコマンド送信</summary>
		Monitor_SendCommand = 124,
		///<summary>監視型/お知らせメール</summary>
		Monitor_Notification = 130,
		///<summary>監視型/架電/自動要求</summary>
		Monitor_CallPhone_Request_Automatic = 140,
		///<summary>監視型/架電/手動要求</summary>
		Monitor_CallPhone_Request_Manual = 141,
		///<summary>監視型/架電/日本国内</summary>
		Monitor_CallPhone_Japan = 150,
		///<summary>監視型/架電/その他</summary>
		Monitor_CallPhone_Other = 151,
		///<summary>監視型/プログラムからのアクセス状態確認及び変更</summary>
		Monitor_AccessAPI = 160,
		///<summary>ビュー監視型</summary>
		BOC = 200,
		///<summary>データ転送型/標準転送機能(アップロード)</summary>
		DTS_Standard_Upload = 300,
		///<summary>データ転送型/標準転送機能(データ)</summary>
		DTS_Standard_Data = 310,
		///<summary>データ転送型/標準転送機能(ダウンロード)</summary>
		DTS_Standard_Download = 320,
		///<summary>データ転送型/拡張転送機能</summary>
		DTS_Extension = 390,
		///<summary>LB4</summary>
		LB4 = 400,
		///<summary>BCL</summary>
		BCL = 9999,
	}
}
