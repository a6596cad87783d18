/*
 * Hosts the unit-management screens: one main screen held in m_screen and at most one overlay
 * screen held in m_screenSub, each created as a child from a prefab field. The UpdateScreen*
 * methods build and initialise a screen, then hand it to UpdateScreen, which destroys the previous
 * main screen and any sub screen. Detail and level-up overlays keep the main screen alive by
 * moving it offscreen to x = 4096 and moving it back to zero when they close. OnActiveScene resets
 * sorting and filtering, records the scene to return to, and opens the unit list first, so
 * m_screen is set before any overlay method uses it.
 */
using System;
using System.Collections;
using UnityEngine;

namespace MIRORIA
{
    public class Scene_UnitList : IScene
    {
        public GameObject Screen_UnitList;
        public GameObject Screen_Levelup;
        public GameObject Screen_LevelUpResult;
        public GameObject Screen_Evolution;
        public GameObject Screen_UnitDetail;
        public GameObject Screen_EquipmentItemSelect;
        public GameObject View_LevelUpEvent;

        /// <summary>
        /// Set in Awake so other screens can call back into this scene. If another instance wakes
        /// later, it replaces this reference.
        /// </summary>
        public static Scene_UnitList SharedInstance;

        /// <summary>
        /// Scene that GoToBack leaves for. It is reset on each activation and taken from the option
        /// table when one is provided.
        /// </summary>
        private string nextScene;
        /// <summary>
        /// Current main screen. It is destroyed whenever UpdateScreen installs a replacement.
        /// </summary>
        private GameObject m_screen = null;
        /// <summary>
        /// Current overlay screen, or null. It is destroyed whenever it is replaced, including when
        /// it is cleared with null.
        /// </summary>
        private GameObject m_screenSub = null;

        //--------------------------------------------------
        // Unity event.
        //--------------------------------------------------
        private void Awake()
        {
            SharedInstance = this;
        }

        //--------------------------------------------------
        // Public functions.
        //--------------------------------------------------
        public override void OnActiveScene(System.Collections.Hashtable option, Action didFinished)
        {
            // Sort and filter state is reinitialised on every activation, so choices made on an
            // earlier visit do not carry over.
            UnitList.UnitListSort.Init();
            UnitList.UnitListFilter.Init();

            // Default back target. It is used when no option table is passed or when the table has
            // no next-scene key.
            nextScene = "Scene_MyPage";

            if (option == null)
            {
                // そのまま
            }
            else if (option.ContainsKey(OptionKey_NextScene))
            {
                // The stored value is converted with ToString, so a non-string value is accepted
                // as long as its text is a scene name.
                nextScene = option[OptionKey_NextScene].ToString();
            }

            if (didFinished != null)
            {
                // The caller's finish callback runs before the unit list is built.
                didFinished();
            }

            UpdateScreenUnitList();

            // Input is re-enabled here explicitly after the scene switch.
            UICamera.allowInput = true;

            // Play BGM.
            BGMPlayer.Play(BGMPlayer.Name.Title, true);
        }

        public void UpdateScreenUnitList()
        {
            GameObject go = MCUIManager.CreateChild(gameObject, Screen_UnitList);
            Screen_UnitList script = go.GetComponent<Screen_UnitList>();
            script.Init();
            UpdateScreen(go);
        }

        public void UpdateScreenLevelup(OwnUnitData unitData)
        {
            GameObject go = MCUIManager.CreateChild(gameObject, Screen_Levelup);
            Screen_Levelup script = go.GetComponent<Screen_Levelup>();
            // When the level-up screen completes, it is replaced by a fresh unit list rather than
            // returning to an earlier one.
            script.Init(unitData, delegate()
                {
                    UpdateScreenUnitList();
                });
            UpdateScreen(go);
        }

        public void UpdateScreenLevelUpResult(OwnUnitData unitData)
        {
            // The prefab is made current without any Init call, so it shows whatever state the
            // prefab itself sets up.
            GameObject go = MCUIManager.CreateChild(gameObject, Screen_LevelUpResult);
            UpdateScreen(go);
        }

        public void UpdateScreenEvolution(OwnUnitData unitData)
        {
            GameObject go = MCUIManager.CreateChild(gameObject, Screen_Evolution);
            Screen_Evolution script = go.GetComponent<Screen_Evolution>();
            script.Init(unitData);
            UpdateScreen(go);
        }

