/*
 * Shows a panel for adding and removing characters in the My Page scene's MyPageCharaManager, with
 * a label that holds the current character count. Awake looks up the manager and subscribes to
 * SceneManager's WillLoadSceneEvent. That event destroys the panel once the current scene is no
 * longer Scene_MyPage. OnDestroy calls DestroyDelegate so its owner can drop its reference.
 */
using System;
using UnityEngine;

public class DebugMypageChara : MonoBehaviour
{
    ////////////////////////////////////////////////////////////////////////////
    #region 変数
    // キャラ数表示用ラベル
    public UISysFontLabel   labelNum;

    #endregion
    // 終了通知
    public System.Action    DestroyDelegate;

    ////////////////////////////////////////////////////////////////////////////
    
    MyPageCharaManager manager;
    
    
    
    void Awake()
    {
        if( SceneManager.SharedInstance != null ){
            SceneManager.SharedInstance.WillLoadSceneEvent += this.DidLoadScene;
        }
        // The manager is looked up only once, when the panel is created. DebugMenu creates the
        // panel only after confirming that the manager exists.
        manager = SceneManager.SharedInstance.CurrentScene.gameObject.GetComponentInChildren<MyPageCharaManager>();
        
        labelNum.Text = manager.CharaCount.ToString();
    }
    
    
    
    void OnDestroy()
    {
        // 終了通知
        if( DestroyDelegate != null ) DestroyDelegate();
        if( SceneManager.SharedInstance != null ){
            SceneManager.SharedInstance.WillLoadSceneEvent -= this.DidLoadScene;
        }
    }
    
    
    
    /// <summary>
    /// Runs from WillLoadSceneEvent. The panel stays only while the current scene is still
    /// Scene_MyPage.
    /// </summary>
    void DidLoadScene()
    {
        if( SceneManager.SharedInstance.IsCurrentScene( "Scene_MyPage" ) == true ){
            return;
        }
        Destroy( this.gameObject );
    }
    
    ////////////////////////////////////////////////////////////////////////////
    
    void OnClickCursorL()
    {
        // When the count is already zero the press is ignored, so the manager is never asked to
        // remove from an empty set.
        if( manager.CharaCount <= 0 ){
            return;
        }
        manager.Debug_DestroyLast();
        labelNum.Text = manager.CharaCount.ToString();
    }
    
    ////////////////////////////////////////////////////////////////////////////
    
    void OnClickCursorR()
    {
        // Each press adds another character with these fixed values, then refreshes the count
        // label.
        int charaId = 1114112;
        MIRORIA.MyPage.CharaType  charaType = MIRORIA.MyPage.CharaType.Gab;
        int weaponId = 0;
        
        manager.MakeChara( charaId, charaType, weaponId );
        labelNum.Text = manager.CharaCount.ToString();
    }
}
