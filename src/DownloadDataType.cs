/// <summary>
/// Kinds of download payload. Binary skips the WWW cache, per its note.
/// </summary>
public enum DownloadDataType
{
	Binary,			// wwwキャッシュは使いません
	AssetBundle,	// AssetBundleです
	NetCommand,		// APIコマンド
	JsonFile,		// JSONのリスト、マスターなど
}