        public void OpenUnitDetail(OwnUnitData data)
        {
            GameObject go = MCUIManager.CreateChild(gameObject, Screen_UnitDetail);
            Screen_UnitDetail script = go.GetComponent<Screen_UnitDetail>();

            // The main screen is moved offscreen instead of destroyed so that it keeps its state.
            // This needs m_screen to be non-null, which OnActiveScene guarantees by building the
            // unit list first.
            m_screen.transform.localPosition = new Vector3(4096f, 0f, 0f);

            // On close, the detail overlay is destroyed through UpdateScreenSub, the main screen
            // returns to the origin, and a fade-in is played.
            script.Init(data, delegate()
            {
                UpdateScreenSub(null);
                m_screen.transform.localPosition = Vector3.zero;
                AnimationFade.SharedInstance.In();
            });
            script.AddShortCutButton();

            // The detail screen becomes the sub screen, which destroys any overlay that was open
            // before.
            UpdateScreenSub(script.gameObject);
        }

        public void OpenLevelUpEvent(OwnUnitData bUnitInfo, OwnUnitData aUnitInfo, Action didEnd = null)
        {
            // This view is not stored in m_screen or m_screenSub, so UpdateScreen will not destroy
            // it. Its own completion path is responsible for it.
            GameObject go = MCUIManager.CreateChild(gameObject, View_LevelUpEvent);
            View_LevelUpEvent script = go.GetComponent<View_LevelUpEvent>();

            m_screen.transform.localPosition = new Vector3(4096f, 0f, 0f);
            // The dock is hidden for the duration of the event and shown again in the completion
            // callback, just before didEnd runs.
            Screen_Dock.SharedInstance.gameObject.SetActive(false);

            script.Init(bUnitInfo, aUnitInfo, delegate()
            {
                m_screen.transform.localPosition = Vector3.zero;
                Screen_Dock.SharedInstance.gameObject.SetActive(true);
                if (didEnd != null)
                {
                    didEnd();
                }
            });
        }

        public void OpenLevelUpResult(OwnUnitData bUnitInfo, OwnUnitData aUnitInfo, Action didEnd = null)
        {
            // Like the level-up event, this screen is not tracked as main or sub. Its completion
            // only forwards to didEnd.
            GameObject go = MCUIManager.CreateChild(gameObject, Screen_LevelUpResult);
            Screen_LevelUpResult  script = go.GetComponent<Screen_LevelUpResult>();
            
            script.Init(bUnitInfo, aUnitInfo, delegate()
            {
                if (didEnd != null)
                {
                    didEnd();
                }
            });
        }

        public void ScreenEquipmentItemSelect(OwnUnitData data)
        {
            GameObject go = MCUIManager.CreateChild(gameObject, Screen_EquipmentItemSelect);
            Screen_EquipmentItemSelect script = go.GetComponent<Screen_EquipmentItemSelect>();
            // Finishing equipment selection rebuilds the unit list, which also destroys this
            // screen through UpdateScreen.
            script.Init(data, delegate()
            {
                UpdateScreenUnitList();
            });
            UpdateScreen(go);
        }

        public void GoToBack()
        {
            // Falls back to the default scene if nextScene is null. The third argument, false, is
            // passed the same way on both branches.
            if (nextScene == null)
            {
                GoToScene("Scene_MyPage", null, false);
            }
            else
            {
                GoToScene(nextScene, null, false);
            }
        }

        /// <summary>
        /// Destroys the old main screen and then clears the sub screen. Any open overlay therefore
        /// closes whenever the main screen changes.
        /// </summary>
        public void UpdateScreen(GameObject obj)
        {
            if (m_screen != null)
            {
                GameObject.Destroy(m_screen);
            }
            m_screen = obj;

            UpdateScreenSub(null);
        }

        public void UpdateScreenSub(GameObject obj)
        {
            // Unity defers Destroy to the end of the frame, so the old object is still visible for
            // the rest of the current frame.
            if (m_screenSub != null)
            {
                GameObject.Destroy(m_screenSub);
            }
            m_screenSub = obj;
        }
    }
}
