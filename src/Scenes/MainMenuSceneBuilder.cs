/*
 * The main menu: MainMenu on _Director with the gold, the free-gold button, the stage list (a
 * MissionBtn template the list copies once per stage), the quest bar, the option object and its
 * panel, the language, quit, gold-shop and today-bonus panels, the loading panel, the message box,
 * the fader and the camera.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

[SceneBuilder("MainMenu", 2)]
static class MainMenuSceneBuilder
{
    // Cells of the stage list; cells past the last stage hide themselves (MissionBtn.UpdateBtn).
    const int NUMOF_STAGE_CELLS = 200;

    /// <summary>
    /// Builds the camera and canvas first, then the inactive Prefabs holder and the MainMenu
    /// director, so every later button can bind a MainMenu method as its listener; canvas children
    /// added later are drawn over earlier ones.
    /// </summary>
    static void Build()
    {
        // Tagged MainCamera so that Camera.main finds it; it stays at the scene root, outside the
        // canvas.
        GameObject l_Camera = new GameObject("MainCamera");
        l_Camera.tag = "MainCamera";
        l_Camera.AddComponent<Camera>();

        GameObject l_Canvas = Node("Canvas");
        l_Canvas.AddComponent<Canvas>();
        // Inactive holder: the MissionBtn template built under it stays hidden, and the stage list
        // only receives it as its prefab.
        GameObject l_Prefabs = Node("Prefabs", null, false);
        // The director sits at the root with a plain Transform, since it is made with new
        // GameObject rather than Node, and every menu link below is set on it.
        MainMenu l_Menu = new GameObject("_Director").AddComponent<MainMenu>();

        // Gold and free gold
        l_Menu.m_MoneyText = Label("Text_Gold", l_Canvas.transform).gameObject;
        // The gold-shop button is not kept on MainMenu; only its click listener ties it to the
        // menu.
        Btn("Btn_GoldShop", l_Canvas.transform, l_Menu.OnClickGoldShop);
        l_Menu.m_Btn_FreeGold = Btn("Btn_FreeGold", l_Canvas.transform, l_Menu.OnFreeGold);
        // Both free-gold labels are children of the free-gold button, so they show and hide with
        // it.
        l_Menu.m_Text_FreeGold = Label("Text_FreeGold", l_Menu.m_Btn_FreeGold.transform);
        l_Menu.m_Text_FGTime = Label("Text_FGTime", l_Menu.m_Btn_FreeGold.transform);

        // Menu buttons
        Btn("Btn_Option", l_Canvas.transform, l_Menu.OnOption);
        // For these two buttons MainMenu keeps the GameObject rather than the Button.
        l_Menu.m_AchievementButton = Btn("Btn_Achievements", l_Canvas.transform, l_Menu.OnAchievements).gameObject;
        l_Menu.m_ReaderBoardButton = Btn("Btn_Leaderboard", l_Canvas.transform, l_Menu.OnLeaderboard).gameObject;
        Btn("Btn_MoreGames", l_Canvas.transform, l_Menu.OnMoreGames);
        Btn("Btn_InfiniteWorld", l_Canvas.transform, l_Menu.ONEventNInfiniteWorld);
        Btn("Btn_Quit", l_Canvas.transform, l_Menu.OnQuit);

        // Stage list
        LoopVerticalScrollRect l_Scroll = Add<LoopVerticalScrollRect>("StageScroll", l_Canvas.transform);
        // The cast holds because Node always builds its object with a RectTransform.
        l_Scroll.content = (RectTransform)Node("Content", l_Scroll.transform).transform;
        GridLayoutGroup l_Grid = l_Scroll.content.gameObject.AddComponent<GridLayoutGroup>();
        l_Grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        // With 150 by 150 cells and 10 spacing, each step from one cell to the next is 160 units.
        l_Grid.cellSize = new Vector2(150, 150);
        l_Grid.spacing = new Vector2(10, 10);
        l_Scroll.prefab = MissionButton(l_Prefabs.transform);
        l_Scroll.totalCount = NUMOF_STAGE_CELLS;
        l_Menu.m_StageScroll = l_Scroll;

        l_Menu.m_QuestUI = QuestBoard(l_Canvas.transform);

        // Option object (always active) and its panels
        Option l_Option = Add<Option>("Option", l_Canvas.transform);
        // MainMenu.OptionPanel gets the Option object itself; the board that opens and closes is
        // the inactive Pnl_Option built inside it.
        l_Menu.OptionPanel = l_Option.gameObject;
        OptionPanel(l_Option);
        // The language panel is a sibling of Option under the canvas, not its child, and reaches
        // the Option object through LanguageSelect.Option.
        l_Option.LanguageSelectPanel = LanguagePanel(l_Canvas.transform, l_Option.gameObject);

        // Starts inactive; its caption and three buttons are its children and call QuitGame.
        QuitGame l_Quit = Add<QuitGame>("Pnl_QuitGame", l_Canvas.transform, false);
        l_Quit.Caption = Label("Text_Caption", l_Quit.transform);
        Btn("Btn_QuitConfirm", l_Quit.transform, l_Quit.OnConfirm);
        Btn("Btn_QuitCancel", l_Quit.transform, l_Quit.OnCancel);
        Btn("Btn_QuitMoreGame", l_Quit.transform, l_Quit.OnMoreGame);
        l_Menu.QuitPanel = l_Quit.gameObject;

        // The default p_Active of true is used, so the gold shop starts active here, unlike the
        // today-bonus, quit and loading panels.
        l_Menu.m_Panel_GoldShop = GoldShop(l_Canvas.transform);
        l_Menu.m_Pnl_TodayBonus = TodayBonus(l_Canvas.transform);

        l_Menu.m_Pnl_Loading = Add<Pnl_Loading>("Pnl_Loading", l_Canvas.transform, false);
        l_Menu.m_Pnl_Loading.m_Text_Loading = Label("Text_Loading", l_Menu.m_Pnl_Loading.transform);

        l_Menu.m_Pnl_Message = MessagePanel(l_Canvas.transform);
        // Built last, so the fader is the canvas's last child and covers everything built before
        // it when it darkens.
        l_Menu.m_Panel_FadeOutIn = FadePanel(l_Canvas.transform).gameObject;
    }

    // The stage cell: background button, objective icon, number, current-stage mark, lock cover and stars.
    static GameObject MissionButton(Transform p_Parent)
    {
        // The button gets no listener yet because MissionBtn does not exist; the listener is added
        // once that component is on the same object.
        Button l_Btn = Btn("MissionBtn", p_Parent, null);
        MissionBtn l_Mission = l_Btn.gameObject.AddComponent<MissionBtn>();
        l_Btn.onClick.AddListener(l_Mission.OnClick);
        l_Mission.m_TypeIcon = Picture("Img_TypeIcon", l_Btn.transform);
        l_Mission.m_TextNumber = Label("Text_Number", l_Btn.transform).gameObject;
        // The current-stage mark starts hidden, while the lock cover below starts shown.
        l_Mission.m_Img_Selected = Picture("Img_Selected", l_Btn.transform, "Stage_Selected");
        l_Mission.m_Img_Selected.gameObject.SetActive(false);
        l_Mission.m_Img_TypeDisabled = Picture("Img_TypeDisabled", l_Btn.transform, "Stage_Locked").gameObject;
        // All three stars ask Blank for Star and so share one cached sprite.
        l_Mission.m_Star_1 = Picture("Img_Star_1", l_Btn.transform, "Star");
        l_Mission.m_Star_2 = Picture("Img_Star_2", l_Btn.transform, "Star");
        l_Mission.m_Star_3 = Picture("Img_Star_3", l_Btn.transform, "Star");
        return l_Btn.gameObject;
    }

    // The option board: sound and push switches (on = off), the login switch and the links.
    static void OptionPanel(Option p_Option)
    {
        // The board starts inactive under the always-active Option, and the toggles and buttons
        // below all go on it.
        p_Option.m_OptionPanel = Node("Pnl_Option", p_Option.transform, false);
        Transform l_Pnl = p_Option.m_OptionPanel.transform;
        // Each toggle's new value is dropped; the Option handler is called with no argument.
        p_Option.BGMSoundToggle = Switch("Toggle_BGM", l_Pnl, p_On => p_Option.OnBGMSound());
        p_Option.EffectSoundToggle = Switch("Toggle_Effect", l_Pnl, p_On => p_Option.OnEffectSound());
        p_Option.NotifySelectToggle = Switch("Toggle_Push", l_Pnl, p_On => p_Option.OnNotifySelect());
        p_Option.LoginToggle = Switch("Toggle_Login", l_Pnl, p_On => p_Option.OnLogin());
        // The login label is a child of the login toggle.
        p_Option.LoginText = Label("Text_Login", p_Option.LoginToggle.transform);
        Btn("Btn_Language", l_Pnl, p_Option.OnLanguageSelect);
        Btn("Btn_MoreGame", l_Pnl, p_Option.OnMoreGame);
        Btn("Btn_Mail", l_Pnl, p_Option.OnSendMail);
        Btn("Btn_Review", l_Pnl, p_Option.OnReview);
        Btn("Btn_OptionOK", l_Pnl, p_Option.OnConfirm);
        Btn("Btn_OptionClose", l_Pnl, p_Option.ClosePanel);
    }

    // Language_0..13, each with its Check mark and Text_Name (found by LanguageSelect.Awake).
    static GameObject LanguagePanel(Transform p_Parent, GameObject p_Option)
    {
        LanguageSelect l_Lang = Add<LanguageSelect>("Pnl_LanguageSelect", p_Parent, false);
        l_Lang.Option = p_Option;
        // Fourteen entries, matching the 14-language list that SelectedLanguageIndex indexes.
        for (int i = 0; i < 14; i++)
        {
            // Copied per pass because the lambda captures a variable: capturing i itself would
            // leave every button calling OnLanguageSelect(14), the value i holds after the loop.
            int l_Index = i;
            Button l_Btn = Btn("Language_" + i, l_Lang.transform, () => l_Lang.OnLanguageSelect(l_Index));
            // Each Check mark starts hidden.
            Node("Check", l_Btn.transform, false);
            Label("Text_Name", l_Btn.transform);
        }
        Btn("Btn_LanguageOK", l_Lang.transform, l_Lang.OnConfirm);
        Btn("Btn_LanguageClose", l_Lang.transform, l_Lang.ClosePanel);
        return l_Lang.gameObject;
    }

    // The board slides in (OPEN) and out (CLOSE); the behaviours report to Pnl_TodayBonus, its parent.
    static Pnl_TodayBonus TodayBonus(Transform p_Parent)
    {
        // Starts inactive; only the inner board carries the Animator and its OPEN and CLOSE
        // states.
        Pnl_TodayBonus l_Bonus = Add<Pnl_TodayBonus>("Pnl_TodayBonus", p_Parent, false);
        l_Bonus.m_Pnl = Node("Pnl_TodayBonusBoard", l_Bonus.transform);
        Animator l_Anim = l_Bonus.m_Pnl.AddComponent<Animator>();
        // Each state gets exactly one behaviour: OPEN the opening script, CLOSE the closing
        // script.
        l_Anim.AddState("OPEN", 30).behaviours = new StateMachineBehaviour[] { new Pnl_DownNUp_OpeningScript() };
        l_Anim.AddState("CLOSE", 30).behaviours = new StateMachineBehaviour[] { new Pnl_DownNUp_ClosingScript() };
        l_Bonus.m_Text_Title = Label("Text_Title", l_Bonus.m_Pnl.transform);
        // Seven stamps, indices 0 to 6, each with its own Animator.
        l_Bonus.m_Img_TBE_Complete = new Image[7];
        for (int i = 0; i < 7; i++)
        {
            l_Bonus.m_Img_TBE_Complete[i] = Picture("Img_Stamp_" + i, l_Bonus.m_Pnl.transform, "Stamp");
            l_Bonus.m_Img_TBE_Complete[i].gameObject.AddComponent<Animator>();
        }
        // The close button is a child of the animated board rather than of Pnl_TodayBonus.
        l_Bonus.m_Btn_Close = Btn("Btn_TodayBonusClose", l_Bonus.m_Pnl.transform, l_Bonus.Close);
        return l_Bonus;
    }
}
