/*
 * Plays single stages through the player and checks what the screen prints. Each test goes through
 * ToStage, which launches a new install, can first write its own stage data as the downloaded
 * stage bundle, and opens one stage from the menu. Touch turns tile numbers into screen touches,
 * and OwnStage builds a small board for the tests that need one. Assertions read the lines of
 * `show`, where text values appear in double quotes and images in square brackets, and some read
 * the saved user through Game.User.
 */
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Host;
using UnityEngine;
using Xunit;

public class InGameTests
{
    // Opens stage p_Index from the menu; p_Own comes as the downloaded stage data, its only stage.
    static GamePlayer ToStage(int p_Index, sStageInfo? p_Own = null, int p_Gold = 0, string p_Wait = "3.5")
    {
        GamePlayer l_Player = Game.Launch();
        l_Player.Play("wait 6");
        if (p_Own != null)
        {
            // The archive goes where the game looks for downloaded stage data: a zip holding
            // StageData.xml with a StageDataArray of just this one stage. The using declarations
            // close the entry and then the archive at the end of the if block, so the file is
            // complete before the stage is opened.
            string l_Path = XMLManager.PathForExternalFile(AssetBundleManager.GetInstance().GetABDirectory() + "stagedata.bundle");
            Directory.CreateDirectory(Path.GetDirectoryName(l_Path));
            using ZipArchive l_Zip = ZipFile.Open(l_Path, ZipArchiveMode.Create);
            using Stream l_Entry = l_Zip.CreateEntry("StageData.xml").Open();
            new XmlSerializer(typeof(StageFileLoader.StageDataArray)).Serialize(l_Entry, new StageFileLoader.StageDataArray { StageDatas = new[] { p_Own.Value } });
        }
        // Both are written into the kept user before Btn_Start is tapped, that is, before the menu
        // and the stage read them.
        Game.User.CurrentStageIndex = p_Index;
        UserInfoManager.GetInstance().IncreaseNumOfGold(p_Gold);
        // A fresh install shows the daily bonus over the menu, so it is closed before the stage
        // button is tapped. A p_Wait of 1 catches the stage while its objective notice is up, and
        // the default 3.5 lets the notice finish.
        l_Player.Play("tap Btn_Start\nwait 5\ntap Btn_TodayBonusClose\nwait 1\ntap MissionBtn_" + p_Index + "\nwait " + p_Wait);
        return l_Player;
    }

    // An ordinary stage drawing only nature 1 (goal: a nature 3), with the tiles from p_Open on closed.
    static sStageInfo OwnStage(int p_Open)
    {
        // Every per-tile array has 36 entries, one per tile of the 6-by-6 board that Touch
        // addresses, and the side rabbits have 12. With probAppear and probObjAppear[0] at 1 and
        // the rest at 0, the next object is Nature_1, as OccupiedTileIsRefused expects.
        sStageInfo l_Stage = new sStageInfo { goalObj = new[] { 3, 0, 0, 0 }, goalObjNum = new[] { 1, 0, 0, 0 }, probAppear = new float[] { 1, 0, 0, 0 },
            probObjAppear = new float[32], deactivatedTileInfo = new int[36], defaultObjType = new int[36], distrupterType = new int[36], distrupterLv = new int[36],
            devTileType = new int[36], devTileLv = new int[36], fieldRabbitInfo = new int[36], sideRabbitInfo = new int[12], probDistrupterAction = new float[] { 1, 0, 0 }, standardClearTurn = 100 };
        l_Stage.probObjAppear[0] = 1;
        // Example: OwnStage(2) closes tiles 2 to 35 and leaves only tiles 0 and 1 open, so two
        // touches fill the board; OwnStage(36) closes none.
        for (int i = p_Open; i < 36; i++) l_Stage.deactivatedTileInfo[i] = 1;
        return l_Stage;
    }

