/*
 * Shows a banner image fetched from a URL and caches it on disk. The file name is a hash of the
 * URL, so each URL maps to one file in a hashed cache folder. A cached file is read back through a
 * WWW coroutine. Otherwise the banner is downloaded, shown at once and then written to disk.
 */
using UnityEngine;
using System.Collections;
using ElbeRix.Unity;

public class ListItem_UnitShopBanner : MCView 
{
	public ListItem_UnitShopBanner()
	{
	}

	private const string	NET_TAG	= "GachaBanner";

	public UITexture	textureAnchor;
	public GameObject	loading;
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(string bannerUrl)
	{
		InitInternalSprite();

		// The same URL always gives the same path, so the second Init for a banner reads from
		// disk.
		string	path	= GetDataPath(bannerUrl);

		// The folder is created before any write can happen in the download callback.
		if(System.IO.Directory.Exists(GetLocalDataDirectory()) == false)
		{
			System.IO.Directory.CreateDirectory(GetLocalDataDirectory());
		}
		if(System.IO.File.Exists(path) == false)
		{
			MCNetManager.SharedInstance.StartConnectGet(NET_TAG, DownloadDataTypeExtension.GetNetPriority(DownloadDataType.Binary),
			                                            bannerUrl, DownloadDataType.Binary.ToString(),
			delegate(MCNetConnection con)
			{
				// On a failed download nothing is shown, and the loading object stays visible.
				if(con.IsError == true)
				{
					return;
				}

				UpdateIconImage(con.WWW.texture);

				// Write failures are ignored; the image is already on screen, and the next Init
				// simply downloads it again.
				try
				{
					System.IO.File.WriteAllBytes(path, con.WWW.bytes);
				}
				catch(System.Exception)
				{
				}
			});
		}
		else
		{
			StartCoroutine(LoadFromLocal(path));
		}
	}

	private string GetLocalDataDirectory()
	{
		return MCSystem.CachesDirectoryPath + "/" + MD5.ComputeHash("gachabanner");
	}
	
	private string GetDataPath(string path)
	{
		return GetLocalDataDirectory() + "/" + MD5.ComputeHash(path.ToString());
	}



	private void UpdateIconImage(Texture2D data)
	{
		textureAnchor.mainTexture	= data;
		textureAnchor.enabled		= true;

		if(loading != null)	{ loading.SetActive(false); }
	}

	private IEnumerator LoadFromLocal(string dataPath)
	{
		WWW reader = new WWW("file://" + dataPath);
		
		// Polls once per frame until the read finishes or reports an error.
		while(reader.isDone == false && reader.error == null)
		{
			yield return null;
		}

		if (reader.error != null)
		{// エラーが発生した場合は処理を中断する
			reader.Dispose();
			yield break;
		}
		
		UpdateIconImage(reader.texture);
		
		reader.Dispose();
	}
}
