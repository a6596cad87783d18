/// <summary>
/// クライアントのバージョン。
/// { iOS, Android }; VersionManager uses [1]. The digits read major(1), minor(2), minor(2),
/// minor(2), OS(1), e.g. 10000002 is 1.0.0.0 for OS 2 (ServerDefine.OS_VERSION_ANDROID).
/// </summary>
public static class ClientVersion
{
	public static readonly uint[] CurrentVersion = new uint[] { 10000001, 10000002 };
}
