/*
 * Plays a scripted story scene from a newline-separated text of commands, driving background
 * layers, team and extra units, monsters, loose objects, dialogue log entries and map-quest server
 * steps. Init allocates the unit and monster slot arrays and starts the StoryPlay coroutine, which
 * parses each line and dispatches to a Cmd handler. StoryPlay waits on some handlers and lets
 * others run alongside later lines. Handlers share the slot arrays, the object dictionary, the tap
 * flag set by DidTap, the log counters and the shake state that Update reads every frame. When the
 * script ends or a quest step fails, the end callback receives the error flag and the screen's
 * GameObject is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MIRORIA.Net;

/// <summary>
/// ストーリー実行
/// </summary>
public class Screen_Story : MCView
{

    /// <summary>
    /// Size of m_units and m_unitsRoot, so every unit index in a script must be 0 to 15 or the
    /// array access throws.
    /// </summary>
    private const int UnitMAX = 16;
    /// <summary>
    /// Size of m_monster, so monster indices in scripts must likewise be 0 to 15.
    /// </summary>
    private const int MonsterMAX = 16;

    [SerializeField]
    public UIGrid UIGridRoot;
    [SerializeField]
    public UIList UIListRoot;
    [SerializeField]
    public GameObject 		ScreenRoot;
    [SerializeField]
    public GameObject 		SystemRoot;
    [SerializeField]
    public GameObject		Bandage;
    [SerializeField]
    public GameObject StoryUnit;
    [SerializeField]
    public GameObject[] StoryLogList;
    [SerializeField]
    public GameObject[] StorySystemLogList;
    [SerializeField]
    public StoryEffect[] StoryEffectList;
    [SerializeField]
    public UIDraggablePanel draggablePanel;
    [SerializeField]
    public GameObject QuestOpenEffect;
    [SerializeField]
    public GameObject QuestClearEffect;
    [SerializeField]
    public GameObject ListItem_QuestData;
    [SerializeField]
    public GameObject Dialog_QuestCrear;
    [SerializeField]
    public GameObject slateViewControllerPrefab;
    //背景全体移動
    [SerializeField]
    public Vector3 		BGPosition = new Vector3( 0, 0, 0 );
    [SerializeField]
    public GameObject 		BGRoot;
    [SerializeField]
    public GameObject 		BG0Root;
    [SerializeField]
    public GameObject 		BG1Root;
    [SerializeField]
    public GameObject 		BG2Root;
    [SerializeField]
    public GameObject 		BG3Root;
    [SerializeField]
    public GameObject 		BG4Root;

    /// <summary>
    /// Latest instance; Awake replaces it whenever a new screen wakes.
    /// </summary>
    public static Screen_Story SharedInstance = null;

    /// <summary>
    /// Set only by CmdMapQuestClear from the quest's last flag. When it is true at the end of
    /// StoryPlay, a system dialog is shown and must be closed before the end callback runs.
    /// </summary>
    private bool bStoryFinished;
    /// <summary>
    /// Team number passed from Init into every quest step request.
    /// </summary>
    private int teamNo;
    /// <summary>
    /// Multiplier for the vertical position of character log entries. Starting at 1 puts the first
    /// entry at y = 128, the next at 256, and so on.
    /// </summary>
    private int addCount = 1;
    /// <summary>
    /// Counts down as log entries are added and is formatted with D8, so entry names have eight
    /// digits and later entries get smaller names, e.g. 99999999 then 99999998. The fixed width
    /// keeps string order the same as numeric order.
    /// </summary>
    private int m_logCount = 99999999;
    /// <summary>
    /// True while a PanelScroll coroutine owns the panel; other scroll requests wait until it
    /// clears.
    /// </summary>
    private bool bPanelScroll;

    /// <summary>
    /// Objects created by key through CmdObjectCreate; move and delete look them up by the same
    /// key.
    /// </summary>
    private Dictionary<string, GameObject> m_objects;

	new void Start() 
    {
	}

    protected override void OnDestroy()
    {
        // Only the key references are dropped here; the objects themselves are not destroyed by
        // this call.
        if (null != m_objects)
            m_objects.Clear();

        base.OnDestroy();
    }

    private void WillLoadScene()
    {
        //他のビューが始まったら終了させる
        Destroy(this.gameObject);
    }

	private void Awake()
	{
        // Destroying the previous SharedInstance removes that component, and then this one becomes
        // the shared instance.
        if (SharedInstance != null)
            Destroy(SharedInstance);
        SharedInstance = this;

        m_objects = new Dictionary<string, GameObject>();

        // Update reads m_shake every frame, so it must exist before the first Update; creating it
        // in Awake covers that.
        m_shake = new ScreenShake();
        // Bandage is shown from the start and hidden only by CmdFadeIn.
        Bandage.SetActive(true);
        // PanelScroll turns input off while scrolling; the screen starts with input on.
        UICamera.allowInput = true;
	}

    /// <summary>
    /// Set by DidTap and cleared by each tap wait before it loops, so a tap made before the wait
    /// began does not count.
    /// </summary>
    bool bTap;
    /// <summary>
    /// Replay flag from Init. When it is set, quest accept and clear commands return success at
    /// once with no server request.
    /// </summary>
    bool bReplay;
    /// <summary>
    /// End callback from Init, called once with the error flag when StoryPlay finishes.
    /// </summary>
    Action<bool> m_didEnd;

    /// <summary>
    /// Unit sprites by script index; each one sits under the matching m_unitsRoot entry.
    /// </summary>
    GameObject[] m_units;
    /// <summary>
    /// Parent objects created for each unit. CmdUnitJump moves a unit's parent, so the jump offset
    /// stays separate from tweens on the unit itself.
    /// </summary>
    GameObject[] m_unitsRoot;
    /// <summary>
    /// Monster instances by script index, filled only after a successful asset load.
    /// </summary>
    GameObject[] m_monster;

    /// <summary>
    /// Holds the current shake amplitude and end time; Update applies it to BGRoot.
    /// </summary>
    private class ScreenShake
    {
        public float x;
        public float y;
        /// <summary>
        /// Absolute end time in Time.time seconds, not a duration.
        /// </summary>
        public float time;

        public ScreenShake() { }

        public bool IsShaking { get { return time > Time.time; } }
        /// <summary>
        /// Example: Shake(5, 3, 0.5) at Time.time 10 stores end time 10.5, so Update jitters BGRoot
        /// by up to ±5 in x and ±3 in y until 10.5.
        /// </summary>
        public void Shake( float _x, float _y, float _time )
        {
            time = _time + Time.time;
            x = _x;
            y = _y;
        }
    }
    ScreenShake m_shake;

    void Update()
    {
        if (m_shake.IsShaking)
        {
            // A fresh random offset each frame within ±x and ±y gives the shake; z stays 0.
            BGRoot.transform.localPosition = new Vector3( UnityEngine.Random.Range( -m_shake.x, m_shake.x ), UnityEngine.Random.Range( -m_shake.y, m_shake.y ), 0 );
        }
        else
        {
            // While not shaking, BGRoot is forced back to the origin every frame, so any other
            // change to its local position is overwritten.
            BGRoot.transform.localPosition = Vector3.zero;
        }

        // BG0Root's position, set by CmdBGPosition, drives the parallax of the other layers;
        // casting to int truncates it.
        int x = (int)BG0Root.transform.localPosition.x;
        int y = (int)BG0Root.transform.localPosition.y;
        // Deeper layers move by integer fractions of BG0Root's x, wrapped with the C# remainder,
        // which keeps the sign. Example: x = -1500 gives -220, -110, -500 and -375 for BG1 to BG4,
        // and y is copied unchanged.
        BG1Root.transform.localPosition = new Vector3( x / 1 % 640, y, 0 );
        BG2Root.transform.localPosition = new Vector3( x / 2 % 640, y, 0 );
        BG3Root.transform.localPosition = new Vector3( x / 3 % 640, y, 0 );
        BG4Root.transform.localPosition = new Vector3( x / 4 % 640, y, 0 );
    }

    /// <summary>
    /// 実行
    /// </summary>
    public void Init(string story,Action<bool> didEnd, bool replay, int team_no)
    {
        // Init must run before any command, because the slot arrays it allocates here are used by
        // the unit and monster handlers.
        m_didEnd = didEnd;
        bReplay = replay;
        teamNo = team_no;

        m_units = new GameObject[UnitMAX];
        m_unitsRoot = new GameObject[UnitMAX];
        m_monster = new GameObject[MonsterMAX];

        // The story runs as a coroutine on this component, so it stops if the component's
        // GameObject is destroyed.
        StartCoroutine( StoryPlay( story ) );
    }

    IEnumerator StoryPlay( string text )
    {
        // Each line is one command; blank lines give no tokens and are skipped.
        string[] commandList = text.Split( '\n' );
        bool isError = false;
		bStoryFinished = false;

		foreach (string commandLine in commandList)
        {
            // Tokens are split on spaces, commas, tabs and line breaks, so a dialogue text
            // argument can't contain any of these. Only its first token becomes the text and the
            // rest is dropped.
            char[] delim = new[] { ' ', ',', '\t', '\n', '\r' };
            string[] command = commandLine.Split( delim, StringSplitOptions.RemoveEmptyEntries );
            if (command.Length == 0)
            {
                continue;
            }
            // Handlers reached through yield return StartCoroutine finish before the next line
            // runs. Those started with plain StartCoroutine (unit move, relative move, jump) run
            // alongside the following lines, and command names not listed fall through and are
            // ignored.
            if (command[0] == "秒数待ち")
            {
                // Pauses for the number of seconds given in the second token.
                yield return new WaitForSeconds( float.Parse(command[1]));
            }
            else if (command[0] == "タップ待ち")
            {
                yield return StartCoroutine( CmdWaitTap() );
            }
            else if (command[0] == "フェードイン")
            {
                yield return StartCoroutine( CmdFadeIn(command) );
            }
            else if (command[0] == "フェードアウト")
            {
                yield return StartCoroutine( CmdFadeOut(command) );
            }
            else if (command[0] == "背景変更")
            {
                yield return StartCoroutine( CmdBG( command ) );
            }
            else if (command[0] == "チーム生成")
            {
                yield return StartCoroutine( CmdTeamCreate( command ) );
            }
            else if (command[0] == "背景移動")
            {
                CmdBGPosition( command );
            }
            else if (command[0] == "画面揺れ")
            {
                // Amplitudes in x and y and a duration in seconds; Update applies the shake from
                // the next frame on.
                float x = float.Parse( command[1] );
                float y = float.Parse( command[2] );
                float time = float.Parse( command[3] );
                m_shake.Shake( x, y, time );

            }
            else if (command[0] == "画面拡縮")
            {
                CmdScreenScale( command );
            }
            else if (command[0] == "オブジェクト生成")
            {
                yield return StartCoroutine( CmdObjectCreate( command ) );
            }
            else if (command[0] == "オブジェクト削除")
            {
                yield return StartCoroutine( CmdObjectDelete( command ) );
            }
            else if (command[0] == "オブジェクト移動")
            {
                CmdObjectPosition( command );
            }
            else if (command[0] == "ユニット生成")
            {
                yield return StartCoroutine( CmdUnitCreate( command ) );
            }
            else if (command[0] == "ユニット配置")
            {
                CmdUnitSetPosition( command );
            }
            else if (command[0] == "ユニット移動")
            {
                // Not awaited, so the script continues while the unit walks. A following tap wait
                // or seconds wait is how a script holds until the move ends.
                StartCoroutine( CmdUnitPosition( command ) );
            }
            else if (command[0] == "ユニット相対移動")
            {
                StartCoroutine( CmdUnitTranslate(command) );
            }
            else if (command[0] == "ユニット相対移動シンプル")
            {
                CmdUnitTranslateSimple( command );
            }
            else if (command[0] == "ユニット回転")
            {
                CmdUnitRotation( command );
            }
            else if (command[0] == "ユニット拡縮")
            {
                CmdUnitScale( command );
            }
            else if (command[0] == "ユニットアニメ")
            {
                CmdUnitAnimation( command );
            }
            else if (command[0] == "ユニットセリフ")
            {
                yield return StartCoroutine( CmdLog( command ) );
            }
            else if (command[0] == "ユニットセリフシンプル")
            {
                yield return StartCoroutine( CmdLogSimple( command ) );
            }
            else if (command[0] == "ユニットエフェクト再生")
            {
                CmdUnitEffectPlay( command );
            }
            else if (command[0] == "ユニットエフェクト停止")
            {
                CmdUnitEffectStop (command );
            }
            else if (command[0] == "ユニットリンク")
            {
                CmdUnitLink( command );
            }
            else if (command[0] == "ユニットジャンプ")
            {
                // Also not awaited; the jump arc plays while later lines run.
                StartCoroutine( CmdUnitJump( command ) );
            }
            else if (command[0] == "ユニット表示順")
            {
            }
            else if (command[0] == "モンスター生成")
            {
                yield return StartCoroutine( CmdMonsterCreate( command ) );
            }
            else if (command[0] == "モンスター相対移動")
            {
                CmdMonsterTranslate( command );
            }
            else if (command[0] == "モンスター回転")
            {
                CmdMonsterRotation( command );
            }
            else if (command[0] == "モンスターセリフ")
            {
                yield return StartCoroutine( CmdMonsterLog( command ) );
            }
            else if (command[0] == "モンスターアニメ")
            {
                CmdMonstorAnimation( command );
            }
            else if (command[0] == "モンスター表示")
            {
                CmdMonstorDisp( command );
            }
            else if (command[0] == "システムメッセージ")
            {
                yield return StartCoroutine( CmdSystemLog( command ) );
            }
			else if (command[ 0 ] == "試練挑戦")
			{
			}
			else if (command[ 0 ] == "試練達成")
			{
			}
            else if (command[0] == "石板挑戦")
            {
                // The enumerator is kept so its Current can be read after the coroutine ends. At
                // that point it holds the last value yielded, which is a bool on every path of
                // both quest handlers.
                IEnumerator co = CmdMapQuestAccept( command );
                yield return StartCoroutine( co );
                if ((bool)co.Current == false)
                {
                    // A failed server step stops the script at once. The remaining lines are
                    // skipped, the end callback gets true and the screen is destroyed.
                    isError = true;
                    break;
                }
            }
            else if (command[0] == "石板達成")
            {
                IEnumerator co = CmdMapQuestClear( command );
                yield return StartCoroutine( co );
                if ((bool)co.Current == false)
                {
                    isError = true;
                    break;
                }
            }
		}
		//一番ラストの時だけ通信エラーアラートを表示します
		if (bStoryFinished)
		{
			// Polled by the loop below and set by the dialog's button callback, so the story waits
			// here until the dialog is closed.
			bool bFinished = false;
			MIRORIA.DialogFactory.CreateSystemError(string.Empty, Localization.Localize("PIONEER_044"), Localization.Localize("DIALOG_BUTTON_002"), () =>
			{
				bFinished = true;
			}, true);
			while (!bFinished)
			{
				yield return null;
			}
		}

        if (m_didEnd != null)
        {
            // Called with false after a normal run and with true after a quest step fails.
            m_didEnd(isError);
        }
        // Destroying the GameObject ends the screen after the callback has run.
        Destroy(this.gameObject);
    }

    IEnumerator CmdWaitTap()
    {
        // Clearing the flag before waiting discards any tap made earlier.
        bTap = false;
        while (!bTap)
        {
            yield return null;
        }
    }

    IEnumerator CmdBG( string[] cmd )
    {
        // The background id is decimal, and int.Parse throws on anything else.
        int ID = int.Parse( cmd[1] );
        bool bWaiting = true;
        // Loads an atlas asset by the path "bg/" plus the id. The callback clears bWaiting first,
        // so the wait loop ends even on error.
        MIRORIAApp.PioneerLogAssetManager.Load( "bg/" + ID.ToString(), (bundle, isError) =>
        {
            bWaiting = false;
            if (isError || bundle == null) return;
            // Unity's overloaded null check is true once this screen has been destroyed, so a late
            // callback touches nothing.
            if (this == null) return;

            var atlas = (bundle as GameObject).GetComponent<UIAtlas>();

            // Every Transform under ScreenRoot, inactive ones included, whose name contains BG and
            // that has a UISprite gets the new atlas; other sprites keep theirs.
            foreach(var t in ScreenRoot.GetComponentsInChildren<Transform>( true ))
            {
                if (t.name.IndexOf( "BG" ) >= 0)
                {
                    var sprite = t.gameObject.GetComponent<UISprite>();
                    if (sprite == null)
                        continue;

                    sprite.atlas = atlas;
                }
            }
        } );
        while (bWaiting)
        {
            yield return null;
        }
    }

    void CmdBGPosition( string[] cmd )
    {
        float x = float.Parse( cmd[1] );
        float y = float.Parse( cmd[2] );
        float time = float.Parse( cmd[3] );

        var obj = BG0Root;
        if (obj == null)
        {
            return;
        }
        if (time <= 0) //0はTween時に動かないので即時移動
        {
            // x is negated, so a script value of 300 puts BG0Root at -300, and Update then places
            // the other layers from this position.
            obj.transform.localPosition = new Vector3( -x, y, 0.0f );
            return;
        }
        TweenPosition.Begin( obj, time, new Vector3( -x, y, 0.0f ) );
    }

    IEnumerator CmdFadeIn( string[] cmd )
    {
        // Bandage is hidden before the fade starts, so the fade reveals the scene without it.
        Bandage.SetActive( false );
        bool bWaiting = true;
        // The fade's completion callback clears bWaiting, and the loop polls it once per frame.
        AnimationFade.SharedInstance.In( () =>
        {
            bWaiting = false;
        } );
        while (bWaiting)
        {
            yield return null;
        }
    }

    IEnumerator CmdFadeOut( string[] cmd )
    {
        bool bWaiting = true;
        // Same wait pattern as the fade in, but Bandage is left as it is.
        AnimationFade.SharedInstance.Out( () =>
        {
            bWaiting = false;
        } );
        while (bWaiting)
        {
            yield return null;
        }
    }

    void CmdScreenScale( string[] cmd )
    {
        float x = float.Parse( cmd[1] );
        float y = float.Parse( cmd[2] );
        float time = float.Parse( cmd[3] );

        // Tweens ScreenRoot's scale to (x, y, 0) over the given time, whatever that time is.
        TweenScale.Begin( ScreenRoot, time, new Vector3( x, y, 0f ) );
    }

    IEnumerator CmdTeamCreate( string[] cmd )
    {
        // Builds unit slots from the team list in order, with slot i for list entry i; the
        // command's own arguments are not read.
        var list = MIRORIA.UnitList.GetTeamUnitList( 0 );
        for (int i = 0; i < list.Length; ++i)
        {
            // Each unit gets its own new parent under BG0Root, so it moves with the background and
            // can jump through its parent.
            GameObject root = new GameObject();
            MCUIManager.AddChild( BG0Root, root );
            var obj = MCUIManager.CreateChild( root, StoryUnit );
            m_units[i] = obj;
            m_unitsRoot[i] = root;
            if (list[i] == null)
            {
                // An empty team position keeps a hidden placeholder named NoUnit, and AddLog sends
                // lines spoken from such a slot to slot 0 instead.
                obj.name = "NoUnit";
                obj.SetActive( false );
            }
            else
            {
                obj.name = list[i].AtlasName;
                bool bWaiting = true;
                // Units load one at a time: the loop waits for each atlas before it creates the
                // next slot.
                MIRORIAApp.UnitAssetManager.Load( list[i].AtlasName, (bundle, isError) =>
                {
                    bWaiting = false;
                    if (isError || bundle == null) return;
                    if (this == null) return;

                    var atlas = (bundle as GameObject).GetComponent<UIAtlas>();

                    // All UISprites under the unit, inactive ones too, share the loaded atlas.
                    foreach (var sprite in obj.GetComponentsInChildren<UISprite>( true ))
                    {
                        sprite.atlas = atlas;
                    }
                } );
                while (bWaiting)
                {
                    yield return null;
                }
            }
        }

        // Slot 0 must stay usable, because AddLog redirects NoUnit speakers to it and parses its
        // name as hex. When slot 0 is empty, it is renamed to a fixed hex id and shown.
        if (m_units[0].name == "NoUnit")
        {
            m_units[0].name = "00110000";
            m_units[0].SetActive( true );
        }

    }

    IEnumerator CmdUnitCreate( string[] cmd )
    {
        // The index chooses the slot. An existing unit in that slot is replaced in the arrays, but
        // its objects stay in the scene.
        int index = int.Parse( cmd[1] );
        string key = cmd[2];

        GameObject root = new GameObject();
        MCUIManager.AddChild( BG0Root, root );
        var obj = MCUIManager.CreateChild( root, StoryUnit );
        m_units[index] = obj;
        m_unitsRoot[index] = root;

        string looksID = string.Empty;
        // A named define maps the key to an id. Otherwise the raw key is used with any 0x removed,
        // e.g. 0x1234AB becomes 1234AB, which AddLog can later parse as hex.
        StoryIDDefine item = StoryAssets.GetIDDefine( key );
        if (item == null)
        {
            looksID = (cmd[2].Replace( "0x", string.Empty ));
        }
        else
        {
            looksID = item.id;
        }
        // The name serves both as the asset key and as the id that AddLog reads.
        obj.name = looksID;
        bool bWaiting = true;
        MIRORIAApp.UnitAssetManager.Load(looksID, (bundle, isError) =>
        {
            bWaiting = false;
            if (isError || bundle == null) return;
            if (this == null) return;

            var atlas = (bundle as GameObject).GetComponent<UIAtlas>();

            foreach (var sprite in obj.GetComponentsInChildren<UISprite>( true ))
            {
                sprite.atlas = atlas;
            }
        });
        while (bWaiting)
        {
            yield return null;
        }
    }

    void CmdUnitEffectPlay( string[] cmd )
    {
        int index = int.Parse( cmd[1] );
        string key = cmd[2];
        var obj = m_units[index];
        if (obj == null)
        {
            return;
        }
        // Finds the first entry in StoryEffectList with a matching key; an unknown key does
        // nothing.
        StoryEffect info = Array.Find<StoryEffect>( StoryEffectList, (i) =>
        {
            return i.key == key;
        } );
        if (info == null)
        {
            return;
        }
        // The effect is named so that CmdUnitEffectStop can find it.
        var eve = MCUIManager.CreateChild( obj, info.obj );
        eve.name = "effect";
    }

    void CmdUnitEffectStop( string[] cmd )
    {
        int index = int.Parse( cmd[1] );
        var unit = m_units[index];
        if (unit == null)
        {
            return;
        }
        // Transform.Find checks direct children only and returns the first match, so each stop
        // call removes one effect even if several were started.
        Transform ret = unit.transform.Find("effect");
        if (ret == null)
        {
            return;
        }
        Destroy( ret.gameObject );
    }

    void CmdUnitLink( string[] cmd ) 
    {
        int index = int.Parse( cmd[1] );
        string name = cmd[2];

        var unit = m_units[index];
        if (unit == null)
        {
            return;
        }

        //背景に付けます
        foreach (var t in ScreenRoot.GetComponentsInChildren<Transform>( true ))
        {
            // Every transform under ScreenRoot with exactly this name is tried, so with several
            // matches the unit ends up under the last one; with none, nothing changes.
            if (name != t.gameObject.name)
            {
                continue;
            }
            // Reparenting moves the unit off its own root, so a later CmdUnitJump moves this new
            // parent instead. The position is reset to the new parent's origin.
            unit.transform.parent = t.gameObject.transform;
            unit.transform.localPosition = Vector3.zero;
        }
    }

    void CmdUnitSetPosition( string[] cmd )
    {
        int index = int.Parse( cmd[1] );
        string key = cmd[2];

        var unit = m_units[index];
        if (unit == null)
        {
            return;
        }
        // Positions are named presets from StoryAssets; an unknown key leaves the unit where it
        // is.
        StoryPosition info = StoryAssets.GetPosition( key );
        if (info == null)
        {
            return;
        }
        unit.transform.localPosition = info.pos;
        // TURN_LEFT keeps the sprite unrotated. Any other direction flips it 180° around Y.
        if (info.turn == StoryPosition.TURN.TURN_LEFT)
        {
            unit.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        }
        else
        {
            unit.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        }
    }


    void CmdUnitAnimation( string[] cmd )
    {
        int index = int.Parse( cmd[1] );
        string key = cmd[2];
        int fps = int.Parse( cmd[3] );

        var unit = m_units[index];
        if (unit == null)
        {
            return;
        }
        var anim = unit.GetComponent<UISpriteAnimation>();
        if (anim == null)
        {
            return;
        }
        // The sprite animation plays the frames whose names start with this prefix, at the given
        // rate.
        anim.namePrefix = key;
        anim.framesPerSecond = fps;
    }

    IEnumerator CmdUnitPosition( string[] cmd )
    {
        int index = int.Parse( cmd[1] );

        var unit = m_units[index];
        if (unit == null)
        {
            yield break;
        }
        // The target is absolute, so it is turned into a delta from the current position; both the
        // tween below and the instant branch add that delta back.
        var x = float.Parse( cmd[2] ) - unit.transform.localPosition.x;
        var y = float.Parse( cmd[3] ) - unit.transform.localPosition.y;
        var time = float.Parse( cmd[4] );

        if (time <= 0)  //x / time = get_InfinityでUnity落ちる
        {
            unit.transform.localPosition += new Vector3( x, y, 0.0f );
            yield break;
        }

        var anim = unit.GetComponent<UISpriteAnimation>();
        if (anim != null)
        {
            anim.namePrefix = "walk";
            // Walk speed picks the frame rate. For example, x = 300 over time 2 gives 150, which
            // is above 100, so 60 fps; a move of 100 over 2 gives 50, so 20 fps. Leftward moves
            // have negative x and always get 20.
            anim.framesPerSecond = ((x / time) > 100) ? 60 : 20;
        }

        var tpos = TweenPosition.Begin( unit, time, unit.transform.localPosition + new Vector3( x, y, 0.0f ) );
        // Facing follows the sign of x: a positive x turns the unit to 0 degrees, and zero or a
        // negative x turns it to 180, each over 0.1 seconds.
        if (x > 0)
        {
            TweenRotation.Begin( unit, 0.1f, Quaternion.Euler( 0, 0, 0f ) );
        }
        else
        {
            TweenRotation.Begin( unit, 0.1f, Quaternion.Euler( 0, 180f, 0f ) );
        }

        // The loop ends once the position tween component is disabled, and the unit then returns
        // to the wait animation at 10 fps.
        while (tpos.enabled)
        {
            yield return null;
        }

        if (anim != null)
        {
            anim.namePrefix = "wait";
            anim.framesPerSecond = 10;
        }
    }

    IEnumerator CmdUnitTranslate( string[] cmd )
    {
        int index = int.Parse( cmd[1] );

        GameObject unit = m_units[index];
        if (unit == null)
        {
            yield break;
        }
        // Works the same as CmdUnitPosition, except that x and y are already offsets from the
        // current position.
        float x = float.Parse( cmd[2] );
        float y = float.Parse( cmd[3] );
        float time = float.Parse( cmd[4] );

        if (time <= 0)  //x / time = get_InfinityでUnity落ちる
        {
            unit.transform.localPosition += new Vector3( x, y, 0.0f );
            yield break;
        }

        var anim = unit.GetComponent<UISpriteAnimation>();
        if (anim != null)
        {
            anim.namePrefix = "walk";
            anim.framesPerSecond = ((x / time) > 100) ? 60 : 20;
        }

        var tpos = TweenPosition.Begin( unit, time, unit.transform.localPosition + new Vector3( x, y, 0.0f ) );
        if (x > 0)
        {
            TweenRotation.Begin( unit, 0.1f, Quaternion.Euler( 0, 0, 0f ) );
        }
        else
        {
            TweenRotation.Begin( unit, 0.1f, Quaternion.Euler( 0, 180f, 0f ) );
        }

        while (tpos.enabled)
        {
            yield return null;
        }

        if (anim != null)
        {
            anim.namePrefix = "wait";
            anim.framesPerSecond = 10;
        }

    }

    void CmdUnitTranslateSimple( string[] cmd )
    {
        int index = int.Parse( cmd[1] );
        float x = float.Parse( cmd[2] );
        float y = float.Parse( cmd[3] );
        float time = float.Parse( cmd[4] );

        var unit = m_units[index];
        if (unit == null)
        {
            return;
        }
        if (time <= 0)  //0はTween時に動かないので即時移動
        {
            unit.transform.localPosition += new Vector3( x, y, 0.0f );
            return;
        }
        // Moves by the offset with no walk animation and no change of facing.
        TweenPosition.Begin( unit, time, unit.transform.localPosition + new Vector3( x, y, 0.0f ) );
    }

    void CmdUnitRotation( string[] cmd )
    {
        int index = int.Parse( cmd[1] );
        float x = float.Parse( cmd[2] );
        float y = float.Parse( cmd[3] );
        float time = float.Parse( cmd[4] );

        var unit = m_units[index];
        if (unit == null)
        {
            return;
        }
        if (time <= 0) //0はTween時に動かないので即時移動
        {
            // Rotation is given as x and y Euler angles, and z is always 0.
            unit.transform.localRotation = Quaternion.Euler(x, y, 0f);
            return;
        }
        TweenRotation.Begin( unit, time, Quaternion.Euler( x, y, 0f ) );
    }

    void CmdUnitScale( string[] cmd )
    {
        int index = int.Parse( cmd[1] );
        float x = float.Parse( cmd[2] );
        float y = float.Parse( cmd[3] );
        float time = float.Parse( cmd[4] );

        var unit = m_units[index];
        if (unit == null)
        {
            return;
        }
        // Scale goes to (x, y, 0), and the time is used as given.
        TweenScale.Begin( unit, time, new Vector3( x, y, 0f ) );
    }


     IEnumerator CmdUnitJump( string[] cmd )
    {
        int index = int.Parse( cmd[1] );
        float jump = float.Parse( cmd[2] );
        float time = float.Parse( cmd[3] );

        var unit = m_units[index];
        if (unit == null)
        {
            yield break;
        }
        // Time elapsed since the jump began.
        var deltaTime = 0f;
        var parent = unit.transform.parent;

        while (deltaTime < time)
        {
            deltaTime += Time.deltaTime;
            // Clamped to 1 so that the last frame lands on the end of the arc.
            var t = Mathf.Min(deltaTime / time, 1f);
            // Height follows half a sine wave. With jump 40 and time 0.5, at 0.25 seconds t is 0.5
            // and the height is 40; at the end, sin 180° brings it back to about 0. A time of 0 or
            // less skips the loop, and nothing moves.
            var value = jump * Mathf.Sin(t * 180f * Mathf.Deg2Rad);
            // The parent's whole local position is overwritten, so its x is set to 0 for the
            // duration of the jump.
            parent.localPosition = new Vector3(0f, value, 0f);
            yield return null;
        }

        yield break;
    }

    IEnumerator CmdLog( string[] cmd )
    {

        // Arguments are the speaker slot, the log prefab index into StoryLogList, and the text.
        int index = int.Parse( cmd[1] );
        int type = int.Parse( cmd[2] );
        string text = cmd[3];

        // AddLog returns the speaking unit, which may be slot 0 instead when the named slot holds
        // a NoUnit placeholder; null means no log was added.
        GameObject unit = AddLog( index, type, text );
        if (unit == null)
        {
            yield break;
        }

        var animation = unit.GetComponent<UISpriteAnimation>();
        if (animation != null)
        {
            // The speaker plays its jump frames at 30 fps while its line is shown.
            animation.namePrefix = "jump";
            animation.framesPerSecond = 30;
        }


        // A fixed effect key is looked up, and its object is attached to the speaker for the
        // duration of the line.
        var info = Array.Find<StoryEffect>( StoryEffectList, ( i ) =>
        {
            return i.key == "騒ぐ";
        } );
        var eve = MCUIManager.CreateChild( unit, info.obj );

        //タップ待ち
        bTap = false;
        while (!bTap)
        {
            yield return null;
        }

        // After the tap, the speaker goes back to the wait animation and the effect is removed.
        if (animation != null)
        {
            animation.namePrefix = "wait";
            animation.framesPerSecond = 10;
        }

        Destroy( eve );

    }


    IEnumerator CmdLogSimple( string[] cmd )
    {
        int index = int.Parse( cmd[1] );
        int type = int.Parse( cmd[2] );
        string text = cmd[3];

        // Adds the log line without any animation or effect; the tap wait runs even when the slot
        // is empty.
        AddLog( index, type, text );

        //タップ待ち
        bTap = false;
        while (!bTap)
        {
            yield return null;
        }
    }

    GameObject AddLog( int index, int type, string text )
    {
        // Returns null without adding anything when the slot is empty.
        GameObject unit = m_units[index];
        if (unit == null)
        {
            return null;
        }
        if (unit.name == "NoUnit")
        {
            unit = m_units[0];
        }

        //UIを取得
        MCSimpleView view = MCUIManager.CreateChild(UIGridRoot.gameObject, StoryLogList[type]).gameObject.AddComponent<MCSimpleView>();
        // Each entry is created from StoryLogList[type] under UIGridRoot and wrapped in an
        // MCSimpleView to reach its named sprites and labels. Its name comes from the countdown
        // counter.
        view.name = m_logCount.ToString("D8"); //文字列として捉える。
        // y = 128 * addCount places entries 128 apart, growing upward.
        view.transform.localPosition = new Vector3(0, 128f * addCount, 0);
        addCount++;

        view.InitSprite();
        view.InitSysFontLabel();

        // The portrait uses the speaker's atlas together with a fixed sprite name.
        view.Sprites["Unit"].atlas = unit.GetComponent<UISprite>().atlas;

        view.Sprites["Unit"].spriteName = "avt"; //内部はアバターとここで命名してある。
        
        // A two-character escape sequence, built from hex codes, is replaced with a real line
        // break, so that scripts can carry line breaks even though they are split on newlines.
        string str = text.Replace(string.Empty + Convert.ToChar(Convert.ToInt32("5c", 16)) + Convert.ToChar(Convert.ToInt32("6e", 16)), "\n");
        // The unit's name must be hexadecimal, or Int32.Parse throws. Bits 8 to 15 select the
        // suffix set: a name of 1234AB gives 0x1234AB >> 8 = 0x1234, masked to 0x34, which is 52.
        int ix = Int32.Parse(unit.name, System.Globalization.NumberStyles.HexNumber);
        int id1 = ((ix >> 8) & 0xff);
        var suffixList = StoryAssets.GetSuffixList();
        
        // 長い順番に並び替える
        System.Array.Sort(suffixList, ( a, b ) => b.key.Length - a.key.Length);
        
        // Keys are sorted longest first, so a key contained in a longer one can't replace part of
        // it early: with keys AB and ABC, ABC is replaced before AB.
        foreach (var suffix in suffixList)
        {
            // Each key becomes this speaker's suffix, so every suffix array must have an entry at
            // id1.
            str = str.Replace(suffix.key, suffix.suffix[id1]);
        }
        
        view.SysFontLabels["Label"].Text = str;
        
        // Counts down so that the next entry's name is one smaller.
        m_logCount--;
        
        // Scrolls so that the new entry sits at the top of the view.
        StartCoroutine(PanelScroll(view.transform.localPosition));

        return unit;
    }

    private IEnumerator PanelScroll(Vector3 topPosition)
    {
		// Scrolls run one at a time; a later request waits here until the current one clears the
		// flag.
		while (this.bPanelScroll)
        {
            yield return null;
        }
        bPanelScroll = true;
        // Input is off while scrolling and is restored when the scroll ends.
        UICamera.allowInput = false;

        while (true)
        {
            // Remaining offset between the panel and the target; the panel's position is negated
            // because it moves opposite to its content.
            var move = -draggablePanel.transform.localPosition - topPosition;
            if (move.magnitude < 1f)
            {
                draggablePanel.MoveRelative(move);
                break;
            }
            // Moves 20% of the remaining distance each frame, then snaps once the distance is
            // under 1 unit. For example, 100 becomes 80, 64, 51.2 and so on, taking about 21
            // frames before the final snap.
            draggablePanel.MoveRelative(move * 0.2f);
            yield return null;
        }
        UICamera.allowInput = true;
        bPanelScroll = false;
    }

    IEnumerator CmdMonsterCreate( string[] cmd )
    {
        int index = int.Parse( cmd[1] );
        // The key is resolved the same way as in CmdUnitCreate, except that the raw key is kept
        // with any 0x included.
        string key = cmd[2];   //noが入ってる

        string looksID = string.Empty;
        StoryIDDefine item = StoryAssets.GetIDDefine( key );
        if (item == null)
        {
            looksID = (cmd[2]);
        }
        else
        {
            looksID = item.id;
        }
        bool bWaiting = true;
        // Loads the path "monster/" plus the id and instantiates it under BG0Root; on failure, the
        // slot stays as it was.
        MIRORIAApp.PioneerLogAssetManager.Load( "monster/" + looksID, (bundle, isError) =>
        {
            bWaiting = false;
            if (isError || bundle == null) return;
            if (this == null) return;

            GameObject obj = MCUIManager.CreateChild( BG0Root, bundle as GameObject );
            m_monster[index] = obj;
            obj.name = looksID;

            //もんすたーの中にUIPanel入ってるけど一旦消そう。
            foreach (var panel in obj.GetComponentsInChildren<UIPanel>( true ))
            {
                // UIPanel components inside the monster, inactive ones included, are removed;
                // Destroy takes effect at the end of the frame.
                Destroy( panel );
            }

        } );
        while (bWaiting)
        {
            yield return null;
        }
    }

    void CmdMonsterTranslate( string[] cmd )
    {
        int index = int.Parse( cmd[1] );
        float x = float.Parse( cmd[2] );
        float y = float.Parse( cmd[3] );
        float time = float.Parse( cmd[4] );

        var obj = m_monster[index];
        if (obj == null)
        {
            return;
        }
        if (time <= 0)  //0はTween時に動かないので即時移動
        {
            obj.transform.localPosition += new Vector3( x, y, 0.0f );
            return;
        }
        TweenPosition.Begin( obj, time, obj.transform.localPosition + new Vector3( x, y, 0.0f ) );
        // Monsters face the opposite way from units: moving right turns them to 180 degrees, and
        // moving left or by zero turns them to 0.
        if (x > 0)
        {
            TweenRotation.Begin( obj, 0.1f, Quaternion.Euler( 0, 180f, 0f ) );
        }
        else
        {
            TweenRotation.Begin( obj, 0.1f, Quaternion.Euler( 0, 0, 0f ) );
        }
    }

    void CmdMonsterRotation( string[] cmd )
    {
        int index = int.Parse( cmd[1] );
        float x = float.Parse( cmd[2] );
        float y = float.Parse( cmd[3] );
        float time = float.Parse( cmd[4] );

        var obj = m_monster[index];
        if (obj == null)
        {
            return;
        }
        if (time <= 0) //0はTween時に動かないので即時移動
        {
            obj.transform.localRotation = Quaternion.Euler(x, y, 0f);
            return;
        }
        TweenRotation.Begin( obj, time, Quaternion.Euler( x, y, 0f ) );
    }


    IEnumerator CmdMonsterLog( string[] cmd )
    {
        int index = int.Parse( cmd[1] );
        int type = int.Parse( cmd[2] );
        string text = cmd[3];

        GameObject unit = m_monster[index];
        if (unit == null)
        {
            yield break;
        }

        bool bWaiting = true;
        // The icon atlas is loaded using the monster's name, which is also used as the sprite
        // name.
        MIRORIAApp.IconAssetManager.Load( unit.name, (bundle, isError) =>
        {
            bWaiting = false;
            if (isError || bundle == null) return;
            if (this == null) return;

            //UIを取得
            MCSimpleView view = MCUIManager.CreateChild(UIGridRoot.gameObject, StoryLogList[type]).gameObject.AddComponent<MCSimpleView>();
            view.name = m_logCount.ToString("D8"); //文字列として捉える。
            view.transform.localPosition = new Vector3( 0, 128f * addCount, 0 );
            addCount++;

            view.InitSprite();
            view.InitSysFontLabel();

            var atlas = (bundle as GameObject).GetComponent<UIAtlas>();

            view.Sprites["Unit"].atlas = atlas;
            view.Sprites["Unit"].spriteName = unit.name;
            // The monster's portrait is flipped 180 degrees around Y.
            view.Sprites["Unit"].transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
            
            // Same line-break replacement as in AddLog, but without suffix substitution.
            view.SysFontLabels["Label"].Text = text.Replace(string.Empty + Convert.ToChar(Convert.ToInt32("5c", 16)) + Convert.ToChar(Convert.ToInt32("6e", 16)), "\n");

            StartCoroutine(PanelScroll(view.transform.localPosition));
        } );
        // The tap wait starts only after the icon load callback. If loading fails, no entry is
        // added, but the tap wait still runs.
        while (bWaiting)
        {
            yield return null;
        }
            
        //タップ待ち
        bTap = false;
        while (!bTap)
        {
            yield return null;
        }
    }

    void CmdMonstorAnimation( string[] cmd )
    {
        int index = int.Parse( cmd[1] );
        var obj = m_monster[index];
        if (obj == null)
        {
            return;
        }
        // Plays the first animation state whose name contains the given text; with no match,
        // nothing plays.
        var animation = obj.GetComponentInChildren<Animation>();
        foreach (AnimationState state in animation)
        {
            if (state.name.IndexOf( cmd[2] ) >= 0)
            {
                animation.Play( state.name );	//アニメーションを再生
                break;
            }
        }
    }

    void CmdMonstorDisp( string[] cmd )
    {
        int index = int.Parse( cmd[1] );
        string name = cmd[2];
        // Only the exact token ON shows the object; anything else hides it.
        bool bDisp = (cmd[3] == "ON" ? true : false);

        var obj = m_monster[index];
        if (obj == null)
        {
            return;
        }

        // Every descendant with this exact name, inactive ones too, is shown or hidden.
        foreach (var t in obj.GetComponentsInChildren<Transform>( true ))
        {
            if (name != t.gameObject.name)
            {
                continue;
            }
            t.gameObject.SetActive(bDisp);
        }
    }

    IEnumerator CmdSystemLog( string[] cmd )
    {
        // type picks the prefab from StorySystemLogList.
        int type = int.Parse( cmd[1] );
        //UIを取得
        var view = MCUIManager.CreateChild(UIGridRoot.gameObject, StorySystemLogList[type]).gameObject.AddComponent<MCSimpleView>();
        view.name = m_logCount.ToString("D8"); //文字列として捉える。

        view.InitSysFontLabel();
        view.SysFontLabels["Label"].Text = cmd[2].Replace(string.Empty + Convert.ToChar(Convert.ToInt32("5c", 16)) + Convert.ToChar(Convert.ToInt32("6e", 16)), "\n");
        m_logCount--;

        // Unlike character log entries, system entries get no manual position, no addCount step
        // and no scroll; the grid repositions its children instead.
        UIGridRoot.Reposition();

        //タップ待ち  
        bTap = false;
        while (!bTap)
        {
            yield return null;
        }
    }

    IEnumerator CmdMapQuestAccept( string[] cmd )
    {
        // In replay, the step is skipped and reported as success.
        if (bReplay)
        {
            yield return true;
            yield break;
        }

        // The quest group id is hexadecimal, so "1A" becomes 26.
        int questGroupId = int.Parse( cmd[1], System.Globalization.NumberStyles.HexNumber );

        MIRORIA.MapQuestInfo quest = MIRORIA.MapQuestList.GetByQuestGroupId(questGroupId);
        // An unknown quest group counts as success, and the script continues.
        if (quest == null)
        {
            yield return true;
            yield break;
        }

        // The slate view is shown first, and the step request is sent only after its back action
        // fires.
        SlateViewController slate = MCUIManager.CreateChildWithComponent<SlateViewController>( gameObject, slateViewControllerPrefab );
        slate.InitMain( questGroupId, false );
        bool bFinished = false;

        slate.OnSelectBack = () =>
        {
            bFinished = true;
        };
        while (!bFinished)
        {
            yield return null;
        }

        MIRORIA.Net.ReqApiQuestStep req = MIRORIA.Net.NetCommand.REQ_API_QUEST_STEP.ToRequest() as MIRORIA.Net.ReqApiQuestStep;
        req.quest_group_id = questGroupId;
        req.team_no = teamNo;
        // Connects with no callback; completion is polled through IsConnecting.
        req.Connect(null);
        while (req.IsConnecting)
        {
            yield return null;
        }
        if (req.IsError)
        {
            yield return false;
            yield break;
        }

        yield return true;
    }

    IEnumerator CmdMapQuestClear( string[] cmd )
    {
        if (bReplay)
        {
            yield return true;
            yield break;
        }

        int questGroupId = int.Parse( cmd[1], System.Globalization.NumberStyles.HexNumber );

        MIRORIA.MapQuestInfo quest = MIRORIA.MapQuestList.GetByQuestGroupId(questGroupId);
        if (quest == null)
        {
            yield return true;
            yield break;
        }

		//最後のストーリーのクリアだったらセッションエラー表示する
		if (quest.Template.last_flag == 0)
		{
			// The flag is set before any request, so even if a later request fails, StoryPlay
			// still shows the final dialog when last_flag is nonzero.
			bStoryFinished = false;
		}
		else
		{
			bStoryFinished = true;
		}

        MIRORIA.Net.ReqApiQuestStep req = MIRORIA.Net.NetCommand.REQ_API_QUEST_STEP.ToRequest() as MIRORIA.Net.ReqApiQuestStep;
        req.quest_group_id = questGroupId;
        req.team_no = teamNo;
        req.Connect(null);

        while (req.IsConnecting)
        {
            yield return null;
        }
        if (req.IsError)
        {
            yield return false;
            yield break;
        }

        // After the step succeeds, the map total list is fetched for the quest's map.
        MIRORIA.Net.ReqApiPioneerMapTotalGetList reqTotal = MIRORIA.Net.NetCommand.REQ_API_PIONEER_MAP_TOTAL_GET_LIST.ToRequest() as MIRORIA.Net.ReqApiPioneerMapTotalGetList;
        reqTotal.map_template_id = quest.Template.map_template_id;
        reqTotal.Connect(null);
        while (reqTotal.IsConnecting)
        {
            yield return null;
        }
        if (reqTotal.Response.IsError)
        {
            yield return false;
            yield break;
        }
        
        // Landmark lists are fetched only when the step response includes a RocQuestStep result.
        // They are fetched one map at a time, and the first error stops the step with false.
        if (req.Response.Result.ContainsKey(MIRORIA.Net.ServerClassCode.RocQuestStep))
        {
            MIRORIA.Net.RocQuestStep rocQuestStep = req.Response.Result[MIRORIA.Net.ServerClassCode.RocQuestStep] as MIRORIA.Net.RocQuestStep;
            foreach (MIRORIA.Net.RocPioneerMapInfo m in rocQuestStep.PioneerMapList)
            {
                MIRORIA.Net.ReqApiPioneerLandmarksGetList reqLandmark = MIRORIA.Net.NetCommand.REQ_API_PIONEER_LANDMARKS_GET_LIST.ToRequest() as MIRORIA.Net.ReqApiPioneerLandmarksGetList;
                reqLandmark.map_template_id = m.MapTemplateId;
                reqLandmark.Connect(null);

                while (reqLandmark.IsConnecting)
                {
                    yield return null;
                }
                if (reqLandmark.Response.IsError)
                {
                    yield return false;
                    yield break;
                }
            }

            // The quest's reward slate is shown next, and the step finishes when its back action
            // fires.
            SlateViewController slate = MCUIManager.CreateChildWithComponent<SlateViewController>( gameObject, slateViewControllerPrefab );
            slate.InitReward( quest );
            bool bFinished = false;
            
            slate.OnSelectBack = () =>
            {
                bFinished = true;
            };
            while (!bFinished)
            {
                yield return null;
            }
        }

        // Reached on success, including when the response had no RocQuestStep and no reward view
        // was shown.
        yield return true;
    }

    IEnumerator PlayEffect(GameObject effect)
    {
        // Instantiates the effect under this screen, then waits until its animation stops or the
        // object is gone.
        var obj = MCUIManager.CreateChild(this.gameObject, effect).gameObject;
        var anime = obj.GetComponentInChildren<Animation>();
        //アニメーションが終わる前にオブジェクトが破棄されるのでここで一回待つ
        while (obj != null)
        {
            if (!anime.animation.isPlaying)
            {
                break;
            }
            yield return null;
        }
    }

    IEnumerator CmdObjectCreate( string[] cmd )
    {
        string index = cmd[1];
        string name = cmd[2];
        bool bWaiting = true;
        // Loads "story/" plus the name and places the result under BG0Root.
        MIRORIAApp.PioneerLogAssetManager.Load( "story/" + name, (bundle, isError) =>
        {
            bWaiting = false;
            if (isError || bundle == null) return;
            if (this == null) return;

            GameObject obj = MCUIManager.CreateChild( BG0Root, bundle as GameObject );
            // Stored under the key. A repeated key replaces the entry, and the earlier object
            // stays in the scene without a key.
            m_objects[index] = obj;
        } );
        while (bWaiting)
        {
            yield return null;
        }
    }

    IEnumerator CmdObjectDelete( string[] cmd )
    {
        string index = cmd[ 1 ];
        GameObject target;
        // Missing keys and already-destroyed objects end the command quietly.
        if (!m_objects.TryGetValue( index, out target ) || null == target ) yield break;

        // The entry stays in the dictionary. Later lookups get a destroyed object, which Unity
        // compares equal to null, so move and delete skip it.
        UnityEngine.Object.Destroy( target );
    }

    void CmdObjectPosition( string[] cmd )
    {
        string index = cmd[1];
        float x = float.Parse( cmd[2] );
        float y = float.Parse( cmd[3] );
        float time = float.Parse( cmd[4] );

        GameObject obj;
        m_objects.TryGetValue( index, out obj );
        if (obj == null)
        {
            return;
        }
        if (time <= 0)  //0はTween時に動かないので即時移動
        {
            // The position here is absolute, unlike unit and monster moves, which add offsets.
            obj.transform.localPosition = new Vector3( x, y, 0.0f );
            return;
        }
        TweenPosition.Begin( obj, time, new Vector3( x, y, 0.0f ) );
    }

    //bTapに届くように
    void DidTap()
    {
        // Ends whichever tap wait is running. Only one can run at a time, because StoryPlay awaits
        // every handler that waits for a tap.
        bTap = true;
    }
}
