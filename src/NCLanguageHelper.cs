/*
 * Picks the app language from Unity's Application.systemLanguage through a stateless static
 * helper.
 */
using UnityEngine;

public static class NCLanguageHelper
{
	/// <summary>
	/// 端末の言語。日本語以外は英語
	/// </summary>
	public static NCLanguage GetApplicationSystemLanguage()
	{
		if ( Application.systemLanguage == SystemLanguage.Japanese )
		{
			return NCLanguage.Japanese;
		}
		return NCLanguage.English;
	}
}
