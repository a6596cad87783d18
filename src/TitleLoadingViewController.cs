/*
 * Shows download progress for a list of asset managers. StartProgress totals their files and shows
 * the view only if something must be downloaded. It then starts two per-frame coroutines and a
 * tips panel. The caller must pass each manager to SetCurrentDownloader as it begins and keep
 * CurrentDownloaderCount updated. StopProgress hides the view, destroys the tips and stops the
 * coroutines. Tips run through numbered keys in order, then switch to random ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ElbeRix.Unity;
using MIRORIA.Net;

public class TitleLoadingViewController : MonoBehaviour {

    public GameObject			tipsGPrefab;
	public UISlider				progressBar;
	public UISysFontLabel		labelPercent;
	public UISysFontLabel		labelCategory;
	
	private TipsViewController				tipsVC;
	private int								currentTipsNum;
	private List<string>					tipsTexts;
	private List<string>					tipsRandomTexts;
	private int								allDownloadNum;
	private int								allDownloaderNum;
	private float							currentProgressValue;
	private AbstractAssetManager			currentDownloader;
	
	public int CurrentDownloaderCount { get; set; }
	
	public void StartProgress( List<AbstractAssetManager> list ) {
		this.labelPercent.Text = "0%";
		this.labelCategory.Text = string.Empty;
		this.currentProgressValue = 0f;
		
		this.allDownloaderNum = 0;
		this.CurrentDownloaderCount = 0;
		this.allDownloadNum = 0;
		foreach( AbstractAssetManager mng in list ) {
			this.allDownloadNum += mng.DownloadFileCount;
			if( mng.DownloadFileCount > 0 ) {
				// Only managers that have files count toward the total shown in the category
				// label.
				allDownloaderNum ++;
			}
		}
		// With nothing to download it returns before activating, so no coroutines or tips start.
		if( allDownloadNum <= 0 ) {
			return;
		}
		
		gameObject.SetActive(true);
		
		StartCoroutine( this.LoadingProgress() );
		StartCoroutine( this.SetCategoryText() );
		
		this.tipsTexts = Localization.SearchKeys("LOADING_TIPS_\\d+");
		this.tipsRandomTexts = Localization.SearchKeys("LOADING_RANDOM_TIPS_\\d+");
		LoadTips();
	}
	
	public void StopProgress() {
		gameObject.SetActive(false);
		DestroyTips();
		StopAllCoroutines();
	}

	public void SetCurrentDownloader( AbstractAssetManager mng ) {
		this.currentDownloader = mng;
		// Resets the eased value so the bar restarts near zero for each new manager.
		this.currentProgressValue = 0f;
	}
	
	IEnumerator LoadingProgress() {
		while( true ) {
			yield return null;
			// Until a downloader is set, the bar and percent stay unchanged.
			if(this.currentDownloader == null) {
				continue;
			}
			float newProgress = currentDownloader.DownloadedProgress / currentDownloader.DownloadFileCount;
			// Moves 80% of the remaining gap each frame; with a target of 0.5 from 0 the bar reads
			// 0.4, then 0.48, then 0.496.
			this.currentProgressValue += (newProgress - this.currentProgressValue) * 0.8f;
			progressBar.value = this.currentProgressValue;
			this.labelPercent.Text = ((int)(progressBar.value*100)).ToString() + "%";
		}
	}

	IEnumerator SetCategoryText() {
		while( true ) {
			yield return null;
			this.labelCategory.Text = this.CurrentDownloaderCount.ToString() + "/" + this.allDownloaderNum.ToString();
		}
	}
	
	private void LoadTips() {
		// Keeps a second panel from being created if StartProgress runs again before StopProgress.
		if(tipsVC != null) {
			return;
		}
		currentTipsNum = 0;
		tipsVC = MCUIManager.CreateChildWithComponent<TipsViewController>(this.gameObject, this.tipsGPrefab);
		// onNext is the panel's advance callback, so each advance fetches the next tip text.
		tipsVC.Init(GetTipsText(), string.Empty, null, onNext);
		tipsVC.IsDestroySelf= false;
		tipsVC.IsNoSetHeight = true;
	}
	
	private void DestroyTips() {
		if(tipsVC == null) {
			return;
		}
		Object.Destroy(tipsVC.gameObject);
		tipsVC = null;
	}

	private void onNext() {
		tipsVC.labelSerif.Text = GetTipsText();
	}
	
	private string GetTipsText( ) {
		// With two ordered keys, the first two calls return them in order and later calls return
		// random tips.
		if (this.currentTipsNum >= this.tipsTexts.Count) {
			return GetRandomTips();
		}
		
		return Localization.Localize( this.tipsTexts[ this.currentTipsNum ++ ] );
	}

	private string GetRandomTips() {
		if ( tipsRandomTexts.Count <= 0 ) {
			// Placeholder used when no random tip keys exist.
			return "...";
		}
		return Localization.Localize(tipsRandomTexts[Random.Range(0, tipsRandomTexts.Count) ]);
	}
}
