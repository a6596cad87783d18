/*
 * Runs the player creation scene. On activation it reads the next scene name from the options,
 * creates the name entry view once and fades in before enabling input. Confirming the name
 * disables input and sends the URL-escaped name to the server. On error input is turned back on;
 * on success the name is saved locally and the scene moves on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MIRORIA;
using MIRORIA.Net;

public class Scene_PlayerCreate : IScene
{
    public GameObject playerCreatePrefab;

    private bool bError;
    private PlayerCreateViewController vc;
    private string nextScene;

    public override void OnActiveScene (System.Collections.Hashtable option, System.Action didFinished)
    {
        if (didFinished != null) { didFinished(); }

        if (option != null && option.ContainsKey(OptionKey_NextScene)) {
            nextScene = option[OptionKey_NextScene].ToString();
        }

        CreateViewIfNeed();

        AnimationFade.SharedInstance.In(() => { UICamera.allowInput = true; });
    }

    private void CreateViewIfNeed()
    {
        // The view is created only once, but Init runs on every activation, so a fresh random name
        // and callback are set each time.
        if (vc == null) {
            vc = MCUIManager.CreateChildWithComponent<PlayerCreateViewController>(
                gameObject, playerCreatePrefab);

        }

        vc.Init(() => { OnClickOk(); });
    }

    private void OnClickOk ()
    {
        UICamera.allowInput = false;
        StartCoroutine(Req());
    }

    private IEnumerator Req ()
    {
        bError = false;

        yield return StartCoroutine(NameSet());
        if (bError) {
            UICamera.allowInput = true;
            yield break;
        }

        // 次のシーンへ
        GoToScene(nextScene, null, false);
    }

    private IEnumerator NameSet ()
    {
        var req = NetCommand.REQ_API_BRIDAFEN_PLAYER_NAME_SET.ToRequest()
            as ReqApiBridafenPlayerNameSet;

        // The server receives the escaped text, while PlayerData keeps the raw text.
        req.player_name = WWW.EscapeURL(vc.labelPlayerName.Text);
        req.Connect(null);
        while (req.IsConnecting) { yield return null; }
        if (req.Response.IsError) { bError = true; yield break; }

        // 名前を保存
        PlayerData.UpdateFromName(vc.labelPlayerName.Text);
        yield break;
    }

    private IEnumerator GetGameDatas ()
    {
        // テンプレ・プレイヤー情報ロードでエラーがあるかも

        foreach (var cmd in Scene_Title.GameDataCmds) {
            var req = cmd.ToRequest();
            req.Connect(null);
            while (req.IsConnecting) { yield return null; }

            var result = req.Response;
            if (result.IsError) { bError = true; yield break; }
        }
    }
}
