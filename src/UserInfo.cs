/*
 * The saved user: gold, items, stage progress and stars, settings, the daily login record and the
 * current quest. UserInfoManager saves and loads it as XML; a new one starts with the defaults of
 * the constructor (no language chosen yet, sound and push on, first stage, no gold).
 */
using System;

public class UserInfo
{
    public int NumofGold;
    public int NumofItem_Engineer;
    public int NumofItem_Excavator;
    public int NumofItem_Magician;

    /// <summary>
    /// Highest stage index opened for play; 0 is the first stage.
    /// </summary>
    public int CurrentStageIndex;
    /// <summary>
    /// Stars (0 to 3) by stage index.
    /// </summary>
    public int[] StageClearInfo;

    /// <summary>
    /// Number of days the daily bonus was given, and the day it was last given.
    /// </summary>
    public int DailyLoginNum;
    public DateTime LastDailyLoginDate;

    /// <summary>
    /// Index into the 14-language list of StartUI; 99999 while no language is chosen.
    /// </summary>
    public int SelectedLanguageIndex;
    public bool IsBGMSoundOn;
    public bool IsEffectSoundOn;
    public bool IsPushOn;
    public bool IsStoreLogin;
    public bool IsConfirmTerms;

    public int QuestSerial;
    public QuestType QuestType;
    public int QuestQuantity;

    public UserInfo()
    {
        NumofGold = 0;
        NumofItem_Engineer = 0;
        NumofItem_Excavator = 0;
        NumofItem_Magician = 0;

        CurrentStageIndex = 0;
        StageClearInfo = new int[0];

        DailyLoginNum = 0;
        LastDailyLoginDate = DateTime.MinValue;

        SelectedLanguageIndex = 99999;
        IsBGMSoundOn = true;
        IsEffectSoundOn = true;
        IsPushOn = true;
        IsStoreLogin = true;
        IsConfirmTerms = false;

        QuestSerial = 0;
        QuestType = QuestType.STAGE_CLEAR;
        QuestQuantity = 0;
    }
}
