/*
 * Tests that drive the game through launches and check user data kept by UserInfoManager and stage
 * data read by StageFileLoader. Each test starts with Game.Launch() and the "wait 6" play step
 * before reading the singletons, and the first test relaunches with fresh: false to check that
 * values set before Save() come back.
 */
using UnityEngine;
using Xunit;

public class UserDataTests
{
    [Fact]
    public void PlayerDataSurvivesSaveAndLoadThroughTheGameFile()
    {
        Game.Launch().Play("wait 6");
        UserInfoManager l_Mgr = UserInfoManager.GetInstance();
        l_Mgr.IncreaseNumOfGold(350);
        l_Mgr.AddNumofItem_Excavator(2);
        l_Mgr.SetPlayStageIndex(0);
        l_Mgr.SetPlayStageClearInfo(3);
        l_Mgr.SetIsBGMSoundOn(false);
        l_Mgr.SetSelectedLanguageIndex(1);
        l_Mgr.SetNewQuest(QuestType.SEE_ADS);
        l_Mgr.IncreaseQuestQuantity();
        l_Mgr.Save();

        // Relaunching without fresh state is what makes these asserts test loading, and each
        // expected value mirrors a setter above; for example, one IncreaseQuestQuantity call after
        // SetNewQuest gives a quantity of 1.
        Game.Launch(fresh: false).Play("wait 6");
        UserInfo l_Info = UserInfoManager.GetInstance().GetUserInfo();
        Assert.Equal(350, l_Info.NumofGold);
        Assert.Equal(2, l_Info.NumofItem_Excavator);
        Assert.Equal(3, l_Info.StageClearInfo[0]);
        Assert.False(l_Info.IsBGMSoundOn);
        Assert.Equal(1, l_Info.SelectedLanguageIndex);
        Assert.Equal(QuestType.SEE_ADS, UserInfoManager.GetInstance().GetQuestType());
        Assert.Equal(1, UserInfoManager.GetInstance().GetQuestQuantity());
    }

    [Fact]
    public void GoldIsNotTakenWhenShort()
    {
        Game.Launch().Play("wait 6");
        UserInfoManager l_Mgr = UserInfoManager.GetInstance();
        l_Mgr.IncreaseNumOfGold(100);
        // Taking 101 from 100 must fail and leave the balance untouched, while taking exactly 100
        // succeeds and reaches 0, so an equal amount counts as enough.
        Assert.False(l_Mgr.DecreaseNumOfGold(101));
        Assert.Equal(100, l_Mgr.GetUserInfo().NumofGold);
        Assert.True(l_Mgr.DecreaseNumOfGold(100));
        Assert.Equal(0, l_Mgr.GetUserInfo().NumofGold);
    }

    [Fact]
    public void DailyLoginIsGrantedOnceADay()
    {
        Game.Launch().Play("wait 6");
        UserInfoManager l_Mgr = UserInfoManager.GetInstance();
        Assert.True(l_Mgr.GetIsEnableDailyLogin());
        l_Mgr.SetDailyLogin();
        Assert.False(l_Mgr.GetIsEnableDailyLogin());
        Assert.Equal(1, l_Mgr.GetUserInfo().DailyLoginNum);
    }

    [Fact]
    public void StageFileLoaderAnswersForTheStagesItRead()
    {
        Game.Launch().Play("wait 6");
        StageFileLoader l_Loader = StageFileLoader.GetInstance();
        l_Loader.Init();
        int l_Count = l_Loader.GetStageCount();
        Assert.True(l_Count > 0);
        // Valid indexes run from 0 to count - 1, so count itself must be reported as missing.
        Assert.True(l_Loader.DoesStageExist(l_Count - 1));
        Assert.False(l_Loader.DoesStageExist(l_Count));
        sStageInfo l_First = l_Loader.GetStageDataByIndex(0);
        Assert.Equal(0, l_First.stageNumber);
        Assert.Equal(36, l_First.defaultObjType.Length);
    }
}
