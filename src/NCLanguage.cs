/// <summary>
/// Supported languages; English is zero and so the default value.
/// </summary>
public enum NCLanguage
{
	English,
	Japanese,
}
