/*
 * The in-game screen over the board: InGameUIMgr (tag InGameUIMgr) on the canvas with the stage,
 * turn and score texts, the next-object images, the star gauge, the stage objective, the objective
 * notice, the evolution helper, the tutorial box, the quest board, the ad banner (its grandparent
 * is InGameUIMgr), the options, the clear and game-over panels and InGameShopMgr with its gold
 * shop (both under InGameUIMgr), the goal object markers and the message box.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

[SceneBuilder("InGameUI", 3)]
static class InGameUISceneBuilder
{
    /// <summary>
    /// Creates every object of the screen and wires it into the fields of InGameUIMgr,
    /// InGameShopMgr and the panels; the shop is created before the shop and ad banner buttons
    /// because their click handlers capture it.
    /// </summary>
    static void Build()
    {
        GameObject l_Root = Node("InGameUIMgr");
        l_Root.AddComponent<Canvas>();
        l_Root.tag = "InGameUIMgr";
        // The root sits at the screen's centre, so each At offset below is measured from it: the
        // top bar at y 600 is 600 units above the centre and the bottom bar at y -590 is 590
        // below.
        l_Root.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        InGameUIMgr l_Mgr = l_Root.AddComponent<InGameUIMgr>();
        Transform l_Ui = l_Root.transform;

        // Top bar: stage, turn, score and gold (Main finds the first three by name).
        l_Mgr.m_Text_Title_Stage = At(Label("Text_Title_Stage", l_Ui), -280, 600);
        // The value labels beside the titles are held in no field here; code that wants them has
        // to find them by name.
        At(Label("Text_Stage", l_Ui), -280, 570);
        l_Mgr.m_Text_Title_Turn = At(Label("Text_Title_Turn", l_Ui), -140, 600);
        At(Label("Text_TurnNo", l_Ui), -140, 570);
        l_Mgr.m_Text_Title_Score = At(Label("Text_Title_Score", l_Ui), 0, 600);
        At(Label("Text_Score", l_Ui), 0, 570);
        At(Picture("Img_Gold", l_Ui, "Gold"), 200, 590);
        l_Mgr.m_Text_Gold = At(Label("Text_Gold", l_Ui), 260, 590);

        // Star gauge: its full width is the third star's mark.
        l_Mgr.m_Img_StarGauge = At(Picture("Img_StarGauge", l_Ui, "StarGauge"), 0, 530);
        // The gauge is 200 wide; the three indicators sit at x -40, 20 and 80 along it, with a
        // star 30 below each.
        l_Mgr.m_Img_StarGauge.rectTransform.sizeDelta = new Vector2(200, 20);
        l_Mgr.m_Img_StarIndicator = new Image[3];
        l_Mgr.m_Img_Star = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            // Names count from 1 (Img_Star1 to Img_Star3) while the arrays count from 0.
            l_Mgr.m_Img_StarIndicator[i] = At(Picture("Img_StarIndicator" + (i + 1), l_Ui, "StarIndicator"), -40 + 60 * i, 530);
            l_Mgr.m_Img_Star[i] = At(Picture("Img_Star" + (i + 1), l_Ui, "Star"), -40 + 60 * i, 500);
            l_Mgr.m_Img_Star[i].gameObject.AddComponent<Animator>();
        }

        // Next object, and the one after it once the telescope is bought (InGameShopMgr widens the back).
        Image l_NextObjsBack = At(Picture("Img_NextObjsBack", l_Ui, "NextObjsBack"), -220, 400);
        // The back is 200 by 110 at x -220, between the next object at -250 and the one after it
        // at -140.
        l_NextObjsBack.rectTransform.sizeDelta = new Vector2(200, 110);
        At(Picture("Img_NextObj", l_Ui), -250, 400);
        // The image after next has its own parent node, left at the root's origin, so it can be
        // shown or hidden as one object; the shop receives this node further down.
        GameObject l_NextOfNextBack = Node("Panel_NextOfNextBack", l_Ui);
        At(Picture("Img_NextOfNextObj", l_NextOfNextBack.transform), -140, 400);

        // Stage objective: a text, or up to four goal objects (each opens its evolution helper).
        l_Mgr.m_Text_Title_Objective = At(Label("Text_Title_Objective", l_Ui), 100, 460);
        l_Mgr.m_Text_Objective_TextOnly = At(Label("Text_Objective_TextOnly", l_Ui), 100, 420);
        l_Mgr.m_Objective_Obj = Node("Objective_Obj", l_Ui);
        l_Mgr.m_Text_Objective_Obj_Build = At(Label("Text_Objective_Build", l_Mgr.m_Objective_Obj.transform), 100, 440);
        l_Mgr.m_Objective_ObjArr = new GameObject[4];
        l_Mgr.m_Objective_ObjDecreaseArr = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            // The loop counter is copied so each button's handler keeps its own index 0 to 3;
            // capturing i itself would give every handler the final value 4.
            int l_Serial = i;
            GameObject l_Slot = Node("Objective_Obj" + i, l_Mgr.m_Objective_Obj.transform);
            // Slots are 80 apart at x -20, 60, 140 and 220, all at y 400, each with a 60 by 60
            // button.
            l_Slot.transform.localPosition = new Vector3(-20 + 80 * i, 400, 0);
            Btn("Btn_GoalObj" + i, l_Slot.transform, () => l_Mgr.OnObjEvolutionHelper(l_Serial)).image.rectTransform.sizeDelta = new Vector2(60, 60);
            Label("Text_GoalObj" + i, l_Slot.transform);
            Text l_Decrease = Label("Text_GoalObjDecrease" + i, l_Slot.transform);
            l_Decrease.gameObject.AddComponent<ObjectiveDecreasePopUp>();
            // Each decrease label starts hidden.
            l_Decrease.gameObject.SetActive(false);
            l_Mgr.m_Objective_ObjDecreaseArr[i] = l_Decrease;
            l_Mgr.m_Objective_ObjArr[i] = l_Slot;
        }

        Pnl_ObjEvoHelper l_Evo = Add<Pnl_ObjEvoHelper>("Pnl_ObjEvoHelper", l_Ui, false);
        l_Evo.m_Img_Back = Picture("Img_EvoHelperBack", l_Evo.transform, "EvoHelperBack");
        l_Evo.m_Btn_Close = Btn("Btn_CloseEvoHelper", l_Evo.transform, () => l_Evo.Close(false));
        l_Evo.m_Img_Obj = new Image[16];
        for (int i = 0; i < 16; i++)
        {
            l_Evo.m_Img_Obj[i] = Picture("Img_EvoObj" + i, l_Evo.transform);
            l_Evo.m_Img_Obj[i].gameObject.SetActive(false);
        }
        // Fifteen arrows, one fewer than the sixteen object images; all of them start hidden.
        l_Evo.m_Img_Arrow = new Image[15];
        for (int i = 0; i < 15; i++)
        {
            l_Evo.m_Img_Arrow[i] = Picture("Img_EvoArrow" + i, l_Evo.transform, "EvoArrow");
            l_Evo.m_Img_Arrow[i].gameObject.SetActive(false);
        }
        l_Mgr.m_Pnl_ObjEvolutionHelper = l_Evo;

        // The objective notice slides over the screen at each stage start.
        PanelObjectiveNotice l_Notice = Add<PanelObjectiveNotice>("Panel_ObjectiveNotice", l_Ui);
        // The manager keeps the notice's GameObject rather than its PanelObjectiveNotice
        // component.
        l_Mgr.m_Panel_ObjectiveNotice = l_Notice.gameObject;
        l_Notice.gameObject.AddComponent<Image>().sprite = Blank("ObjectiveNotice");
        l_Notice.m_Text_Description = Label("Text_ObjectiveDescription", l_Notice.transform);
        // The loop assigns into m_Objective without creating it, so PanelObjectiveNotice must
        // already provide an array of at least four entries.
        for (int i = 0; i < 4; i++)
        {
            l_Notice.m_Objective[i] = Node("NoticeObj" + i, l_Notice.transform);
            Picture("Img_NoticeObj" + i, l_Notice.m_Objective[i].transform);
            Label("Text_NoticeObj" + i, l_Notice.m_Objective[i].transform);
        }

        // Tutorial box (placed at one of two marks) and the arrow pointing at the first goal object.
        l_Mgr.m_PositionChecker_Panel_Tutorial_Org = At(Node("PositionChecker_Tutorial_Org", l_Ui).transform, 0, -330).gameObject;
        // Both tutorial marks are empty nodes used only for their positions, y -330 and y 250.
        l_Mgr.m_PositionChecker_Panel_Tutorial_UI = At(Node("PositionChecker_Tutorial_UI", l_Ui).transform, 0, 250).gameObject;
        l_Mgr.m_Panel_Tutorial = Add<Image>("Panel_Tutorial", l_Ui).gameObject;
        Label("Text_Tutorial", l_Mgr.m_Panel_Tutorial.transform);
        Btn("Btn_CloseTutorial", l_Mgr.m_Panel_Tutorial.transform, l_Mgr.ClosePnlTutorial);
        l_Mgr.m_TutorialArrow = Picture("Img_TutorialArrow", l_Ui, "TutorialArrow").gameObject;
        l_Mgr.m_TutorialArrow.AddComponent<TutorialArrow>();
        l_Mgr.m_TutorialArrow.SetActive(false);

        // Bottom bar.
        InGameShopMgr l_Shop = Add<InGameShopMgr>("InGameShopMgr", l_Ui);
        // At returns the button's transform, so the shop label becomes the button's child; false
        // opens the shop without the gold shop, unlike the ad banner's true.
        l_Mgr.m_Text_Btn_Shop = Label("Text_Btn_Shop", At(Btn("Btn_Shop", l_Ui, () => l_Shop.OnClickShopBtn(false)).transform, -240, -590));
        // The show-tile control is an Image carrying a Btn_ShowTile component, not a Button, and
        // it is handed the manager directly.
        l_Mgr.m_Btn_ShowTile = At(Add<Image>("Btn_ShowTile", l_Ui).transform, -80, -590).gameObject;
        l_Mgr.m_Btn_ShowTile.AddComponent<Btn_ShowTile>().m_InGameUIMgr = l_Mgr;
        l_Mgr.m_Text_Btn_ShowTile = Label("Text_Btn_ShowTile", l_Mgr.m_Btn_ShowTile.transform);
        // Shop, show-tile, option and quit share y -590 at x -240, -80, 120 and 260.
        At(Btn("Btn_Option", l_Ui, l_Mgr.OnBtnOption).transform, 120, -590);
        At(Btn("Btn_QuitStage", l_Ui, l_Mgr.OnBtnQuitStage).transform, 260, -590);

        // Quest board.
        QuestUI l_Quest = QuestBoard(l_Ui);
        At(l_Quest.transform, 0, -490);
        l_Mgr.m_QuestUI = l_Quest;

        // The rewarded-ad banner: it opens the shop with the gold shop on top.
        GameObject l_AdBanner = Node("AdBanner", l_Ui);
        At(l_AdBanner.transform, 0, -400);
        Button l_BtnAdBanner = Btn("Btn_AdBanner", l_AdBanner.transform, () => l_Shop.OnClickShopBtn(true));
        l_BtnAdBanner.image.sprite = Blank("AdBanner");
        Animator l_AdAnim = l_BtnAdBanner.gameObject.AddComponent<Animator>();
        // The CLOSE state carries AdBannerCloseScript, and the manager holds the button's image
        // rather than the button.
        l_AdAnim.AddState("CLOSE", 25).behaviours = new StateMachineBehaviour[] { new AdBannerCloseScript() };
        l_Mgr.m_Img_AdBanner = l_BtnAdBanner.image;

        // Goal object markers fly from the board to the goal objects.
        GameObject l_Prefabs = Node("Prefabs", null, false);
        GoalObjMarkerManager l_GOM = Add<GoalObjMarkerManager>("GoalObjMarkerManager", l_Ui);
        l_GOM.m_Prefab_GoalObjMarker = Picture("GoalObjMarker", l_Prefabs.transform).gameObject;
        // The marker template is 60 by 60, the size of the goal object buttons, and it stays
        // hidden.
        l_GOM.m_Prefab_GoalObjMarker.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(60, 60);
        l_GOM.m_Prefab_GoalObjMarker.AddComponent<GoalObjMarker>();
        l_GOM.m_Prefab_GoalObjMarker.SetActive(false);
        l_Mgr.m_GOMManager = l_GOM;

        // Shop: items, tools, the telescope and undo, each with its price.
        l_Shop.m_Panel_Shop = Add<Image>("Panel_Shop", l_Shop.transform).gameObject;
        // Every shop button below hangs from the shop board, with its labels and price backs as
        // its own children.
        Transform l_ShopBoard = l_Shop.m_Panel_Shop.transform;
        l_Shop.m_Btn_Undo = Btn("Btn_Undo", l_ShopBoard, l_Shop.OnClickUndo);
        l_Shop.m_Text_Btn_Undo = Label("Text_Btn_Undo", l_Shop.m_Btn_Undo.transform);
        l_Shop.m_GO_BtnUndo_PriceBack = Node("Undo_PriceBack", l_Shop.m_Btn_Undo.transform);
        l_Shop.m_Price_Undo = Label("Text_Price_Undo", l_Shop.m_GO_BtnUndo_PriceBack.transform);
        l_Shop.m_Text_CantUndo = Label("Text_CantUndo", l_Shop.m_Btn_Undo.transform);
        l_Shop.m_Btn_Telescope = Btn("Btn_Telescope", l_ShopBoard, l_Shop.OnClickBuyTelescope);
        l_Shop.m_Text_Btn_Telescope = Label("Text_Btn_Telescope", l_Shop.m_Btn_Telescope.transform);
        l_Shop.m_GO_BtnTelescope_PriceBack = Node("Telescope_PriceBack", l_Shop.m_Btn_Telescope.transform);
        l_Shop.m_Price_Telescope = Label("Text_Price_Telescope", l_Shop.m_GO_BtnTelescope_PriceBack.transform);
        l_Shop.m_Text_TSCantBuyMore = Label("Text_TSCantBuyMore", l_Shop.m_Btn_Telescope.transform);

        // 33, 34 and 35 are the engineer, excavator and magician kinds, matching their sprite
        // slots on the board.
        Button l_Btn = Btn("Btn_Engineer", l_ShopBoard, () => l_Shop.OnClickBuyObj(33));
        l_Shop.m_Text_Btn_Engineer = Label("Text_Btn_Engineer", l_Btn.transform);
        l_Shop.m_GO_BtnEngineer_PriceBack = Node("Engineer_PriceBack", l_Btn.transform);
        l_Shop.m_Price_Engineer = Label("Text_Price_Engineer", l_Shop.m_GO_BtnEngineer_PriceBack.transform);
        l_Shop.m_Text_NumOfEngineer = Label("Text_NumOfEngineer", l_Btn.transform);
        l_Btn = Btn("Btn_Excavator", l_ShopBoard, () => l_Shop.OnClickBuyObj(34));
        l_Shop.m_Text_Btn_Excavator = Label("Text_Btn_Excavator", l_Btn.transform);
        l_Shop.m_GO_BtnExcavator_PriceBack = Node("Excavator_PriceBack", l_Btn.transform);
        l_Shop.m_Price_Excavator = Label("Text_Price_Excavator", l_Shop.m_GO_BtnExcavator_PriceBack.transform);
        l_Shop.m_Text_NumOfExcavator = Label("Text_NumOfExcavator", l_Btn.transform);
        l_Btn = Btn("Btn_Magician", l_ShopBoard, () => l_Shop.OnClickBuyObj(35));
        l_Shop.m_Text_Btn_Magician = Label("Text_Btn_Magician", l_Btn.transform);
        l_Shop.m_GO_BtnMagician_PriceBack = Node("Magician_PriceBack", l_Btn.transform);
        l_Shop.m_Price_Magician = Label("Text_Price_Magician", l_Shop.m_GO_BtnMagician_PriceBack.transform);
        l_Shop.m_Text_NumOfMagician = Label("Text_NumOfMagician", l_Btn.transform);

        Text[] l_Names = new Text[8];
        Text[] l_Prices = new Text[8];
        for (int i = 0; i < 8; i++)
        {
            // The first four buttons buy kinds 1 to 4 (Nature1 to Nature4) and the last four buy
            // kinds 17 to 20; for i = 5 the kind is 17 + 5 - 4 = 18 and the name is City2.
            int l_ObjType = i < 4 ? 1 + i : 17 + i - 4;
            string l_Item = i < 4 ? "Nature" + (1 + i) : "City" + (1 + i - 4);
            // l_ObjType is declared inside the loop body, so each handler captures its own kind.
            l_Btn = Btn("Btn_" + l_Item, l_ShopBoard, () => l_Shop.OnClickBuyObj(l_ObjType));
            l_Names[i] = Label("Text_Btn_" + l_Item, l_Btn.transform);
            // These price labels sit directly on the button, without the price back node that the
            // tool buttons have.
            l_Prices[i] = Label("Text_Price_" + l_Item, l_Btn.transform);
        }
        // The arrays are unpacked in build order, so index 0 is Nature1 and index 7 is City4.
        l_Shop.m_Text_Btn_Nature1 = l_Names[0]; l_Shop.m_Price_Nature1 = l_Prices[0];
        l_Shop.m_Text_Btn_Nature2 = l_Names[1]; l_Shop.m_Price_Nature2 = l_Prices[1];
        l_Shop.m_Text_Btn_Nature3 = l_Names[2]; l_Shop.m_Price_Nature3 = l_Prices[2];
        l_Shop.m_Text_Btn_Nature4 = l_Names[3]; l_Shop.m_Price_Nature4 = l_Prices[3];
        l_Shop.m_Text_Btn_City1 = l_Names[4]; l_Shop.m_Price_City1 = l_Prices[4];
        l_Shop.m_Text_Btn_City2 = l_Names[5]; l_Shop.m_Price_City2 = l_Prices[5];
        l_Shop.m_Text_Btn_City3 = l_Names[6]; l_Shop.m_Price_City3 = l_Prices[6];
        l_Shop.m_Text_Btn_City4 = l_Names[7]; l_Shop.m_Price_City4 = l_Prices[7];

        // The gold shop button's label hangs under it, reached through the returned button's
        // transform.
        l_Shop.m_Text_Btn_ChargeGold = Label("Text_Btn_ChargeGold", Btn("Btn_ChargeGold", l_ShopBoard, l_Shop.OnClickGoldShop).transform);
        Btn("Btn_CloseShop", l_ShopBoard, l_Shop.CloseInGameShopPanel);
        // The shop takes the next-of-next node and the next objects back built near the top, since
        // it changes them when the telescope is bought.
        l_Shop.m_Panel_NextOfNextBack = l_NextOfNextBack;
        l_Shop.m_Img_NextObjsBack = l_NextObjsBack;

        // Gold shop: six gold packs and a rewarded ad.
        l_Shop.m_Panel_GoldShop = GoldShop(l_Shop.transform, false);

        // Options: sound toggles (checked = off) and confirm.
        PanelOptionInGame l_Option = Add<PanelOptionInGame>("PanelOptionInGame", l_Ui);
        l_Option.m_OptionBoard = Add<Image>("OptionBoard", l_Option.transform).gameObject;
        // Both toggle handlers ignore the value passed to them.
        l_Option.BGMSoundToggle = Switch("Toggle_BGMSound", l_Option.m_OptionBoard.transform, p_IsOn => l_Option.OnBGMSound());
        l_Option.EffectSoundToggle = Switch("Toggle_EffectSound", l_Option.m_OptionBoard.transform, p_IsOn => l_Option.OnEffectSound());
        Btn("Btn_OptionConfirm", l_Option.m_OptionBoard.transform, l_Option.OnConfirm);
        l_Mgr.m_Pnl_Option = l_Option;

        // Result panels over a shade.
        l_Mgr.m_Panel_Shade = Add<Image>("Panel_Shade", l_Ui).gameObject;
        // Black at 0.6 alpha, which the show command prints as (alpha 0.6).
        l_Mgr.m_Panel_Shade.GetComponent<Image>().color = new Color(0, 0, 0, 0.6f);

        Panel_Clear l_Clear = Add<Panel_Clear>("Panel_Clear", l_Ui);
        l_Clear.m_Pnl_Body = Add<Image>("Pnl_ClearBody", l_Clear.transform).gameObject;
        Transform l_Body = l_Clear.m_Pnl_Body.transform;
        l_Clear.m_IncNum_Score = Label("Text_ClearScore", l_Body).gameObject;
        // Score and earned gold each get an IncreasingNumber on their label.
        l_Clear.m_IncNum_Score.AddComponent<IncreasingNumber>();
        l_Clear.m_IncNum_EarnedGold = Label("Text_ClearGold", l_Body).gameObject;
        l_Clear.m_IncNum_EarnedGold.AddComponent<IncreasingNumber>();
        // The filled and empty star sprites are kept for swapping; all three star images start
        // filled.
        l_Clear.m_Spr_FilledStar = Blank("Star_Filled");
        l_Clear.m_Spr_EmptyStar = Blank("Star_Empty");
        l_Clear.m_Img_Star1 = Picture("Img_ClearStar1", l_Body, "Star_Filled");
        l_Clear.m_Img_Star2 = Picture("Img_ClearStar2", l_Body, "Star_Filled");
        l_Clear.m_Img_Star3 = Picture("Img_ClearStar3", l_Body, "Star_Filled");
        l_Clear.m_Img_Star1.gameObject.AddComponent<Animator>();
        l_Clear.m_Img_Star2.gameObject.AddComponent<Animator>();
        l_Clear.m_Img_Star3.gameObject.AddComponent<Animator>();
        l_Clear.m_Btn_Menu = Btn("Btn_ClearMenu", l_Body, l_Clear.OnClickMenu);
        l_Clear.m_Btn_Replay = Btn("Btn_ClearRetry", l_Body, l_Clear.OnClickRetry);
        l_Clear.m_Btn_Next = Btn("Btn_ClearNext", l_Body, l_Clear.OnClickNext);
        // The manager holds the clear and game-over panels as GameObjects, not as their
        // components.
        l_Mgr.m_Panel_Clear = l_Clear.gameObject;

        // The game-over panel keeps its board but no button fields; its menu and retry buttons are
        // reached only through their handlers.
        Panel_GameOver l_GameOver = Add<Panel_GameOver>("Panel_GameOver", l_Ui);
        l_GameOver.m_Pnl = Add<Image>("Pnl_GameOverBoard", l_GameOver.transform).gameObject;
        Animator l_GameOverAnim = l_GameOver.m_Pnl.AddComponent<Animator>();
        // The board's CLOSE state carries Pnl_DownNUp_ClosingScript.
        l_GameOverAnim.AddState("CLOSE", 30).behaviours = new StateMachineBehaviour[] { new Pnl_DownNUp_ClosingScript() };
        Btn("Btn_GameOverMenu", l_GameOver.m_Pnl.transform, l_GameOver.OnClickMenu);
        Btn("Btn_GameOverRetry", l_GameOver.m_Pnl.transform, l_GameOver.OnClickRetry);
        l_Mgr.m_Panel_GameOver = l_GameOver.gameObject;

        // The message box is built last, under the same root.
        MessagePanel(l_Ui);
    }

    /// <summary>
    /// Sets the local position with z 0 and returns the same component as its own type, so it can
    /// wrap Label, Picture or a transform and still fill a typed field.
    /// </summary>
    static T At<T>(T p_Component, float p_X, float p_Y) where T : Component
    {
        p_Component.transform.localPosition = new Vector3(p_X, p_Y, 0);
        return p_Component;
    }
}
