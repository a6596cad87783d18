/*
 * Feeds server stream news into a text ticker. A coroutine reads the network cache every frame.
 * When the cached object changes, it rebuilds a filtered list sorted by priority. It then shows
 * the entries one at a time in an endless loop. Each shown entry waits through the ticker's
 * Appear, Disappear and AppearWait states before the next one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MIRORIA.Net;
using ElbeRix.Unity;

public class StreamNewsController : MonoBehaviour
{
	public UITextTicker ticker = null;

    private RocStreamNewsList currentNewsList;
    private List<RocStreamNewsInfo> newsList;
    private int currentIndex;
    private bool bStarted;

    void Awake()
    {
        ticker.label.Text = string.Empty;
        newsList = new List<RocStreamNewsInfo>();
    }

    void Start()
    {
        // bStarted stops OnEnable from starting a second Proc before Start has run.
        StartCoroutine("Proc");
        bStarted = true;
    }

    void OnEnable()
    {
        if(!bStarted) return;

        // Stopping first keeps two Proc loops from running at once after the object is enabled
        // again.
        StopAllCoroutines();
        StartCoroutine("Proc");
    }

    IEnumerator Proc()
    {
        // 起動まで待つ
        while(!ticker.IsStarted) yield return null;

        while(true)
        {
            yield return null;

            // 初期化  ニュースの更新を検出して更新
            RocStreamNewsList newses = NetCache.SharedInstance.Get(ServerClassCode.RocStreamNewsList) as RocStreamNewsList;
            // Compares references, so any newly cached object, or the cache becoming null,
            // triggers Init and a ticker reset.
            if(this.currentNewsList != newses)
            {
                Init();
                ticker.ResetPosition();
            }

            // ニュースがない
            if(newsList.Count == 0) continue;

            RocStreamNewsInfo info = newsList[currentIndex];
            // Entries with TextType 1, and entries outside their valid time, are not shown but
            // still advance the index.
            bool bSkip = (info.TextType == 1);
            if(!bSkip
            && 
                (
                    info.IsValidTime( MCSystem.GetUnixServerTime() )
                )
            ) 
            {
                ticker.label.Text = newsList[currentIndex].Message;

                while(ticker.TextState != UITextTicker.State.Appear) { yield return null; }
                ticker.label.enabled = true;
            
                while(ticker.TextState != UITextTicker.State.Disappear) { yield return null; }
                while(ticker.TextState != UITextTicker.State.AppearWait) { yield return null; }
                ticker.label.enabled = false;
            }

            // Wraps around; for example, with 3 entries, index 2 goes to 0.
            currentIndex = (currentIndex + 1) % newsList.Count;
        }
    }

    private void Init()
    {
        currentNewsList = NetCache.SharedInstance.Get(ServerClassCode.RocStreamNewsList) as RocStreamNewsList;
        // When the cache is empty, the previous list and index stay in place and keep cycling.
        if(currentNewsList == null) return;
        
        // Drops entries whose IsImpossible is not 0, and sorts the rest by ViewPriority in
        // ascending order.
        newsList = currentNewsList.StreamNewsList.Where(p=>p.IsImpossible == 0).OrderBy(p=>p.ViewPriority).ToList();
        currentIndex = 0;
    }
}
