/*
 * State of a quest moving object (QuestUI).
 */
public enum MQOAniStatus
{
    NULL,
    MOVING,
}
