/*
 * Hosts the SNS screen. SceneRequest fetches the player's system info before entry, and
 * OnActiveScene or ScreenSNS builds a Screen_SNS under the scene, keeping only the newest one
 * alive.
 */
using UnityEngine;
using System;
using System.Collections;
using MIRORIA;
using MIRORIA.Net;

public class Scene_SNS : IScene
{
    public GameObject Screen_SNS;
    GameObject m_screen;
    public static Scene_SNS SharedInstance;

    void Awake()
    {
        // Set in Awake so list items can rebuild the screen through the scene without holding a
        // reference to it.
        SharedInstance = this;
    }

    public static void SceneRequest( Action<bool> didEnd )
    {
        var req = NetCommand.REQ_API_PLAYER_SYSTEM_GET_INFO.ToRequest() as ReqApiPlayerSystemGetInfo;
        // didEnd gets true only when the system info request succeeds.
        req.Connect((res) => {
            if (res.IsError) {
                didEnd(false);
            } else {
                didEnd(true);
            }
        });
    }

    override public void OnActiveScene(Hashtable option, Action didFinished)
    {
        // The caller's completion callback runs before the screen is built.
        if (didFinished != null) {
            didFinished();
        }

        ScreenSNS();
        UICamera.allowInput = true;
        BGMPlayer.Play(BGMPlayer.Name.Title);
    }

    public void ScreenSNS()
    {
        GameObject screen = MCUIManager.CreateChild(gameObject, Screen_SNS);
        var script = screen.GetComponent<Screen_SNS>();
        script.Init();
        UpdateScreen(screen);
    }

    public void UpdateScreen(GameObject obj)
    {
        // The previous screen is destroyed before the new one is recorded, so rebuilding replaces
        // screens instead of stacking them.
        if (m_screen != null) {
            GameObject.Destroy(m_screen);
        }
        m_screen = obj;
    }
}
