/*
 * Hosts the shop in the same way as the SNS scene: SceneRequest loads the payment shop list, and
 * activation builds a Screen_Shop, keeps one screen at a time and shows the dock.
 */
using UnityEngine;
using System;
using System.Collections;
using MIRORIA;
using MIRORIA.Net;

public class Scene_Shop : IScene
{
    public GameObject Screen_Shop;
    GameObject m_screen;
    public static Scene_Shop SharedInstance;

    void Awake()
    {
        SharedInstance = this;
    }

    public static void SceneRequest( Action<bool> didEnd )
    {
        var req = NetCommand.REQ_API_PAYMENT_SHOP_GET_LIST.ToRequest() as ReqApiPaymentShopGetList;
        req.Connect((res) =>  {
            // A null didEnd is allowed; otherwise it gets true only when the request succeeded.
            if (didEnd != null) {
                didEnd(!res.IsError);
            }
        });
    }

    override public void OnActiveScene(Hashtable option, Action didFinished)
    {
        if (didFinished != null) {
            didFinished();
        }

        ScreenShop();
        UICamera.allowInput = true;
        BGMPlayer.Play(BGMPlayer.Name.Title);
        // The dock is switched on here, so its SharedInstance must already exist when the shop
        // scene activates.
        Screen_Dock.SharedInstance.gameObject.SetActive(true);
    }

    public void ScreenShop()
    {
        GameObject screen = MCUIManager.CreateChild(gameObject, Screen_Shop);
        var script = screen.GetComponent<Screen_Shop>();
        script.Init();
        UpdateScreen(screen);
    }

    public void UpdateScreen(GameObject obj)
    {
        if (m_screen != null) {
            // Destroying the previous screen first leaves at most one shop screen under the scene.
            GameObject.Destroy(m_screen);
        }
        m_screen = obj;
    }
}