    // Touches tile i (i = row + 6 * column) and waits half a second, for each tile.
    static string Touch(params int[] p_Tiles)
    {
        string l_Commands = "";
        // The column i / 6 sets x and the row i % 6 sets y, 96 pixels apart starting at 120 and
        // 360. Tile 21 is column 3, row 3, giving touch 408 648, and tile 35 gives 600 840. Each
        // command starts with a newline, so the result can be appended to other commands.
        foreach (int i in p_Tiles) l_Commands += "\ntouch " + (120 + 96 * (i / 6)) + " " + (360 + 96 * (i % 6)) + "\nwait 0.5";
        return l_Commands;
    }

    static void Shows(string p_Screen, params string[] p_Texts) { foreach (string l_Text in p_Texts) Assert.Contains(l_Text, p_Screen); }

    /// <summary>
    /// Wraps the localized text in quotes the way show prints a text value, as in Text_Gold "0".
    /// </summary>
    static string Text(string p_Key) { return "\"" + LocalizationMgr.GetInstance().GetLocalizedText(p_Key) + "\""; }

    [Fact]
    public void StageFadesInWithItsObjectiveNoticeStageTurnAndNextObject()
    {
        GamePlayer l_Player = ToStage(12, p_Wait: "1");
        Assert.Contains("Img_NoticeObj0 [Nature_4]", l_Player.Show("Panel_ObjectiveNotice"));
        Shows(l_Player.Show("InGameUIMgr"), "Text_Stage \"12\"", "Img_NextObj [Empty]", "Text_Gold \"0\"");

        l_Player.Play("wait 3");
        string l_Screen = l_Player.Show("InGameUIMgr");
        Assert.DoesNotContain("Panel_ObjectiveNotice", l_Screen);
        Assert.Contains("Text_TurnNo \"1\"", l_Screen);
        Assert.Matches("Img_NextObj \\[Nature_[123]\\]", l_Screen);
    }

    [Fact]
    public void TouchedTileTakesTheNextObjectAndThreeAlikeMergeWithScoreAndStarGauge()
    {
        GamePlayer l_Player = ToStage(0);
        // On stage 0 the placed object merges with its neighbours: tile 27 empties into 21, which
        // becomes Nature_2 and scores 4, and the star gauge image grows wider than 11.
        l_Player.Play(Touch(21));
        Shows(l_Player.Show(), "Tile_21 [Nature_2]", "Tile_27 [Empty]", "Text_Score \"4\"");
        Assert.True(GameObject.Find("Img_StarGauge").GetComponent<UnityEngine.UI.Image>().rectTransform.sizeDelta.x > 11);
    }

    [Fact]
    public void OccupiedTileIsRefused()
    {
        GamePlayer l_Player = ToStage(0, OwnStage(36));
        // The second touch lands on the tile the first one filled; turn 2 shows that only one turn
        // was spent.
        l_Player.Play(Touch(0, 0));
        Assert.Contains("Tile_00 [Nature_1]", l_Player.Show("Tiles"));
        Assert.Contains("Text_TurnNo \"2\"", l_Player.Show("InGameUIMgr"));
    }

    [Fact]
    public void EngineerBesideTwoAlikeMergesThem()
    {
        GamePlayer l_Player = ToStage(2);
        l_Player.Play(Touch(21));
        string l_Tiles = l_Player.Show("Tiles");
        Assert.Contains("Tile_21 [Nature_3]", l_Tiles);
        Assert.DoesNotContain("Nature_2", l_Tiles);
    }

    [Fact]
    public void ExcavatorDigsAnObjectAwayAndMagicianMovesOneIntoAMerge()
    {
        GamePlayer l_Player = ToStage(3);
        // The first touch on stage 3 empties tile 15, and the extra half second lets that finish
        // before the board is read. The next two touches bring an object in so that tile 15 merges
        // into Nature_3.
        l_Player.Play(Touch(15) + "\nwait 0.5");
        Assert.Contains("Tile_15 [Empty]", l_Player.Show("Tiles"));

        l_Player.Play(Touch(14, 15));
        string l_Tiles = l_Player.Show("Tiles");
        Assert.Contains("Tile_15 [Nature_3]", l_Tiles);
        Assert.DoesNotContain("Nature_2", l_Tiles);
    }

