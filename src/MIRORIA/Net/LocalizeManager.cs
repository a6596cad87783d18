using System.IO;
using System.Text;
using UnityEngine;

namespace MIRORIA.Net
{
	/// <summary>
	/// The downloaded localisation (set "localize", one "LANGUAGE.txt" per language; the layout is
	/// in AbstractAssetManager).
	/// </summary>
	public class LocalizeManager : AbstractAssetManager
	{
		public LocalizeManager() : base(VersionType.localize)
		{
		}

		/// <summary>
		/// Adds the downloaded texts of the current language to NGUI's Localization.
		/// </summary>
		public void Load()
		{
			byte[] data = ReadFile(Localization.instance.currentLanguage + ".txt");
			if (data == null)
			{
				return;
			}
			Localization.instance.Load(new TextAsset(Encoding.UTF8.GetString(data)));
		}
	}
}
