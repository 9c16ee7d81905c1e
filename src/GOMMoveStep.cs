/*
 * Step of a goal object marker's flight (GoalObjMarker).
 */
public enum GOMMoveStep
{
    NO_ACTION,
    DROPPING,
    RISING,
    LANDING,
}