    [Fact]
    public void ShopPurchasesTakeTheirGoldAndOneShortOfGoldOffersTheGoldShop()
    {
        GamePlayer l_Player = ToStage(0, OwnStage(36), 1000);
        // Undo takes back the placement on tile 0 and costs 250 of the 1000 gold.
        l_Player.Play(Touch(0) + "\ntap Btn_Shop\ntap Btn_Undo\nwait 1");
        Assert.Contains("Tile_00 [Empty]", l_Player.Show("Tiles"));
        Assert.Equal(750, Game.User.NumofGold);

        // Telescope and Nature2 take another 500 together, leaving 250. With Nature2 bought, the
        // next object is Nature_2, and the telescope shows the one after it.
        l_Player.Play("tap Btn_Shop\ntap Btn_Telescope\nwait 1\ntap Btn_Shop\ntap Btn_Nature2\nwait 1");
        Shows(l_Player.Show("InGameUIMgr"), "Img_NextObj [Nature_2]", "Img_NextOfNextObj [Nature_1]", "Text_Gold \"250\"");

        // City4 can't be paid with the 250 left, so confirming opens the gold shop and no gold is
        // taken.
        l_Player.Play("tap Btn_Shop\ntap Btn_City4\ntap Btn_Yes");
        Assert.Contains("Btn_BuyGold_0", l_Player.Show("Pnl_GoldShop"));
        Assert.Equal(250, Game.User.NumofGold);
    }

    [Fact]
    public void ShopIsRefusedDuringATutorial()
    {
        GamePlayer l_Player = ToStage(0);
        l_Player.Play("tap Btn_Shop");
        // Stage 0 runs a tutorial, so the shop answers with a message and its panel never opens.
        Assert.Contains(Text("InGameUI_Message_NoShopInTutorial"), l_Player.Show("Pnl_Message"));
        Assert.DoesNotContain("Panel_Shop", l_Player.Show("InGameShopMgr"));
    }

    [Fact]
    public void BuiltGoalObjectFliesToItsGoalAndCountsItDown()
    {
        GamePlayer l_Player = ToStage(1);
        // 408 552 is where Touch would tap tile 20 (column 3, row 2), sent here without a wait.
        // Two frames later the built Nature_3 marker is still in flight, and 1.5 s after that the
        // goal count reads X 1.
        l_Player.Play(Touch(32, 27, 21) + "\ntouch 408 552\nframes 2");
        Assert.Contains("GoalObjMarker(Clone) [Nature_3]", l_Player.Show("GoalObjMarkerManager"));
        l_Player.Play("wait 1.5");
        Assert.Contains("Text_GoalObj0 \"X 1\"", l_Player.Show("Objective_Obj0"));
    }

    [Fact]
    public void MergesBreakTheirDevTilesAndShowTileRevealsTheTiles()
    {
        GamePlayer l_Player = ToStage(6);
        l_Player.Play(Touch(9, 26));
        string l_DevTiles = l_Player.Show("DevTiles");
        // The two merges break every Stone and Steel dev tile, and tile 23's turns to Wasteland_1.
        Assert.DoesNotMatch("Stone|Steel", l_DevTiles);
        Assert.Contains("DevTile_23 [Wasteland_1]", l_DevTiles);

        l_Player.Play("press Btn_ShowTile");
        // While Btn_ShowTile is held the tiles print at alpha 0.33; releasing it takes the alpha
        // note away.
        Assert.Matches(@"Tile_26 \[\w+\] \(alpha 0.33\)", l_Player.Show("Tiles"));
        l_Player.Play("release Btn_ShowTile");
        Assert.DoesNotContain("alpha", l_Player.Show("Tiles"));
    }

