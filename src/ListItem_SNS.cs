/*
 * Provides the row of social network controls on the SNS screen: post buttons for Twitter,
 * Facebook and LINE, remove buttons that log out of Twitter and Facebook, and the bonus item shown
 * for connecting each one. Init creates the Twitter and Facebook helpers on this GameObject,
 * disables any post button the cached system info turns off, and fills the bonus slots from the
 * bonus template table. Posting and logging in go through DidTap. After a successful post, system
 * info is reloaded and Scene_SNS rebuilds the SNS screen. The remove buttons' enabled state is
 * refreshed every frame from each helper's login state.
 */
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;
using ElbeRix.Unity;

public class ListItem_SNS : MCView
{
    public GameObject Dialog_SNS;

    /// <summary>
    /// Holds the network whose login was started most recently.
    /// </summary>
    SNSBase m_loginSNS;
    MIRORIATwitter m_twitter;
    MIRORIAFacebook m_facebook;

    override protected void OnDestroy()
    {
		base.OnDestroy();
    }

    public void Init()
    {
        InitInternalButton();
        InitInternalSprite();
        InitInternalSysFontLabel();

        // Both helpers must exist before UpdateDisp runs, since it reads their IsLogin; their
        // login success events refresh the remove buttons immediately.
        m_twitter = MIRORIATwitter.Create(gameObject);
        m_twitter.DidLoginSuccessEvent += DidLogin;

        m_facebook = MIRORIAFacebook.Create(gameObject);
        m_facebook.DidLoginSuccessEvent += DidLogin;

        // Read from the network cache, so system info must already have been fetched, for example
        // by Scene_SNS.SceneRequest.
        var systemInfo = NetCache.SharedInstance.Get(ServerClassCode.RocSystemInfo) as RocSystemInfo;
        Buttons["TwitterButton"].target = gameObject;
        Buttons["TwitterButton"].functionName = "DidTapTW";
        // A disabled button keeps its target and method name but is made inactive and redrawn in
        // its disabled color.
        if (!systemInfo.IsPostMessageTwitter()) {
            Buttons["TwitterButton"].GetComponent<UIButton>().isEnabled = false;
            Buttons["TwitterButton"].GetComponent<UIButton>().UpdateColor(false);
        }
        Buttons["FacebookButton"].target = gameObject;
        Buttons["FacebookButton"].functionName = "DidTapFB";
        if (!systemInfo.IsPostMessageFacebook()) {
            Buttons["FacebookButton"].GetComponent<UIButton>().isEnabled = false;
            Buttons["FacebookButton"].GetComponent<UIButton>().UpdateColor(false);
        }
        Buttons["LineButton"].target = gameObject;
        Buttons["LineButton"].functionName = "DidTapLine";
        if (!systemInfo.IsPostMessageLine()) {
            Buttons["LineButton"].GetComponent<UIButton>().isEnabled = false;
            Buttons["LineButton"].GetComponent<UIButton>().UpdateColor(false);
        }
        Buttons["TwitterRemoveButton"].target = gameObject;
        Buttons["TwitterRemoveButton"].functionName = "DidTapTWRemove";
        Buttons["FacebookRemoveButton"].target = gameObject;
        Buttons["FacebookRemoveButton"].functionName = "DidTapFBRemove";

        // When no bonus row is active for a network, SetupItem returns early and that slot keeps
        // whatever its prefab shows.
        SetupItem(GetBonus((int)BonusType.GainConnectTwitter), SysFontLabels["PGM_ItemNameTwitter"], Sprites["ItemIconTwitter"], Sprites["RarityIconTwitter"]);
        SetupItem(GetBonus((int)BonusType.GainConnectFacebook), SysFontLabels["PGM_ItemNameFacebook"], Sprites["ItemIconFacebook"], Sprites["RarityIconFacebook"]);
        SetupItem(GetBonus((int)BonusType.GainConnectLine), SysFontLabels["PGM_ItemNameLine"], Sprites["ItemIconLine"], Sprites["RarityIconLine"]);

        UpdateDisp();
    }

    void SetupItem(ItemData data, UISysFontLabel name, UISprite icon, UISprite rarity)
    {
        if (data == null) {
            return;
        }
        // The name and rarity are set at once; the icon waits for its atlas and is skipped if
        // loading fails or the row is gone.
        name.Text = data.NameWithCount;
        MIRORIAApp.IconAssetManager.Load(data.AtlasName, (bundle, isError) => {
            if (  isError
               || bundle == null ) {
                return;
            }
            if (this == null) {
                return;
            }
            UIAtlas atlas = (bundle as GameObject).GetComponent<UIAtlas>();
            icon.atlas = atlas;
            icon.spriteName = data.SpriteName;
        });
        rarity.spriteName = data.RaritySpriteName;
    }

