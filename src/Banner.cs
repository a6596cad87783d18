/*
 * Fetches banner images by URL and caches them on disk, so later requests read the local copy.
 * Under the caches directory sits a folder named by the MD5 of a fixed string, holding one file
 * per URL named by the URL's MD5. A missing file is downloaded through MCNetManager and then
 * written; an existing file is read with WWW in a coroutine. Either way didLoad receives the
 * texture, or null when the load fails.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using ElbeRix.Unity;

/// <summary>
/// 広告バナー
/// 画像のダウンロード処理等
/// </summary>
public class Banner: MonoBehaviour
{
    private readonly string NET_TAG = "ADBanner";
    // 各画面共通の静的なアクセスポイント
    public static Banner SharedInstance;

    void Awake()
    {
        if ( SharedInstance != null ) {
            Destroy( SharedInstance );
        }

        SharedInstance = this;
    }

    /// <summary>
    /// バナー画像をロードする
    /// </summary>
    /// <param name="url">URI</param>
    /// <param name="didLoad">完了したら呼ばれる</param>
    public void LoadBannerImage( string url, Action<Texture2D> didLoad )
    {
        string path = GetDataPath( url );
        if ( !Directory.Exists( GetLocalDataDirectory() ) ) {
            Directory.CreateDirectory( GetLocalDataDirectory() );
        }
        if ( !File.Exists( path ) ) {
            MCNetManager.SharedInstance.StartConnectGet( NET_TAG, DownloadDataType.Binary.GetNetPriority(), url, DownloadDataType.Binary.ToString(),
            ( con ) => {
                if ( con.IsError ) {
                    didLoad.Invoke( null );
                    return;
                }
                // The caller gets the texture before the bytes are written, and a failed write is
                // caught below without being reported to the caller.
                didLoad.Invoke( con.WWW.texture );

                try {
                    File.WriteAllBytes( path, con.WWW.bytes );
                } catch ( System.Exception e ) {
                    if ( e.GetType() == typeof( IOException ) ) {
                        // 書き込めなかった
                    } else {
                        // なにか他のエラー
                    }
                }
            } );
        } else {
            StartCoroutine( LoadFromLocal( path, didLoad ) );
        }
    }

    private IEnumerator LoadFromLocal( string file, Action<Texture2D> didLoad )
    {
        var reader = new WWW( "file://" + file );
        // Polls each frame until the read finishes or reports an error; the reader is disposed
        // only after the callback has run.
        while ( !reader.isDone && reader.error == null ) {
            yield return null;
        }
        if ( reader.error != null ) {
            didLoad.Invoke( null );
        } else {
            didLoad.Invoke( reader.texture );
        }
        reader.Dispose();
    }

    // ローカルストレージを取って来る
    private string GetLocalDataDirectory()
    {
        return ( MCSystem.CachesDirectoryPath + "/" + MD5.ComputeHash( "adbanner" ) );
    }

    // uriから格納先のパスを取得
    private string GetDataPath( string path )
    {
        return GetLocalDataDirectory() + "/" + MD5.ComputeHash( path );
    }
}
