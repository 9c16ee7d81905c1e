/*
 * Checks the main menu, reached through the start screen on a fresh or a kept install. ToMenu
 * launches, waits out the start screen and taps Btn_Start. On a fresh install the daily bonus
 * panel opens over the menu, so most tests close it first with Btn_TodayBonusClose. Results come
 * from the show output, the game log and the saved user.
 */
using Host;
using UnityEngine;
using Xunit;

public class MenuTests
{
    static GamePlayer ToMenu(bool fresh = true)
    {
        GamePlayer l_Player = Game.Launch(fresh);
        l_Player.Play("wait 6\ntap Btn_Start\nwait 5");
        return l_Player;
    }

    [Fact]
    public void MenuShowsTheGoldTheThemeAndTheStageListWithTheFirstStageCurrent()
    {
        GamePlayer l_Player = ToMenu();
        string l_Screen = l_Player.Show();
        Assert.Contains("<MainTheme playing>", l_Screen);
        Assert.Contains("Text_Gold \"0\"", l_Screen);
        Assert.Contains("MissionBtn_0 [level_button]", l_Screen);
        // Only stage 0 is open on a new install; stage 1's button is not interactable and shows
        // its blind panel image.
        Assert.Contains("MissionBtn_1 (not interactable) [Stage_panel_01_blind]", l_Screen);
    }

    [Fact]
    public void ChoosingAStageShowsTheLoadingPanelAndLoadsTheInGameScenes()
    {
        GamePlayer l_Player = ToMenu();
        l_Player.Play("tap Btn_TodayBonusClose\nwait 1\ntap MissionBtn_0");
        // The loading panel is up straight after the tap, and one second later both in-game scenes
        // have been loaded.
        Assert.Contains("Pnl_Loading", l_Player.Show("Canvas"));
        l_Player.Play("wait 1");
        Assert.True(Game.Logged("[Scene] InGameUI loaded"));
        Assert.True(Game.Logged("[Scene] InGamePlay loaded"));
    }

    [Fact]
    public void FirstStartOfTheDayStampsTheDayAndGrantsItsRewardOnce()
    {
        GamePlayer l_Player = Game.Launch();
        l_Player.Play("wait 6\ntap Btn_Start\nwait 3");
        string l_Bonus = l_Player.Show("Pnl_TodayBonus");
        // The first stamp is shown and the close button stays locked at first; two seconds later
        // it can be tapped.
        Assert.Contains("Img_Stamp_0", l_Bonus);
        Assert.Contains("Btn_TodayBonusClose (not interactable)", l_Bonus);
        l_Player.Play("wait 2");
        Assert.DoesNotContain("not interactable", l_Player.Show("Btn_TodayBonusClose"));
        Assert.Equal(2, Game.User.NumofItem_Engineer);
        Assert.Equal(1, Game.User.DailyLoginNum);

        // A second launch of the same install on the same day shows no bonus panel and grants
        // nothing more.
        l_Player = ToMenu(fresh: false);
        Assert.DoesNotContain("Pnl_TodayBonus", l_Player.Show("Canvas"));
        Assert.Equal(1, Game.User.DailyLoginNum);
        Assert.Equal(2, Game.User.NumofItem_Engineer);
    }

    [Fact]
    public void FreeGoldPlaysAnAdAddsGoldAndLocksTheButtonWithACountdown()
    {
        GamePlayer l_Player = ToMenu();
        l_Player.Play("tap Btn_TodayBonusClose\nwait 1\ntap Btn_FreeGold\nwait 1");
        // The ad adds 200 gold, and the locked button then shows its remaining time as m:ss.
        Assert.Equal(200, Game.User.NumofGold);
        string l_Button = l_Player.Show("Btn_FreeGold");
        Assert.Contains("(not interactable)", l_Button);
        Assert.Matches("Text_FGTime \"[0-9]:[0-5][0-9]\"", l_Button);
    }

    [Fact]
    public void GoldShopPurchaseIsUnpaidAndItsAdAddsGold()
    {
        GamePlayer l_Player = ToMenu();
        l_Player.Play("tap Btn_TodayBonusClose\nwait 1\ntap Btn_GoldShop\ntap Btn_BuyGold_0\nwait 1");
        // Tapping a gold pack adds no gold; only the ad does.
        Assert.Equal(0, Game.User.NumofGold);
        l_Player.Play("tap Btn_SeeAd\nwait 1");
        Assert.Equal(200, Game.User.NumofGold);
    }

