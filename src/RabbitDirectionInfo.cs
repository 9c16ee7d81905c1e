/*
 * Rabbit kinds on a tile (NO_RABBIT = 0 is an empty tile, as stage data gives them) and a
 * rabbit's state.
 */
public enum RabbitDirectionInfo
{
    NO_RABBIT = 0,
    GO_LEFT,
    GO_RIGHT,
}

public enum RabbitStatus
{
    NONE,
    STANDBY,
    MOVING,
    GOAL,
}
