/*
 * One stage as the stage data file gives it. Per-tile arrays have 36 entries, index = y + 6 * x
 * (x the column from the left, y the row from the bottom).
 */
using System;

[Serializable]
public struct sStageInfo
{
    public int stageNumber;
    /// <summary>
    /// ObjectiveType: 0 build the goal objects, 1 clear the dev tiles, 2 clear the disrupters,
    /// 3 rabbits escape.
    /// </summary>
    public int stageObjective;
    /// <summary>
    /// Goal object kinds (0 = empty slot) and their counts, 4 each.
    /// </summary>
    public int[] goalObj;
    public int[] goalObjNum;
    /// <summary>
    /// Chance of a normal object, engineer, excavator, magician (4).
    /// </summary>
    public float[] probAppear;
    /// <summary>
    /// Chance of normal object k + 1 for k = 0..31 (32).
    /// </summary>
    public float[] probObjAppear;
    public int[] deactivatedTileInfo;
    public int[] defaultObjType;
    public int[] distrupterType;
    public int[] distrupterLv;
    public int[] devTileType;
    public int[] devTileLv;
    /// <summary>
    /// RabbitDirectionInfo by tile.
    /// </summary>
    public int[] fieldRabbitInfo;
    public int[] sideRabbitInfo;
    public int maxDistrupterLv;
    /// <summary>
    /// Chance of a disrupter doing nothing, levelling up, spreading (3).
    /// </summary>
    public float[] probDistrupterAction;
    /// <summary>
    /// Score the stars are measured by.
    /// </summary>
    public int standardClearTurn;
    public int tutorialCode;
}
