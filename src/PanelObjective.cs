/*
 * Slots of the objective notice panel: ONE is the first goal object slot and ALL the number of
 * slots (PanelObjectiveNotice).
 */
public class PanelObjective
{
    public enum PanelObject
    {
        ONE = 0,
        ALL = 4,
    }
}
