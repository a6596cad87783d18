/*
 * One banner cell in the Screen_Banner carousel. Init stores the banner info and the tap callback,
 * and builds the image URL from the CDN server, the remote img_adbanner version and the banner's
 * file name. It then asks Banner.SharedInstance to load that image, and the result arrives in
 * UpdateBannerImage. Press and drag events go to the parent screen, which reads isPress to pause
 * auto-scrolling and receives drag deltas through MovePanel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MIRORIA.Net;
using ElbeRix.Unity;

public class ListItem_Banner : MCView
{
    private readonly string NET_TAG = "ADBanner";

    // 挿入するアンカー
    public UITexture textureAnchor;
    public UISprite loadingAnchor;

    // DL したバナーデータ
    private Texture2D m_bannerData;

    private Screen_Banner m_base;

    public bool isPress { get; private set; }
    public bool isDrag { get; private set; }

    private RocAdBannerInfo m_info;
    private Action<ListItem_Banner> m_didTap;

    public RocAdBannerInfo BannerInfo
    {
        get { return m_info; }
    }

    public static void Dispose()
    {
    }

    void Awake()
    {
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

    public void Init( RocAdBannerInfo info, Action<ListItem_Banner> didTap = null )
    {
        m_info = info;
        m_didTap = didTap;

        var url =
            MIRORIAApp.VersionManager.GetCdnServer()
            + "/data/file/img_adbanner"
            + "/" + MIRORIAApp.VersionManager.GetRemoteVersion( VersionType.img_adbanner )
            + "/" + m_info.BannerUrl;

        // Found among the parents, so OnDrag needs this item to sit under a Screen_Banner.
        m_base = NGUITools.FindInParents<Screen_Banner>( this.gameObject );

        // Hidden until a texture arrives; a null result leaves the loading sprite showing.
        textureAnchor.enabled = false;

        Banner.SharedInstance.LoadBannerImage( url, UpdateBannerImage );
    }

    private IEnumerator LoadFromLocal( string filePath )
    {
        var reader = new WWW( "file://" + filePath );
        while ( !reader.isDone && reader.error == null ) {
            yield return null;
        }
        if ( reader.error != null ) {
            reader.Dispose();
            yield break;
        }

        m_bannerData = reader.texture;
        UpdateBannerImage( m_bannerData );

        reader.Dispose();
    }

    private void OnPress( bool isFlag )
    {
        isPress = isFlag;
        // A new press clears the drag flag. On release the tap callback runs only if no drag
        // happened since the press, so a swipe does not open the banner.
        if ( isFlag ) {
            isDrag = false;
            return;
        }

        if ( isDrag ) {
            return;
        }

        if ( m_didTap != null ) {
            m_didTap.Invoke( this );
        }
    }

    private void OnDrag( Vector2 delta )
    {
        isDrag = true;
        m_base.MovePanel( delta );
    }

    private void UpdateBannerImage( Texture2D data )
    {
        if ( data == null ) {
            return;
        }

        textureAnchor.mainTexture = data;
        textureAnchor.enabled = true;
        loadingAnchor.enabled = false;
    }
}