    [Fact]
    public void MergesOfTheirKindPushBackDesertAndFlood()
    {
        GamePlayer l_Player = ToStage(7);
        l_Player.Play(Touch(20, 15));
        Shows(l_Player.Show("Tiles"), "Tile_26 [Desert_1]", "Tile_09 [Flood_1]");
    }

    [Fact]
    public void MergesDriveGhostsDownAndAway()
    {
        GamePlayer l_Player = ToStage(8);
        l_Player.Play(Touch(8, 27));
        string l_Tiles = l_Player.Show("Tiles");
        Assert.DoesNotContain("Ghost_1", l_Tiles);
        Assert.Contains("Tile_33 [Ghost_2]", l_Tiles);
    }

    [Fact]
    public void DisrupterGrowsALevelAsTheStageOddsSay()
    {
        sStageInfo l_Stage = OwnStage(36);
        // Tile 35 gets a level-1 disrupter that may reach level 2. With all the action odds on the
        // second entry, one turn is enough to see it at Desert_2.
        l_Stage.distrupterType[35] = 1;
        l_Stage.distrupterLv[35] = 1;
        l_Stage.maxDistrupterLv = 2;
        l_Stage.probDistrupterAction = new float[] { 0, 1, 0 };
        GamePlayer l_Player = ToStage(0, l_Stage);
        l_Player.Play(Touch(0));
        Assert.Contains("Tile_35 [Desert_2]", l_Player.Show("Tiles"));
    }

    [Fact]
    public void RabbitsHopAlongTheirRowAndEscapeOffTheBoard()
    {
        GamePlayer l_Player = ToStage(9);
        // Stage 9 starts with a rabbit at x 408, column 3. After the touches none is left at x
        // 120, column 0, and two rabbits count towards the goal.
        Assert.Contains("Rabbit(Clone) [Rabbit] @408,", l_Player.Show("RabbitManager"));
        l_Player.Play(Touch(16, 15, 28, 27) + "\nwait 0.5");
        Assert.DoesNotContain("@120,", l_Player.Show("RabbitManager"));
        Assert.Contains("Text_GoalObj0 \"X 2\"", l_Player.Show("Objective_Obj0"));

        // Two rabbits in a row heading the same way: the one behind waits for the tile ahead.
        sStageInfo l_Stage = OwnStage(36);
        l_Stage.stageObjective = 3;
        // Tiles 2 and 8 are row 2 of columns 0 and 1. After one turn the rabbit from tile 8 is at
        // x 312 (column 2), while the one from tile 2 is still at x 120.
        l_Stage.fieldRabbitInfo[2] = l_Stage.fieldRabbitInfo[8] = (int)RabbitDirectionInfo.GO_RIGHT;
        l_Player = ToStage(0, l_Stage);
        l_Player.Play(Touch(35) + "\nwait 0.5");
        string l_Rabbits = l_Player.Show("RabbitManager");
        Assert.Contains("@120,578", l_Rabbits);
        Assert.Contains("@312,578", l_Rabbits);
    }

    [Fact]
    public void ClearedStageRunsItsCeremonyOpensTheClearPanelAndSavesTheStars()
    {
        GamePlayer l_Player = ToStage(0);
        l_Player.Play(Touch(21, 14, 13, 20, 22, 16, 15) + "\nwait 9");
        string l_Panel = l_Player.Show("Panel_Clear");
        int l_Score = int.Parse(Regex.Match(l_Panel, "Text_ClearScore \"([0-9]+)\"").Groups[1].Value);
        // Stars follow the shown score with integer division: 75 gives 150 / 60 - 1 = 1 star, 90
        // gives 2, and 120 or more gives 3 through the cap.
        int l_Stars = System.Math.Min(3, l_Score * 2 / 60 - 1);
        Assert.Contains("Img_ClearStar" + l_Stars, l_Panel);
        Assert.DoesNotContain("Img_ClearStar" + (l_Stars + 1), l_Panel);
        Shows(l_Panel, "Text_ClearGold \"" + Game.User.NumofGold + "\"", "Btn_ClearMenu", "Btn_ClearRetry");

        l_Player.Play("tap Btn_ClearNext\nwait 4");
        Assert.Contains("Text_Stage \"1\"", l_Player.Show("InGameUIMgr"));

        // A second launch of the same install shows that the stars and the next stage index were
        // written to the save, not only held in memory.
        Game.Launch(fresh: false).Play("wait 6");
        Assert.Equal(l_Stars, Game.User.StageClearInfo[0]);
        Assert.Equal(1, Game.User.CurrentStageIndex);
    }

