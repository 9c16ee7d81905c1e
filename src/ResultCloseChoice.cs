/*
 * The player's choice on a result panel, as InGameUIMgr takes it (0 menu, 1 retry).
 */
public enum ResultCloseChoice
{
    BACKTO_MENU = 0,
    RETRY_STAGE = 1,
}
