/*
 * Drives the name entry view for a new player. Init stores the finish callback, collects the
 * localization keys for last names, shows one of them at random and fills the optional title
 * labels. The random button picks another name. Submit shows an error dialog for an NG word and
 * otherwise calls the callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using MIRORIA;
using MIRORIA.Net;

public class PlayerCreateViewController : MonoBehaviour
{
    public UISysFontLabel labelPlayerName;
    public UISysFontLabel labelScreenTitle;
    public UISysFontLabel labelSerif;
    public UISysFontLabel[] labelNameInputTitles;

    private System.Action didFinishedCallback;
    private List<string> lastNames;

    public void Init (System.Action _didFinishedCallback)
    {
        didFinishedCallback = _didFinishedCallback;

        // 姓のリストを作る
        lastNames = Localization.SearchKeys(@"LASTNAME_\d+");

        // ランダム名を作る
        labelPlayerName.Text = GetRandomName();

        if (labelScreenTitle != null) {
            labelScreenTitle.Text = Localization.Localize("INPUT_NAME_000");
        }
        if (labelSerif != null) {
            labelSerif.Text = Localization.Localize("INPUT_NAME_002");
        }
        if (labelNameInputTitles != null) {
            foreach (var label in labelNameInputTitles) {
                label.Text = Localization.Localize("INPUT_NAME_001");
            }
        }
    }

    private string GetRandomName()
    {
        var builder = new StringBuilder();

        // With no LASTNAME_ keys the name stays empty; Random.Range with ints excludes the upper
        // bound, so with 5 keys the index runs from 0 to 4.
        if (lastNames.Count > 0) {
            builder.Append(Localization.Localize(
                lastNames[Random.Range(0, lastNames.Count)]));
        }

        return builder.ToString();
    }

    private void OnClickRandom()
    {
        labelPlayerName.Text = GetRandomName();
    }
    
    private void OnClickSubmit()
    {
        if (Util.IsNgWord(labelPlayerName.Text)) {
            DialogFactory.CreateOk(string.Empty, Localization.Localize("INPUT_NAME_ERROR"), Localization.Localize("DIALOG_BUTTON_002"), () => {}, true);
        } else {
            if (didFinishedCallback != null) {
                didFinishedCallback();
            }
        }
    }
}
