/*
 * What one board tile holds. A value type: the board is an array of them, copied by value.
 */
public struct sTile
{
    public int onTileObj;
    public int specialObjChecker;
    public int distrupterType;
    public int distrupterLv;
    public int developTileType;
    public int developTileLv;
    public int deactivatedTile;
    public RabbitDirectionInfo rabbit;

    /// <summary>
    /// Sets every field to 0 and rabbit to NO_RABBIT. sTile is a struct, so this clears only the
    /// instance it is called on: call it on the board array element itself, because calling it on a
    /// copy leaves the board unchanged.
    /// </summary>
    public void Clear()
    {
        onTileObj = 0;
        specialObjChecker = 0;
        distrupterType = 0;
        distrupterLv = 0;
        developTileType = 0;
        developTileLv = 0;
        deactivatedTile = 0;
        rabbit = RabbitDirectionInfo.NO_RABBIT;
    }

    /// <summary>
    /// Copies the eight fields one by one. p_Tile arrives as a copy, so the result is the same as
    /// assigning the whole struct.
    /// </summary>
    public void CopyTile(sTile p_Tile)
    {
        onTileObj = p_Tile.onTileObj;
        specialObjChecker = p_Tile.specialObjChecker;
        distrupterType = p_Tile.distrupterType;
        distrupterLv = p_Tile.distrupterLv;
        developTileType = p_Tile.developTileType;
        developTileLv = p_Tile.developTileLv;
        deactivatedTile = p_Tile.deactivatedTile;
        rabbit = p_Tile.rabbit;
    }
}
