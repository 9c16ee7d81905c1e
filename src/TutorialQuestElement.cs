/*
 * One entry of QuestManager's tutorial quest table: the quest kind and how many make it complete.
 */
public struct TutorialQuestElement
{
    public QuestType Type;
    public int GoalQuantity;
}
