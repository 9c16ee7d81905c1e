/*
 * Keeps the saved user (UserInfo) on one persistent instance. Init loads it from the save file or
 * starts a new one, Save writes it back; most setters only change the data in memory, so callers
 * save when they want it kept (a new quest and the store login are saved at once, as no caller
 * saves them). The stage being played is held here for the scenes that follow the menu and is not
 * saved.
 */
using System;

using UnityEngine;

public class UserInfoManager : MonoBehaviour {

    private static UserInfoManager instance;

    private const string FILENAME_USERINFO = "UserInfo.xml";

    private UserInfo m_UserInfo;
    private int m_PlayStageIndex = 0;

    void Awake()
    {
        // 싱글톤 하나만 유지
        if (instance != this && instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
    }

    // The store login the player last chose (StartUI logs in again at start when it is set, and the
    // option panel shows it) is kept from every login or logout result.
    void OnEnable()
    {
        SocialClient.LoginResult += SetIsStoreLogin;
    }

    void OnDisable()
    {
        SocialClient.LoginResult -= SetIsStoreLogin;
    }

    public static UserInfoManager GetInstance()
    {
        return instance;
    }

    //-------------------------------------------------------
    public void Init()
    {
        m_UserInfo = (UserInfo)XMLManager.LoadDataByExternalPath(FILENAME_USERINFO, typeof(UserInfo));

        if (m_UserInfo == null)
        {
            Debug.Log("No saved user. New user created.");
            m_UserInfo = new UserInfo();
        }
    }

    public void Save()
    {
        XMLManager.SaveData(FILENAME_USERINFO, m_UserInfo);
    }

    public UserInfo GetUserInfo()
    {
        return m_UserInfo;
    }

    //-------------------------------------------------------
    public int GetPlayStageIndex()
    {
        return m_PlayStageIndex;
    }

    public void SetPlayStageIndex(int p_StageIndex)
    {
        m_PlayStageIndex = p_StageIndex;
    }

    /// <summary>
    /// Stars of the stage being played.
    /// </summary>
    public int GetPlayStageClearInfo()
    {
        if (m_PlayStageIndex >= m_UserInfo.StageClearInfo.Length)
        {
            return 0;
        }

        return m_UserInfo.StageClearInfo[m_PlayStageIndex];
    }

    public void SetPlayStageClearInfo(int p_NumOfStar)
    {
        if (m_PlayStageIndex >= m_UserInfo.StageClearInfo.Length)
        {
            Array.Resize(ref m_UserInfo.StageClearInfo, m_PlayStageIndex + 1);
        }

        m_UserInfo.StageClearInfo[m_PlayStageIndex] = p_NumOfStar;
    }

    public void IncreseCurrentStageIndex()
    {
        m_UserInfo.CurrentStageIndex++;
    }

    //-------------------------------------------------------
    public void IncreaseNumOfGold(int p_Gold)
    {
        m_UserInfo.NumofGold += p_Gold;
    }

    /// <summary>
    /// Takes the gold only when there is enough of it.
    /// </summary>
    /// <returns>false, with no change, when the gold is short</returns>
    public bool DecreaseNumOfGold(int p_Gold)
    {
        if (m_UserInfo.NumofGold < p_Gold)
        {
            return false;
        }

        m_UserInfo.NumofGold -= p_Gold;
        return true;
    }

    //-------------------------------------------------------
    public bool DecreaseNumofItem_Engineer()
    {
        if (m_UserInfo.NumofItem_Engineer <= 0)
        {
            return false;
        }

        m_UserInfo.NumofItem_Engineer--;
        return true;
    }

    public bool DecreaseNumofItem_Excavator()
    {
        if (m_UserInfo.NumofItem_Excavator <= 0)
        {
            return false;
        }

        m_UserInfo.NumofItem_Excavator--;
        return true;
    }

    public bool DecreaseNumofItem_Magician()
    {
        if (m_UserInfo.NumofItem_Magician <= 0)
        {
            return false;
        }

        m_UserInfo.NumofItem_Magician--;
        return true;
    }

    public void AddNumofItem_Engineer(int p_Num)
    {
        m_UserInfo.NumofItem_Engineer += p_Num;
    }

    public void AddNumofItem_Excavator(int p_Num)
    {
        m_UserInfo.NumofItem_Excavator += p_Num;
    }

    public void AddNumofItem_Magician(int p_Num)
    {
        m_UserInfo.NumofItem_Magician += p_Num;
    }

    public void SetNumofItem_Engineer(int p_Num)
    {
        m_UserInfo.NumofItem_Engineer = p_Num;
    }

    public void SetNumofItem_Excavator(int p_Num)
    {
        m_UserInfo.NumofItem_Excavator = p_Num;
    }

    public void SetNumofItem_Magician(int p_Num)
    {
        m_UserInfo.NumofItem_Magician = p_Num;
    }

    //-------------------------------------------------------
    /// <summary>
    /// The daily bonus is given once a calendar day.
    /// </summary>
    public bool GetIsEnableDailyLogin()
    {
        return m_UserInfo.LastDailyLoginDate.Date != DateTime.Now.Date;
    }

    public void SetDailyLogin()
    {
        m_UserInfo.LastDailyLoginDate = DateTime.Now.Date;
        m_UserInfo.DailyLoginNum++;
    }

    //-------------------------------------------------------
    public void SetIsBGMSoundOn(bool p_IsOn)
    {
        m_UserInfo.IsBGMSoundOn = p_IsOn;
    }

    public void SetIsEffectSoundOn(bool p_IsOn)
    {
        m_UserInfo.IsEffectSoundOn = p_IsOn;
    }

    public void SetIsPushOn(bool p_IsOn)
    {
        m_UserInfo.IsPushOn = p_IsOn;
    }

    private void SetIsStoreLogin(bool p_IsLogin)
    {
        m_UserInfo.IsStoreLogin = p_IsLogin;
        Save();
    }

    public void SetIsConfirmTerms(bool p_IsConfirmed)
    {
        m_UserInfo.IsConfirmTerms = p_IsConfirmed;
    }

    public void SetSelectedLanguageIndex(int p_LanguageIndex)
    {
        m_UserInfo.SelectedLanguageIndex = p_LanguageIndex;
    }

    /// <summary>
    /// Chooses the language from the device's language, as an index into the 14-language list of
    /// StartUI; a language not in the list, or one without text here, gives English.
    /// </summary>
    public void SetSystemLanguange()
    {
        int p_LanguageIndex;

        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:             p_LanguageIndex = 1; break;
            case SystemLanguage.German:             p_LanguageIndex = 2; break;
            case SystemLanguage.French:             p_LanguageIndex = 3; break;
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:  p_LanguageIndex = 4; break;
            case SystemLanguage.ChineseTraditional: p_LanguageIndex = 5; break;
            case SystemLanguage.Portuguese:         p_LanguageIndex = 6; break;
            case SystemLanguage.Spanish:            p_LanguageIndex = 7; break;
            case SystemLanguage.Russian:            p_LanguageIndex = 8; break;
            case SystemLanguage.Japanese:           p_LanguageIndex = 9; break;
            case SystemLanguage.Italian:            p_LanguageIndex = 10; break;
            case SystemLanguage.Czech:              p_LanguageIndex = 11; break;
            case SystemLanguage.Indonesian:         p_LanguageIndex = 12; break;
            case SystemLanguage.Vietnamese:         p_LanguageIndex = 13; break;
            default:                                p_LanguageIndex = 0; break;
        }

        if (!LocalizationMgr.GetInstance().CheckLanguageSupported(p_LanguageIndex))
        {
            p_LanguageIndex = 0;
        }

        m_UserInfo.SelectedLanguageIndex = p_LanguageIndex;
    }

    //-------------------------------------------------------
    public int GetQuestSerial()
    {
        return m_UserInfo.QuestSerial;
    }

    public QuestType GetQuestType()
    {
        return m_UserInfo.QuestType;
    }

    public int GetQuestQuantity()
    {
        return m_UserInfo.QuestQuantity;
    }

    public void SetQuestQuantity(int p_Quantity)
    {
        m_UserInfo.QuestQuantity = p_Quantity;
    }

    public void IncreaseQuestQuantity()
    {
        m_UserInfo.QuestQuantity++;
    }

    /// <summary>
    /// Moves to the next quest serial with the given type and nothing done yet.
    /// </summary>
    public void SetNewQuest(QuestType p_QuestType)
    {
        m_UserInfo.QuestSerial++;
        m_UserInfo.QuestType = p_QuestType;
        m_UserInfo.QuestQuantity = 0;
        // Kept at once: its caller, QuestManager.SetupNewQuest, saves nothing.
        Save();
    }
}
