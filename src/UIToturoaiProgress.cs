/*
 * Steps of the in-game UI tutorial (InGameUIMgr) and where its arrow points.
 */
public enum UIToturoaiProgress
{
    START_PROGRESS,
    EVOHELPER_OPEN,
    EVOHELPER_CLOSE,
}

public enum TutorialArrowPosType
{
    GOALOBJ_1,
}
