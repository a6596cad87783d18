/*
 * Plays a fade-in or fade-out prefab as a child of this view and reports completion through an
 * optional callback. In and Out set CurrentState, stop any running coroutine and start the
 * matching coroutine. That coroutine clears the previous animation object, creates the prefab,
 * polls its Animation each frame until it stops, and then invokes the callback. A new call
 * therefore cancels an unfinished fade along with its pending callback. The In path destroys its
 * object when done, while the Out path leaves the finished overlay in place until the next fade or
 * RemoveObject.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// シーンの移動を手助けする
/// Animation を使った画面効果
/// </summary>
public class AnimationFade: MCView 
{
    public GameObject FadeIn;
    public GameObject FadeOut;

    // 現在の状態
    public enum State
    {
        In,
        Out
    }

    public State CurrentState { get; private set; }

    private GameObject m_animeObject;

    // シングルトンにして
    public static AnimationFade SharedInstance;
    void Awake()
    {
        // Each Awake takes over SharedInstance; the earlier instance's component is destroyed, not
        // its GameObject.
        if ( SharedInstance != null ) {
            Destroy( SharedInstance );
        }

        SharedInstance = this;

        CurrentState = AnimationFade.State.In;
    }

    public void In( Action didEnd = null )
    {
        CurrentState = State.In;

        StopAllCoroutines();
        StartCoroutine( InAnime( didEnd ) );
    }

    public IEnumerator InAnime( Action didEnd )
    {
        // 古いアニメーションを消す
        RemoveObject();

        // 新しいのを作る
        m_animeObject = MCUIManager.CreateChild( this.gameObject, FadeIn );
        var anime = m_animeObject.GetComponentInChildren<Animation>();
        while ( anime.animation.isPlaying ) {
            yield return null;
        }

        // アニメ再生終わり
        RemoveObject();

        // 終わった事を呼んだ事にする
        if ( didEnd != null ) {
            didEnd();
        }
    }


    public void Out( Action didEnd = null )
    {
        CurrentState = State.Out;

        StopAllCoroutines();
        StartCoroutine( OutAnime( didEnd ) );
    }

    public IEnumerator OutAnime( Action didEnd )
    {
        // 古いアニメーションを消す
        RemoveObject();

        // 新しいのを作る
        m_animeObject = MCUIManager.CreateChild( this.gameObject, FadeOut );
        var anime = m_animeObject.GetComponentInChildren<Animation>();
        while ( anime.animation.isPlaying ) {
            yield return null;
        }

        // 終わった事を呼んだ事にする
        if ( didEnd != null ) {
            didEnd();
        }
    }

    // アニメーションオブジェ消去
    public void RemoveObject()
    {
        if ( m_animeObject != null ) {
            Destroy( m_animeObject );
        }
    }
}