    [Fact]
    public void FullBoardOpensTheGameOverPanelWhoseRetryAndMenuWork()
    {
        GamePlayer l_Player = ToStage(0, OwnStage(2));
        // With only tiles 0 and 1 open, two placements fill the board and the game-over panel
        // opens; Retry reloads the stage with tile 0 empty again.
        l_Player.Play(Touch(0, 1));
        Assert.Contains("Btn_GameOverRetry", l_Player.Show("Panel_GameOver"));

        l_Player.Play("tap Btn_GameOverRetry\nwait 4");
        Assert.Contains("Tile_00 [Empty]", l_Player.Show("Tiles"));

        l_Player.Play(Touch(0, 1) + "\ntap Btn_GameOverMenu\nwait 2");
        Assert.Equal("[Scene] MainMenu loaded", Game.Log.FindLast(l => l.StartsWith("[Scene]")));
    }

    [Fact]
    public void InGameOptionsSaveTheSoundAndQuitStageAsksAndReturnsToTheMenu()
    {
        GamePlayer l_Player = ToStage(0);
        // Back closes the options without changes, and the touch that follows still places an
        // object.
        l_Player.Play("tap Btn_Option\nback" + Touch(21));
        Assert.Contains("Tile_21 [Nature_2]", l_Player.Show("Tiles"));

        l_Player.Play("tap Btn_Option\ntap Toggle_BGMSound\ntap Btn_OptionConfirm\nwait 2");
        Assert.False(Game.User.IsBGMSoundOn);
        Assert.Contains("<PlayTheme stopped>", l_Player.Show("SoundPlayer"));

        l_Player.Play("back");
        Assert.Contains(Text("InGame_Message_IGUI_QuitStage"), l_Player.Show("Pnl_Message"));
        // Btn_No keeps the stage running: the touch on tile 14 still places an object.
        l_Player.Play("tap Btn_No\nwait 1" + Touch(14));
        Assert.Contains("Tile_14 [Nature_1]", l_Player.Show("Tiles"));

        l_Player.Play("tap Btn_QuitStage\ntap Btn_Yes\nwait 1");
        Assert.Equal("[Scene] MainMenu loaded", Game.Log.FindLast(l => l.StartsWith("[Scene]")));
    }

    [Fact]
    public void TutorialGivesItsScriptedObjectsMessagesAndArrowsToItsEnd()
    {
        GamePlayer l_Player = ToStage(5);
        // Tutorial stage 5 scripts the next object, City_1, and places the arrow at x 504, column
        // 4 in Touch's layout.
        Shows(l_Player.Show(), Text("TutorialMsg_6_1"), "Img_NextObj [City_1]", "TutorialArrow [TutorialArrow] @504,6");

        l_Player.Play(Touch(13, 27, 28, 21));
        Shows(l_Player.Show(), "Tile_13 [Empty]", "Tile_21 [City_2]", Text("TutorialMsg_6_4"), "Img_NextObj [City_2]", "TutorialArrow [TutorialArrow] @408,7");

        l_Player.Play(Touch(22, 27, 20));
        string l_Screen = l_Player.Show();
        Shows(l_Screen, "Tile_20 [City_4]", Text("TutorialMsg_6_7"));
        Assert.DoesNotContain("TutorialArrow [TutorialArrow]", l_Screen);

        l_Player.Play(Touch(35));
        Assert.DoesNotContain("Panel_Tutorial", l_Player.Show("InGameUIMgr"));
    }
}
