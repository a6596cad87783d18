/*
 * Builds the SNS screen: two localized header lines, a list holding a single ListItem_SNS row that
 * carries the social controls, and a close button back to the option scene. Scene_SNS calls Init
 * right after creating the screen, and Init ends by starting the fade-in. The class also has its
 * own posting, login and bonus lookup routines, which follow the same flow as those in
 * ListItem_SNS.
 */
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;
using ElbeRix.Unity;

public class Screen_SNS : MCView
{
    public GameObject ListItem_SNS;
    public UIList UIListRoot;
    public GameObject Dialog_SNS;

    public static Screen_SNS SharedInstance;

    SNSBase m_loginSNS;
    MIRORIATwitter m_twitter;
    MIRORIAFacebook m_facebook;

    override protected void OnDestroy()
    {
		base.OnDestroy();
    }

    void Awake()
    {
        // Calling Destroy on the older component removes only that component, and the static
        // reference then points to the newest screen.
        if (SharedInstance != null)
            Destroy(SharedInstance);
        SharedInstance = this;
    }

    public void Init()
    {
        InitInternalButton();
        InitInternalSprite();
        InitInternalSysFontLabel();

        SysFontLabels["PGM_Comment1"].Text = Localization.Localize("SNS_TITLE_MESSAGE_001");
        SysFontLabels["PGM_Comment2"].Text = Localization.Localize("SNS_TITLE_MESSAGE_002");

        // The row's own Init wires its buttons and bonuses; repositioning afterwards lays out the
        // list with that row in place.
        var item = UIListRoot.CreateItem(ListItem_SNS).GetComponent<ListItem_SNS>();
        item.Init();
        UIListRoot.Reposition(true, true);

        Buttons["CloseButton"].target = gameObject;
        Buttons["CloseButton"].functionName = "DidTapCloseButton";

        // The fade-in starts last, after all content is in place.
        AnimationFade.SharedInstance.In();
    }

    /// <summary>
    /// Returns at once for a null reward; otherwise sets the name and rarity now and the icon once
    /// its atlas loads. The icon is skipped if the load fails or the screen is gone.
    /// </summary>
    void SetupItem(ItemData data, UISysFontLabel name, UISprite icon, UISprite rarity)
    {
        if (data == null) {
            return;
        }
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
    /// Picks the last bonus row of the given type that is active at server time, treating a zero
    /// start or end date as unbounded, and returns null when no row qualifies.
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
        var req = NetCommand.REQ_API_SNS_WRITE_LINE.ToRequest() as ReqApiSnsWriteLine;
        req.Connect((res) =>
        {
            if (res.IsError)
            {
                return;
            }
            // Unlike the row's version, this sends the localized text as is, with no invite code
            // inserted.
            var message = Localization.Localize("SNS_DEFUALT_TWEET_LINE_Android");
            Line.SendText(message);
        });
    }

    void DidTap(SNSBase sns)
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }

        // When the player is not logged in, the tap only starts login; a later tap opens the post
        // dialog.
        if(!sns.IsLogin)
        {
            m_loginSNS = sns;
            m_loginSNS.Login();
        }
        else
        {
            var dialog = MCUIManager.CreateChild(gameObject, Dialog_SNS);
            var view = dialog.GetComponent<Dialog_SNS>();
            view.Init(sns, sns.DefaultTweetMessage, (msg) => {
                var req = sns.TweetRequest(msg);
                req.Connect((res) =>
                {
                    if (res.IsError)
                    {
                        return;
                    }

                    // A successful post reloads system info, then has the scene build a fresh
                    // screen that replaces this one.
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

    void DidTapCloseButton()
    {
        // Closing moves to the option scene instead of destroying the screen directly.
        SceneManager.SharedInstance.GoToScene("Scene_Option", null);
    }

    void DidLogin()
    {
        UpdateDisp();
    }

    void UpdateDisp()
    {
        // Each label shows the login text while its network is not logged in and the tweet text
        // once it is.
        if(!m_twitter.IsLogin)
        {
            SysFontLabels["PGM_LabelTwitter"].Text = Localization.Localize("SNS_BUTTON_LOGIN");
        }
        else
        {
            SysFontLabels["PGM_LabelTwitter"].Text = Localization.Localize("SNS_BUTTON_TWEET");
        }

        if(!m_facebook.IsLogin)
        {
            SysFontLabels["PGM_LabelFacebook"].Text = Localization.Localize("SNS_BUTTON_LOGIN");
        }
        else
        {
            SysFontLabels["PGM_LabelFacebook"].Text = Localization.Localize("SNS_BUTTON_TWEET");
        }
    }
}
