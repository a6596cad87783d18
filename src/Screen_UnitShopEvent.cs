/*
 * Plays the reveal animation for a bought unit as up to four stage views, then shows a navigator
 * message and hands control back through the didEnd callback. One skip button drives it all:
 * StartEvent and DidTapEnd share the bStart and bSkip flags. The first tap starts the animation, a
 * tap during it skips, and a tap after the end runs didEnd and destroys this object. The unit's
 * atlas loads in the background, and the coroutine waits for it before filling each stage.
 */
using System.Collections;
using System.Collections.Generic;
using MIRORIA;

public class Screen_UnitShopEvent : MCView
{
    #region Member Variables
    public UnityEngine.GameObject View_UnitShopEvent1;
    public UnityEngine.GameObject View_UnitShopEvent2;
    public UnityEngine.GameObject View_UnitShopEvent3;
    public UnityEngine.GameObject View_UnitShopEvent4;
    public UnityEngine.GameObject NaviExp;
    public UnityEngine.Animation AnimeScreen;

    public static Screen_UnitShopEvent SharedInstance;

    private bool bStart = false;
    private bool bSkip = false;
    private UIAtlas m_atlas = null;
    private UnityEngine.GameObject m_screen = null;
    private OwnUnitData m_unit = null;
    private System.Action m_didEnd = null;
    #endregion

    #region Lifecycles
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    private void Awake()
    {
        if (SharedInstance != null) UnityEngine.GameObject.Destroy(SharedInstance);
        SharedInstance = this;
    }

    /// <summary>
    /// Stores the unit and end callback, starts the atlas load and starts the StartEvent coroutine.
    /// </summary>
    public void Init(OwnUnitData unit, System.Action didEnd)
    {
        m_unit = unit;
        m_didEnd = didEnd;

        InitInternalButton();
        this.InitInternalSysFontLabel();

        MIRORIAApp.UnitAssetManager.Load(unit.AtlasName, delegate(UnityEngine.Object bundle, bool isError)
        {
            if (isError || bundle == null) { return; }
            // Unity reports a destroyed object as equal to null, so a load that finishes after
            // this screen is gone changes nothing.
            if (this == null) { return; }
            m_atlas = (bundle as UnityEngine.GameObject).GetComponent<UIAtlas>();
        });

        Buttons["SkipButton"].target = this.gameObject;
        Buttons["SkipButton"].functionName = "DidTapEnd";

        this.StartCoroutine(this.StartEvent());
    }

    private IEnumerator StartEvent()
    {
        this.SysFontLabels["PGM_Button2"].Text = Localization.Localize("UNIT_SHOP_START_BUTTON");
        // Stage i finishes the reveal when RarityList[i] is at least the unit's rarity, and
        // payment purchases skip stage 0. For example, a ticket purchase of a rarity 4 unit plays
        // stages 0 and 1 with the clip name plus x, then stage 2 with the default clip, and stops.
        int[] RarityList = { 2, 3, 4, 5 };
        int StartStep = (Scene_UnitShop.SharedInstance.IsPayment()) ? 1 : 0;
        for (int i = StartStep; i < 4; i++)
        {
            bool bFinish = RarityList[i] >= m_unit.Rarity;

            switch (i)
            {
                case 0: this.CreateScreen(View_UnitShopEvent1); break;
                case 1: this.CreateScreen(View_UnitShopEvent2); break;
                case 2: this.CreateScreen(View_UnitShopEvent3); break;
                case 3: this.CreateScreen(View_UnitShopEvent4); break;
            }

            AnimeScreen.Stop();

            while (m_atlas == null) { yield return null; }

            if (m_screen != null)
            {
                MCSimpleView sim = m_screen.AddComponent<MCSimpleView>();
                sim.InitSprite();
                sim.Sprites["GetUnit"].atlas = m_atlas;
                // The background sprite is R plus rarity + 1 in two digits, so rarity 3 uses R04.
                sim.Sprites["GetBg"].spriteName = "R" + (m_unit.Rarity + 1).ToString("D2");
            }

            // Waits for the first tap. bStart is never reset, so later stages do not wait again.
            while (bStart == false)
            {
                yield return null;
            }

            SysFontLabels["PGM_Button2"].Text = Localization.Localize("UNIT_SHOP_SKIP_BUTTON");

            if (bFinish)
            {
                AnimeScreen.Play();
            }
            else
            {
                AnimeScreen.Play(AnimeScreen.clip.name + "x");
            }

            // Once bSkip is set it stays set, so every remaining stage ends at once after a single
            // skip tap.
            while (bSkip == false)
            {
                if (AnimeScreen.isPlaying == false) { break; }
                yield return null;
            }

            if (bFinish) { break; }
        }

        // Jumps every clip to its last frame, so a skipped animation still shows its final state.
        foreach (UnityEngine.AnimationState state in AnimeScreen)
        {
            state.time = state.length;
        }

        SysFontLabels["PGM_Button2"].Text = Localization.Localize("UNIT_SHOP_NEXT_BUTTON");

        var navi = MCUIManager.CreateChild(this.gameObject, this.NaviExp);
        var e = navi.AddComponent<NaviExp>();
        e.Init(true);
        e.PlayMessage(GetRandomMessage("GACHA_NAVI_FINISH_" + m_unit.Rarity));

        // Set so that the next tap reaches the finishing branch of DidTapEnd even when no skip
        // happened.
        bSkip = true;
    }

    /// <summary>
    /// Picks a random text among the localized keys found for key. The int overload of Random.Range
    /// excludes its upper bound, and finding no keys yields an empty string.
    /// </summary>
    private string GetRandomMessage(string key)
    {
        List<string> table = new List<string>();
        var localizeKeys = Localization.SearchKeys(key);
        foreach (string localizeKey in localizeKeys)
        {
            table.Add(Localization.Localize(localizeKey));
        }
        if (table.Count <= 0) { return string.Empty; }

        return table[UnityEngine.Random.Range(0, table.Count)];
    }

    private void DidTapStart()
    {
        Buttons["SkipButton"].target = this.gameObject;
        Buttons["SkipButton"].functionName = "DidTapEnd";
    }

    /// <summary>
    /// Each tap advances one state: start, then skip, then finish.
    /// </summary>
    private void DidTapEnd()
    {
        if (bStart == false)
        {
            bStart = true;
            return;
        }

        if (bSkip == false)
        {
            bSkip = true;
            return;
        }

        if (m_didEnd != null)
        {
            m_didEnd();
        }

        UnityEngine.GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// The new view is created before the old one is destroyed. AnimeScreen is then pointed at the
    /// new view's Animation, which StartEvent plays.
    /// </summary>
    private void CreateScreen(UnityEngine.GameObject view)
    {
        UnityEngine.GameObject obj = MCUIManager.CreateChild(this.gameObject, view);

        if (m_screen != null)
        {
            m_screen.SetActive(false);
            UnityEngine.GameObject.Destroy(m_screen);
        }
        m_screen = obj;

        AnimeScreen = obj.GetComponent<UnityEngine.Animation>();
    }
    #endregion
}
