using UnityEngine;
using Xunit;

public class QuestTests
{
    [Fact]
    public void AnotherQuestTypeIsNotCurrentAndNotCounted()
    {
        Game.Launch().Play("wait 6");
        QuestManager l_Quest = QuestManager.GetInstance();
        QuestType l_Other = l_Quest.GetCurrentQuestType() == QuestType.SEE_ADS ? QuestType.STAGE_CLEAR : QuestType.SEE_ADS;
        int l_Before = l_Quest.GetCurrentQuestQuantity();

        Assert.Equal(QuestCheckResult.NOT_CURRENT_QUEST, l_Quest.RequestQuestCheck(l_Other));
        Assert.Equal(l_Before, l_Quest.GetCurrentQuestQuantity());
    }

    [Fact]
    public void ExcavatorRewardGoesToTheExcavators()
    {
        Game.Launch().Play("wait 6");
        QuestManager l_Quest = QuestManager.GetInstance();
        while (l_Quest.RequestQuestCheck(l_Quest.GetCurrentQuestType()) != QuestCheckResult.CHECKED_N_COMPLETED) { }
        // The reward is drawn by Random.value; EXCAVATOR_1 takes the draws from 0.57 to 0.77.
        int l_Seed = 0;
        for (; ; l_Seed++)
        {
            Random.InitState(l_Seed);
            float l_Draw = Random.value;
            if (l_Draw > 0.58f && l_Draw < 0.76f) break;
        }
        Random.InitState(l_Seed);

        l_Quest.QuestCompletion();

        UserInfo l_Info = UserInfoManager.GetInstance().GetUserInfo();
        Assert.Equal(1, l_Info.NumofItem_Excavator);
        Assert.Equal(0, l_Info.NumofItem_Engineer);
    }
}