    /// <summary>
    /// Returns the reward of the last row in the bonus table that has the given type and is active
    /// at the current server time, or null if there is none. A start_date or end_date of 0 means no
    /// bound on that side. With server time 1000, a row with start 500 and end 0 qualifies, while a
    /// row with start 2000 or end 900 is skipped.
    /// </summary>
    ItemData GetBonus(int type)
    {
        ItemData data = null;
        foreach(var list in MIRORIAApp.ItemTemplateManager.Get<Tm_other_bonus_list>().items)
        {
            if(list.type != type)
            {
                continue;
            }
            if(list.start_date == 0)
            {
            }
            else if(MCSystem.GetUnixServerTime() < list.start_date)
            {
                continue;
            }
            if(list.end_date == 0)
            {
            }
            else if(MCSystem.GetUnixServerTime() > list.end_date)
            {
                continue;
            }

            data = new ItemData(list.gain_item_template_id, list.gain_item_count);
        }

        return data;
    }

    void DidTapTW()
    {
        DidTap(m_twitter);
    }

    void DidTapFB()
    {
        DidTap(m_facebook);
    }

    void DidTapLine()
    {
        // The server request comes first; the LINE text is sent only when that request succeeds.
        var req = NetCommand.REQ_API_SNS_WRITE_LINE.ToRequest() as ReqApiSnsWriteLine;
        req.Connect((res) =>
        {
            if (res.IsError)
            {
                return;
            }
            // The player's invite code fills the first placeholder of the localized template.
            var message = string.Format(Localization.Localize("SNS_DEFUALT_TWEET_LINE_Android"), MIRORIA.PlayerData.InviteCode);
            Line.SendText(message);

            // System info is fetched again before a new SNS screen is built;
            // Scene_SNS.UpdateScreen then destroys the previous screen.
            Scene_SNS.SceneRequest((bSuccess) => {
                if (!bSuccess) {
                    return;
                }
                Scene_SNS.SharedInstance.ScreenSNS();
            });
        });
    }

    void DidTap(SNSBase sns)
    {
        // Without network access the tap is ignored silently.
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }

        // A first tap only starts login; the post dialog opens on a later tap, once IsLogin is
        // true.
        if(!sns.IsLogin)
        {
            m_loginSNS = sns;
            m_loginSNS.Login();
        }
        else
        {
            var dialog = MCUIManager.CreateChild(gameObject, Dialog_SNS);
            var view = dialog.GetComponent<Dialog_SNS>();
            // The dialog starts with the network's default message, and its callback posts
            // whatever text the player confirmed.
            view.Init(sns, sns.DefaultTweetMessage, (msg) => {
                var req = sns.TweetRequest(msg);
                req.Connect((res) =>
                {
                    if (res.IsError)
                    {
                        return;
                    }

                    Scene_SNS.SceneRequest((bSuccess) => {
                        if (!bSuccess) {
                            return;
                        }
                        Scene_SNS.SharedInstance.ScreenSNS();
                    });
                });
            });
        }
    }

    void DidTapTWRemove()
    {
        DidTapRemove(m_twitter);
    }

    void DidTapFBRemove()
    {
        DidTapRemove(m_facebook);
    }

    void DidTapRemove(SNSBase sns)
    {
        var title = Localization.Localize("SNS_DIALOG_REMOVE_TITLE");
        var body = Localization.Localize("SNS_DIALOG_REMOVE_BODY");
        var bt1 = Localization.Localize("DIALOG_BUTTON_000");
        var bt2 = Localization.Localize("DIALOG_BUTTON_001");
        var cancel = true;
        // The first button logs out and refreshes the display at once; the second does nothing and
        // only closes the dialog.
        DialogFactory.Create2Button(title, body, bt1, () => {
            sns.Logout();
            UpdateDisp();
        }, bt2, () => {
        }, cancel);
    }

    /// <summary>
    /// Polling every frame keeps the remove buttons in step with the login state, even when it
    /// changes outside these handlers.
    /// </summary>
    void Update()
    {
        UpdateDisp();
    }

    void UpdateDisp()
    {
        if(m_twitter.IsLogin)
        {
            Buttons["TwitterRemoveButton"].GetComponent<UIButton>().isEnabled = true;
        }
        else
        {
            Buttons["TwitterRemoveButton"].GetComponent<UIButton>().isEnabled = false;
        }
        // UpdateColor receives the enabled flag that was just set, so the button's look matches
        // it.
        Buttons["TwitterRemoveButton"].GetComponent<UIButton>().UpdateColor(Buttons["TwitterRemoveButton"].GetComponent<UIButton>().isEnabled, true);

        if(m_facebook.IsLogin)
        {
            Buttons["FacebookRemoveButton"].GetComponent<UIButton>().isEnabled = true;
        }
        else
        {
            Buttons["FacebookRemoveButton"].GetComponent<UIButton>().isEnabled = false;
        }
        Buttons["FacebookRemoveButton"].GetComponent<UIButton>().UpdateColor(Buttons["FacebookRemoveButton"].GetComponent<UIButton>().isEnabled, true);
    }

    void DidLogin()
    {
        UpdateDisp();
    }

    void DidLogout()
    {
        UpdateDisp();
    }
}
