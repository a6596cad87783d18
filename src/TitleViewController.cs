/*
 * Title screen view. It shows the localized client version and hides the cache-clear button when
 * no asset bundle cache folder exists. Button clicks are forwarded to actions the caller assigns.
 * Cache clearing first asks for confirmation.
 */
using UnityEngine;
using MIRORIA;
using ElbeRix.Unity;

public class TitleViewController : MonoBehaviour {

	public	UISysFontLabel	labelClientVersion;
	public	GameObject		goStartButton;
	public	GameObject		goCacheClearButton;
	
	public System.Action OnStart;
	public System.Action OnCacheClear;
	public System.Action OnInquiry;
	
	//--------------------------------
	// Mono
	//--------------------------------
	private void Awake() {
		if(this.labelClientVersion != null) {
			this.labelClientVersion.Text = string.Format(Localization.Localize("TITLE_000"), MIRORIAApp.VersionManager.CurrentVersionString);
		}
		if(this.goCacheClearButton != null) {
			// The cache folder's name is the MD5 hash of "assetbundle" inside the caches
			// directory.
			string abPath = MCSystem.CachesDirectoryPath + "/" + MD5.ComputeHash("assetbundle");
			if(!System.IO.Directory.Exists(abPath)) {
				this.goCacheClearButton.SetActive(false);
			}
		}
	}
	
	//--------------------------------
	// Event
	//--------------------------------
	void OnClickStart() {
		if(OnStart != null) {
			OnStart();
		}
	}
	void OnClickCacheClear() {
		MIRORIA.DialogFactory.Create2Button(string.Empty, Localization.Localize("TITLE_001"), 
									Localization.Localize("DIALOG_BUTTON_000"),
			()=> {
					// OnCacheClear runs only from the confirm button; the other button's action is
					// null.
					if(OnCacheClear != null) {
						OnCacheClear();
					}
			}, 
									Localization.Localize("DIALOG_BUTTON_001"), null, true );
	}
	
	void OnClickInquiry() {
		if(OnInquiry != null) {
			OnInquiry();
		}
	}
}
