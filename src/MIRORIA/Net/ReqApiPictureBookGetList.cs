/*
 * Names the picture_book_get_list request, adding no fields; validation and serialization all come
 * from ReqApiBase.
 */
namespace MIRORIA.Net
{
	public class ReqApiPictureBookGetList : ReqApiBase
	{
		public ReqApiPictureBookGetList()
		{
		}
		public override string ApiName { get { return "picture_book_get_list"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	}
}
