/*
 * Drives QuestManager directly after a launch, without the menu. NextDrawBetween seeds
 * UnityEngine.Random so that the manager's next Random.value falls in a chosen band, which picks
 * the quest type or reward under test.
 */
using UnityEngine;
using Xunit;

public class QuestTests
{
    // Seeds Random so that its next value lies between the two.
    static void NextDrawBetween(float p_From, float p_To)
    {
        // Tries seeds from 0 upward until a seed's first value lies strictly inside the bounds,
        // then seeds with it again so that this value is the next one drawn.
        int l_Seed = 0;
        for (; ; l_Seed++)
        {
            Random.InitState(l_Seed);
            float l_Draw = Random.value;
            if (l_Draw > p_From && l_Draw < p_To) break;
        }
        Random.InitState(l_Seed);
    }

    [Fact]
    public void AnotherQuestTypeIsNotCurrentAndNotCounted()
    {
        Game.Launch().Play("wait 6");
        QuestManager l_Quest = QuestManager.GetInstance();
        // Any type other than the current one; checking it must change nothing.
        QuestType l_Other = l_Quest.GetCurrentQuestType() == QuestType.SEE_ADS ? QuestType.STAGE_CLEAR : QuestType.SEE_ADS;
        int l_Before = l_Quest.GetCurrentQuestQuantity();

        Assert.Equal(QuestCheckResult.NOT_CURRENT_QUEST, l_Quest.RequestQuestCheck(l_Other));
        Assert.Equal(l_Before, l_Quest.GetCurrentQuestQuantity());
    }

    [Fact]
    public void TimePassQuestCountsFromItsOwnStart()
    {
        Game.Launch().Play("wait 6");
        QuestManager l_Quest = QuestManager.GetInstance();
        // A quest past the tutorial ones, four done when the game starts.
        Game.User.QuestSerial = 20;
        Game.User.QuestType = QuestType.STAGE_CLEAR;
        Game.User.QuestQuantity = 4;
        // Init runs after the saved user is changed, so the manager starts from these values.
        l_Quest.Init();
        // TIME_PASS takes the draws from 0.04 to 0.08.
        NextDrawBetween(0.045f, 0.075f);

        l_Quest.SetupNewQuest();

        Assert.Equal(QuestType.TIME_PASS, l_Quest.GetCurrentQuestType());
        Assert.Equal(QuestTimePassCalcResult.NO_CHANGE, l_Quest.CalcCurrentTimePass());
        Assert.Equal(0, l_Quest.GetCurrentQuestQuantity());
    }

    [Fact]
    public void ExcavatorRewardGoesToTheExcavators()
    {
        Game.Launch().Play("wait 6");
        QuestManager l_Quest = QuestManager.GetInstance();
        // Checks the current quest until it completes, whatever its goal count.
        while (l_Quest.RequestQuestCheck(l_Quest.GetCurrentQuestType()) != QuestCheckResult.CHECKED_N_COMPLETED) { }
        // The reward is drawn by Random.value; EXCAVATOR_1 takes the draws from 0.57 to 0.77.
        NextDrawBetween(0.58f, 0.76f);

        l_Quest.QuestCompletion();

        UserInfo l_Info = UserInfoManager.GetInstance().GetUserInfo();
        Assert.Equal(1, l_Info.NumofItem_Excavator);
        Assert.Equal(0, l_Info.NumofItem_Engineer);
    }
}
