/*
 * Open/close state of a sliding panel (PanelObjectiveNotice).
 */
public enum PanelOCStatus
{
    CLOSED,
    OPENING,
    OPEN,
    CLOSING,
}
