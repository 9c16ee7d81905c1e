/*
 * Checks the start screen: the device language taken from LANG, the version check and bundle
 * download against a data-server folder, and the Korean terms panel. Each test launches through
 * Game.Launch and reads the log, the screen and the saved user.
 */
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void OfflineStartShowsTheStartButtonInThePlayersLanguageAndLoadsTheMenu()
    {
        GamePlayer l_Player = Game.Launch(lang: "ko_KR.UTF-8");
        l_Player.Play("wait 3.8");
        string l_Loading = l_Player.Show("Canvas");
        // At 3.8 s the loading text shows one dot and there is no start button yet. By 5 s the
        // version check has failed for lack of a server, the device id has gone to both analytics
        // SDKs, and the start button is up.
        Assert.Contains("Text_Loading \"" + LocalizationMgr.GetInstance().GetLocalizedText("Start_Loading_1") + ".\"", l_Loading);
        Assert.DoesNotContain("Btn_Start", l_Loading);

        l_Player.Play("wait 1.2");
        Assert.True(Game.Logged("Error, version file problem"));
        Assert.True(Game.Logged("[Adbrix] Common.setUserId(" + SystemInfo.deviceUniqueIdentifier + ")"));
        Assert.True(Game.Logged("[FirebaseAnalytics] SetUserId(" + SystemInfo.deviceUniqueIdentifier + ")"));
        Assert.Contains("Btn_Start", l_Player.Show("Canvas"));
        Assert.Contains("\"" + LocalizationMgr.GetInstance().GetLocalizedText("Start_Start_Game") + "\"", l_Player.Show("Text_Loading"));
        // A Korean locale selects language 1; a locale without text falls back to 0, as the next
        // test shows.
        Assert.Equal(1, UserInfoManager.GetInstance().GetUserInfo().SelectedLanguageIndex);

        l_Player.Play("tap Btn_Start\nwait 3");
        Assert.True(Game.Logged("[Scene] MainMenu loaded"));
    }

    [Fact]
    public void DeviceLanguageWithoutTextStartsInEnglish()
    {
        GamePlayer l_Player = Game.Launch(lang: "fr_FR.UTF-8");
        l_Player.Play("wait 6");
        Assert.Equal(0, UserInfoManager.GetInstance().GetUserInfo().SelectedLanguageIndex);
        Assert.Contains("Btn_Start", l_Player.Show("Canvas"));
    }

    [Fact]
    public void FirstStartDownloadsTheUpdateAndTheNextFindsItCurrent()
    {
        Game.Launch(server: true).Play("wait 7");
        Assert.True(Game.Logged("Launguage bundle download success"));
        Assert.True(Game.Logged("Stagedata bundle download success"));
        Assert.True(File.Exists(Path.Combine(Game.SaveDir, "Assets/Donwloads/languagepack.bundle")));
        Assert.True(LocalizationMgr.GetInstance().CheckLanguageSupported(2));

        // A server without the version file keeps the version received before.
        GamePlayer l_Player = Game.Launch(fresh: false);
        // Launch has just cleared the variable, so it is set after Launch. The save folder then
        // acts as a server without a version file, and the game reads the variable during the
        // wait.
        Environment.SetEnvironmentVariable("GAME_DATA_SERVER", Game.SaveDir);
        l_Player.Play("wait 7");
        Assert.True(Game.Logged("Error, version file problem.404"));

        Game.Launch(fresh: false, server: true).Play("wait 7");
        // With the version kept from the first start, the third launch finds the server's version
        // current and downloads nothing.
        Assert.True(Game.Logged("Current version : 1"));
        Assert.False(Game.Logged("BundleDownloader - start"));
    }

    [Fact]
    public void KoreanFirstStartAsksForTheTermsUntilBothAreConfirmed()
    {
        GamePlayer l_Player = Game.Launch(lang: "ko_KR.UTF-8");
        l_Player.Play("wait 6\ntap Btn_PrivacyStatementLink\ntap Btn_PrivacyStatementConfirm");
        Assert.True(Game.Logged("[OpenURL] http://policy.publisher.example/policy/privacy_ko.html"));
        // Confirming only the privacy statement leaves the terms panel up. Both confirmations are
        // needed, and the next launch remembers them.
        Assert.Contains("Pnl_Terms", l_Player.Show("Canvas"));

        l_Player.Play("tap Btn_TermOfUseConfirm");
        Assert.DoesNotContain("Pnl_Terms", l_Player.Show("Canvas"));

        l_Player = Game.Launch(fresh: false, lang: "ko_KR.UTF-8");
        l_Player.Play("wait 6");
        Assert.DoesNotContain("Pnl_Terms", l_Player.Show("Canvas"));
    }
}
