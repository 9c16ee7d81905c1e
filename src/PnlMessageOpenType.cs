/*
 * How the message panel is open (Pnl_Message).
 */
public enum PnlMessageOpenType
{
    CLOSED = 0,
    YNBOX,
    OKBOX,
}