    [Fact]
    public void OptionsSaveTheTogglesStopTheMusicAndPrintTheirLinks()
    {
        GamePlayer l_Player = ToMenu();
        l_Player.Play("tap Btn_TodayBonusClose\nwait 1\ntap Btn_Option\nwait 1\ntap Toggle_BGM\ntap Btn_OptionOK\nwait 3");
        Assert.False(Game.User.IsBGMSoundOn);
        Assert.Contains("<MainTheme stopped>", l_Player.Show("SoundPlayer"));

        // Each tap flips the sign-in, so the text after the first tap differs from the text after
        // the second. After a third tap, the reopened options show LOGIN, the signed-out state
        // AchievementsSignInFirstWhenSignedOut reaches with one tap.
        l_Player.Play("tap Btn_Option\nwait 1\ntap Toggle_Login");
        string l_Logged = l_Player.Show("Text_Login");
        l_Player.Play("tap Toggle_Login");
        Assert.NotEqual(l_Logged, l_Player.Show("Text_Login"));
        l_Player.Play("tap Toggle_Login\ntap Btn_OptionClose\ntap Btn_Option\nwait 1");
        Assert.Contains("\"LOGIN\"", l_Player.Show("Text_Login"));

        l_Player.Play("tap Btn_MoreGame\ntap Btn_Review");
        // The log starts empty at each launch, so one OpenURL line is expected per link.
        Assert.Equal(2, Game.Log.FindAll(l => l.StartsWith("[OpenURL]")).Count);
    }

    [Fact]
    public void ChosenLanguageSwitchesTheTextAndIsKeptAndOneWithoutTextIsRefused()
    {
        GamePlayer l_Player = ToMenu();
        l_Player.Play("tap Btn_TodayBonusClose\nwait 1\ntap Btn_Option\nwait 1\ntap Btn_Language\ntap Language_1\ntap Btn_LanguageOK");
        Assert.Equal(1, Game.User.SelectedLanguageIndex);
        Assert.Contains(LocalizationMgr.GetInstance().GetLocalizedText("MainMenu_Btn_Free"), l_Player.Show("Btn_FreeGold"));

        l_Player.Play("tap Btn_Language\ntap Language_2\ntap Btn_LanguageOK");
        // Language 2 has no text here (StartTests finds it supported only after the bundle
        // download), so a message is shown and the index stays 1; the choice of 1 also survives a
        // relaunch.
        Assert.Contains("Btn_Ok", l_Player.Show("Pnl_Message"));
        Assert.Equal(1, Game.User.SelectedLanguageIndex);

        ToMenu(fresh: false);
        Assert.Equal(1, Game.User.SelectedLanguageIndex);
    }

    [Fact]
    public void AchievementsSignInFirstWhenSignedOut()
    {
        GamePlayer l_Player = ToMenu();
        l_Player.Play("tap Btn_TodayBonusClose\nwait 1\ntap Btn_Option\nwait 1\ntap Toggle_Login\ntap Btn_OptionClose");
        Assert.False(Singleton<SocialClient>.Instance.IsLogin);
        l_Player.Play("tap Btn_Achievements\nwait 1");
        Assert.True(Singleton<SocialClient>.Instance.IsLogin);
        Assert.True(Game.Logged("[PlayGames] Achievements"));
    }

    [Fact]
    public void AdAdvancesASeeAdsQuestAndACompletedQuestShowsItsRewardThenTheNext()
    {
        GamePlayer l_Player = ToMenu();
        QuestManager l_Quest = QuestManager.GetInstance();
        while (l_Quest.GetCurrentQuestType() != QuestType.SEE_ADS) l_Quest.SetupNewQuest();
        int l_Serial = l_Quest.GetCurrentQuestSerial();
        for (int i = 1; i < l_Quest.GetCurrentQuestGoalQuantity(); i++) l_Quest.RequestQuestCheck(QuestType.SEE_ADS);
        l_Player.Play("tap Btn_TodayBonusClose\nwait 1\ntap Btn_FreeGold\nwait 5");
        Assert.Contains("Btn_Ok", l_Player.Show("Pnl_Message"));

        l_Player.Play("tap Btn_Ok\nwait 1");
        // Confirming the reward message moves on to the next quest, both in the manager and in the
        // saved user.
        Assert.Equal(l_Serial + 1, l_Quest.GetCurrentQuestSerial());
        Assert.Equal(l_Serial + 1, Game.User.QuestSerial);
    }

    [Fact]
    public void BackAndTheQuitPanelAskBeforeQuitting()
    {
        GamePlayer l_Player = ToMenu();
        l_Player.Play("tap Btn_TodayBonusClose\nwait 1\nback");
        Assert.Contains("Btn_Yes", l_Player.Show("Pnl_Message"));
        l_Player.Play("tap Btn_No\ntap Btn_Quit");
        // Btn_No closes the back message, and Btn_Quit only opens a confirmation; the player
        // finishes on Btn_QuitConfirm.
        Assert.False(l_Player.Finished);
        l_Player.Play("tap Btn_QuitConfirm");
        Assert.True(l_Player.Finished);
    }

    [Fact]
    public void PauseRegistersTheDailyBonusPushAndResumeClearsIt()
    {
        GamePlayer l_Player = ToMenu();
        l_Player.Play("pause");
        // Pausing logs the registration of the daily bonus push, and resuming logs its
        // cancellation.
        Assert.True(Game.Logged("SetNormalClientPushEvent"));
        l_Player.Play("resume");
        Assert.True(Game.Logged("cancelClientPushEvent"));
    }
}
