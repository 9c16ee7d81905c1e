/*
 * Stage objectives, as sStageInfo.stageObjective gives them.
 */
public enum ObjectiveType
{
    OBJTYPE_BUILDTILE = 0,
    OBJTYPE_CLEARDEVTILE = 1,
    OBJTYPE_CLEARDISTRUBTER = 2,
    OBJTYPE_ESCAPERABBITS = 3,
}
