/// <summary>
/// 所持アイテム情報を取得する
/// ReqApiItemGetList
/// </summary>
namespace MIRORIA.Net
{
	/// <summary>
	/// Requests the item list; on a non-error response, any RocItemList entry in the result goes to
	/// ItemList.UpdateFrom, and other result codes are ignored.
	/// </summary>
	public class ReqApiItemGetList : ReqApiBase
	{
		// コンストラクタ
		public ReqApiItemGetList()
		{
			
		}
		
		// 通信後処理
		public override void PostConnectProcess()
		{
			if (Response.IsError == true) {
				return;
			}

			foreach (ServerClassCode code in Response.Result.Keys) {
				switch (code) {
                case ServerClassCode.RocItemList:
                    // The as cast gives null if the entry has another type, and that null is still
                    // passed on.
                    ItemList.UpdateFrom(Response.Result[code] as RocItemList);
                    break;
				default:
					break;
				}
			}
		}

		////////////////////////////////////////////////////////////////////////////////
		// プロパティ
		
		public override string ApiName {
			get { return "item_get_list"; }
		}
		
		public override bool IsSync {
			get  { return false; }
		}
		
		public override bool IsSecure {
			get { return false; }
		}
	}
}
