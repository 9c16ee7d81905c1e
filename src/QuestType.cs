/*
 * Quest kinds and the results of quest checks. The first 25 quest types are the ones
 * QuestManager picks from at random after the tutorial quests (its goal table has 25 entries).
 */
public enum QuestType
{
    STAGE_CLEAR,
    TIME_PASS,
    BONUSRUN,
    OBJ_CITY_1,
    OBJ_CITY_2,
    OBJ_CITY_3,
    OBJ_CITY_4,
    OBJ_NATURE_1,
    OBJ_NATURE_2,
    OBJ_NATURE_3,
    TRAP,
    DEVTILE_STONE,
    DEVTILE_STEEL,
    DEVTILE_WASTELAND,
    ESCAPE_RABBIT,
    SEE_ADS,
    USE_COUPON,
    CONTINUE,
    GO_TO_HUB,
    DIST_ZOMBIE,
    DIST_GHOST,
    DIST_ZUKANZOMBIE,
    DIST_ITEM,
    DIST_METEOR,
    DIST_EARTH,

    OBJ_CITY_5,
    OBJ_NATURE_4,
    OBJ_NATURE_5,
    SPOBJ_CITY_2,
    SPOBJ_CITY_3,
    SPOBJ_NATURE_2,
    SPOBJ_NATURE_3,
    USEITEM_ENGINEER,
    USEITEM_EXCAVATOR,
    USEITEM_MAGICIAN,
    DIST_DESERT,
    DIST_FLOOD,
}

public enum QuestCheckResult
{
    NOT_CURRENT_QUEST,
    CHECKED_OK,
    CHECKED_N_COMPLETED,
}

public enum QuestTimePassCalcResult
{
    NO_CHANGE,
    TICK_INCREASED,
    QUEST_COMPLETED,
}

/// <summary>
/// In the order of QuestManager.m_Prob_Reward.
/// </summary>
public enum QuestReward
{
    GOLD_200,
    GOLD_500,
    GOLD_1000,
    ENGINEER_1,
    EXCAVATOR_1,
    MAGICIAN_1,
    ENGINEER_2,
    EXCAVATOR_2,
    MAGICIAN_2,
}

public enum QuestSceneType
{
}
