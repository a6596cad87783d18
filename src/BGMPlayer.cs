/*
 * Plays registered background music clips by enum name on the attached AudioSource, reached
 * through static methods that use one registered instance. Play sets looping and hands the name to
 * _Play, which records it and restarts the ChangeBgm coroutine. That coroutine fades the current
 * track down, starts the clip at the index of CurrentPlayingName and fades it up. PlayEX skips the
 * fade-out: it starts the clip at once and ramps the volume up from zero with FadeIn.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 音源を登録してBGMを鳴らす機能。Name で再生可能。
/// AudioClipは登録が必要
/// この前のシーンから流れてるやつが消えて
/// 徐々に今鳴らしたいのが前に鳴らしたいのより大きくなるかんじ
/// </summary>
public class BGMPlayer : MonoBehaviour {

    /// <summary>
    /// 名前（BGM）
    /// 上から順に登録
    /// </summary>
    public enum Name {
        Title,
        Pioneer,
        Op1,
        Op2,

        /// <summary>
        /// Max is both the count of names and the "nothing playing" value: Awake starts with it,
        /// and Play(Name.Max) fades out and stops.
        /// </summary>
        Max,
    }

    /// <summary>
    /// BGMの再生に使用するリソース
    /// </summary>
    public AudioClip[] bgm;


    public Name CurrentPlayingName { get; private set; }

    /// <summary>
    /// ミュート状態の切り替え。
    /// </summary>
    public bool IsMute
    {
        get { return audio.mute; }
        set { audio.mute = value; }
    }

    private static BGMPlayer _instance;

    void Awake() {
        if ( _instance != null ) {
           Destroy( this );
        } else {
           _instance = this;
        }

        CurrentPlayingName = Name.Max;
        IsMute = false;
    }

    void OnDestroy()
    {
        if ( _instance == this )
        {
            _instance = null;
        }
    }

    /// <summary>
    /// 指定のBGMを演奏する。
    /// </summary>
    public static void Play( Name name, bool bLoop = true ) {
        _instance.audio.loop = bLoop;
        _instance._Play( name );
    }

    /// <summary>
    /// 指定のBGMへフェードで切り替える。同じBGMを演奏中なら何もしない。
    /// </summary>
    private void _Play( Name name ) {
        if ( CurrentPlayingName == name ) {
            return;
        }

        CurrentPlayingName = name;

        // The coroutine is started by name so that StopCoroutine with the same name can cancel a
        // fade still in progress before the new one begins.
        StopCoroutine( "ChangeBgm" );
        StartCoroutine( "ChangeBgm" );
    }

    /// <summary>
    /// 指定のBGMをすぐに再生し、徐々に音を大きくする
    /// </summary>
    /// <param name="name"></param>
    public static void PlayEX( Name name )
    {
        _instance.CurrentPlayingName = name;
        _instance.audio.clip = _instance.bgm[(int)name];
        _instance.audio.Play();
        _instance.StartCoroutine(_instance.FadeIn (30));
    }

    /// <summary>
    /// なんちゃって音フェードインのとこ
    /// </summary>
    /// <param name="frame"></param>
    /// <returns></returns>
    private IEnumerator FadeIn(int frame)
    {
        // The loop runs frame + 1 times, so with 30 the volume steps 0, 1/30, and so on up to
        // exactly 1.0 over 31 frames.
        for(int i = 0; i <= frame ; i++)
        {
            audio.volume = ((float)i / (float)frame );
            yield return null;
        }
    }
    
    /// <summary>
    /// 現在再生中のBGMを停止する。
    /// </summary>
    public static void StopEX()
    {
        _instance.audio.Stop();
    }

    /// <summary>
    /// BGMの切り替え。フェード処理有り。
    /// </summary>
    private IEnumerator ChangeBgm() {

        // 再生中のを消す
        if ( audio.isPlaying ) {
            // Steps of 1/30 per frame take about 30 frames from full volume; the assignment after
            // the loop clears any float leftover below zero.
            while ( audio.volume > 0f ) {
                audio.volume -= 1f / 30f;
                yield return null;
            }
            audio.volume = 0f;
        }

        // 停止指定なのでここで終わり
        if ( CurrentPlayingName == Name.Max ) {
            audio.Stop();
            yield break;
        }

        // 変更後のBGMを開始
        audio.clip = bgm[(int)CurrentPlayingName];
        audio.Play();

        while ( audio.volume < 1f ) {
            audio.volume += 1f / 30f;
            yield return null;
        }
        audio.volume = 1f;

    }

    /// <summary>
    /// ミュート状態の切り替え。
    /// </summary>
    public static void SetMute(bool mute)
    {
        _instance.IsMute = mute;
    }

    /// <summary>
    /// ボリューム設定。
    /// </summary>
    public static void SetVolume(float volume)
    {
        // A fade running in ChangeBgm or FadeIn keeps writing the volume, so a value set here can
        // be overwritten on the next frame.
        _instance.audio.volume = volume;
    }
}
