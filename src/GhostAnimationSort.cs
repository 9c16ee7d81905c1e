/*
 * State of the ghost animation on a map tile (OnMapTile).
 */
public enum GhostAnimationSort
{
    NOTHING,
    WAITING_SB,
    STANDBY,
    DOWNING,
    DYING,
}
