/*
 * Drives the main menu scene. Awake hides the gold shop, asks for an ad, starts the main theme and
 * makes this object the back-button target. Start loads stage data, sets the localized free-gold
 * labels, refreshes gold and the stage list, and grants any daily login reward. Update runs the
 * one-time fade-in, keeps the free-gold button and its countdown in step with the reward-ad
 * cooldown and ad readiness, and feeds time-pass quests. Handlers open panels and message boxes
 * that report back to this object, and changes to gold are redrawn through SetMoney.
 */
using UnityEngine;
using PrineTo.Mediation.Interface;
using UnityEngine.UI;
using Firebase;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour 
{
	/// <summary>
	/// Set once a stage is chosen, so further taps during loading start no second load.
	/// </summary>
	bool m_IsPlaying = false;
	/// <summary>
	/// Static, so once Start sets it, it stays true across later loads of this scene.
	/// </summary>
	public static bool m_IsStaticInitiated = false;

	public GameObject m_Canvas;

	public Pnl_Message m_Pnl_Message;

    public GameObject m_Panel_FadeOutIn = null;

	/// <summary>
	/// Lets Update start the fade-in on its first frame only.
	/// </summary>
	bool m_IsFaded = false;

	public Pnl_Loading m_Pnl_Loading;

	int m_NumOfStage = 0;

	float m_LastSoundedPosition = 0;

    public GameObject m_MoneyText = null;

	#region Free Gold
	public Button m_Btn_FreeGold;
	public Text m_Text_FreeGold;
	public Text m_Text_FGTime;
	private const float FreeGoldInterval = 180f;
	#endregion

    public LoopScrollRect m_StageScroll;

    public GameObject OptionPanel = null;
    public GameObject QuitPanel = null;
    public Pnl_GoldShop m_Panel_GoldShop = null;

    public Pnl_TodayBonus m_Pnl_TodayBonus = null;
    public GameObject m_AchievementButton;
    public GameObject m_ReaderBoardButton;

    public QuestUI m_QuestUI;

    void Awake ()
    {
        Debug.Log("[TWLog] MainMenu. is Awake.");
        m_IsFaded = false;
        m_IsPlaying = false;
        m_Panel_GoldShop.gameObject.SetActive(false);
        AdsManager.GetInstance().ShowSkippableAdsIfPossible(null);
        SoundPlayer.GetInstance().PlayBGM(PlayingBGMType.MAINTHEME);
        // Back-button presses go to this object's OnBBTCalled until another panel takes the
        // target.
        AndroidBBTMgr.GetInstance().SetCBTarget(this.gameObject, false, false);
    }

    private static MainMenu Instance = null;

    // Use this for initialization
    void Start ()
    {
		Debug.Log("[TWLog] MainMenu. StageFileLoader Init start.");
		// Stage data must be loaded before RefershUI fills the stage list, since stage buttons
		// read counts and data from StageFileLoader.
		StageFileLoader.GetInstance().Init();
		Debug.Log("[TWLog] MainMenu. StageFileLoader Init finished.");

		m_Text_FreeGold.text = LocalizationMgr.GetInstance().GetLocalizedText("MainMenu_Btn_Free");
		m_Text_FGTime.text = LocalizationMgr.GetInstance().GetLocalizedText("MainMenu_Btn_Free_CoolTime");

		m_Panel_GoldShop.gameObject.SetActive(false);

		m_IsStaticInitiated = true;

		// The button starts locked while the cooldown runs. Update unlocks it once the cooldown is
		// over and an ad is ready.
		if (!AdsManager.GetInstance().IsRewardCooltimeOk())
		{
			m_Btn_FreeGold.interactable = false;
		}

		m_QuestUI.SetOwner(this.gameObject);

        RefershUI();

		//Today Bonus
		if(UserInfoManager.GetInstance().GetIsEnableDailyLogin())
		{
			// The day index is read before SetDailyLogin runs. For example, a stored count of 10
			// gives 10 % 7 = 3, which grants 1000 gold.
			int y_DayIndex = UserInfoManager.GetInstance().GetUserInfo().DailyLoginNum % 7;
			UserInfoManager.GetInstance().SetDailyLogin();
			// The bonus panel takes the back button and hands it back in its Close.
			AndroidBBTMgr.GetInstance().SetCBTarget(m_Pnl_TodayBonus.gameObject, true, false);
			m_Pnl_TodayBonus.Open(y_DayIndex);

            // Seven-day reward table. Days 3 and 6 give gold, and the other days give two or four
            // of an item.
            switch(y_DayIndex)
            {
                case 0:
                    UserInfoManager.GetInstance().AddNumofItem_Engineer(2);
                    break;
                case 1:
                    UserInfoManager.GetInstance().AddNumofItem_Excavator(2);
                    break;
                case 2:
                    UserInfoManager.GetInstance().AddNumofItem_Magician(2);
                    break;
                case 3:
                    UserInfoManager.GetInstance().IncreaseNumOfGold(1000);
                    break;
                case 4:
                    UserInfoManager.GetInstance().AddNumofItem_Engineer(4);
                    break;
                case 5:
                    UserInfoManager.GetInstance().AddNumofItem_Magician(4);
                    break;
                case 6:
                    UserInfoManager.GetInstance().IncreaseNumOfGold(2000);
                    break;
            }
            UserInfoManager.GetInstance().Save();
            SetMoney(UserInfoManager.GetInstance().GetUserInfo().NumofGold);
		}
	}
	
	// Update is called once per frame
	void Update ()
    {
		if(false == m_IsFaded)
		{
			m_Panel_FadeOutIn.SetActive(true);
            m_Panel_FadeOutIn.SendMessage("StartFadeIn", this.gameObject);
			m_IsFaded = true;
		}

		// RewardAds CoolTime Calc
		if(!AdsManager.GetInstance().IsRewardCooltimeOk())
		{
			// Remaining cooldown is shown as minutes and zero-padded seconds. For example, 125.7
			// seconds gives 2 and 5, shown as 2:05.
			float y_CoolTimeLeft = AdsManager.GetInstance().GetRewardOKTime() - Time.time;

			if(0 < y_CoolTimeLeft)
			{
				m_Text_FGTime.text = string.Format("{0:0}", (int)(y_CoolTimeLeft / 60)) + ":" + string.Format("{0:00}", (int)(y_CoolTimeLeft % 60));
			}
			else
			{
				// A dash is shown when the cooldown is still flagged as not OK but no time is
				// left.
				m_Text_FGTime.text = "-";
			}
		}
		else
		{
			//Button On, It was Off
			if(!m_Btn_FreeGold.IsInteractable())
			{
				// After the cooldown the button comes back only once an ad is ready. Its label
				// then returns to the localized caption.
				if(AdsManager.GetInstance().IsReadyRewardVideoAds(true))
				{
					m_Text_FGTime.text = LocalizationMgr.GetInstance().GetLocalizedText("MainMenu_Btn_Free_CoolTime");
					m_Btn_FreeGold.interactable = true;	
				}
			}
			else //Button Off, It was On
			{
				// The button locks again if the ad stops being ready while it is enabled.
				if(!AdsManager.GetInstance().IsReadyRewardVideoAds(false))
				{
					m_Btn_FreeGold.interactable = false;
				}
			}
		}

        // Time-pass quests are checked every frame while the menu is open.
        if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.TIME_PASS)
        {
            m_QuestUI.RequestQuestCheck_TimePass();
        }
    }

	private void RefreshUILocText()
	{
		m_Text_FreeGold.text = LocalizationMgr.GetInstance().GetLocalizedText("MainMenu_Btn_Free");
		m_Text_FGTime.text = LocalizationMgr.GetInstance().GetLocalizedText("MainMenu_Btn_Free_CoolTime");
        m_QuestUI.RefreshQuestUI();
	}

    /// <summary>
    /// The back button asks with a yes/no box, and its answer comes back to OnMBYes or OnMBNo.
    /// </summary>
    public void OnBBTCalled()
	{
		SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK, 0.0f);

		m_Pnl_Message.OpenAsYNBox(LocalizationMgr.GetInstance().GetLocalizedText("BBtnMSG_Start_1"), true);
        m_Pnl_Message.SetCallBackReceiver(this.gameObject);
	}

    
     //UI Refresh should be called just after Awake. because some UIs called in Start needs refreshed UI
    void RefershUI()
    {
        UserInfo currentUserData = UserInfoManager.GetInstance().GetUserInfo();

        //Update Screen - Money
        SetMoney(currentUserData.NumofGold);

        // Rebuilds the stage list starting from the first cell.
        m_StageScroll.RefillCells(0);
    }
    void SetMoney(int money)
    {
        Text txt = m_MoneyText.GetComponent<Text>();
        // Zero is set directly because the #,### format turns zero into an empty string. Other
        // amounts get group separators, so 12345 becomes 12,345.
        if(money == 0) {
            txt.text = "0";
        }
        else {
            txt.text = string.Format("{0:#,###}", UserInfoManager.GetInstance().GetUserInfo().NumofGold);
        }
        Debug.Log("SetMoney " + money);
    }

    public void OnMissionSelected(int ID)
	{
        if (!m_IsPlaying)
        {
            m_IsPlaying = true;
            m_Pnl_Loading.Open();
            SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK, 0.0f);

            UserInfoManager.GetInstance().SetPlayStageIndex(ID);
            // Loading InGameUI as a single scene replaces this menu. InGamePlay is then added on
            // top, after the chosen stage index has been stored for those scenes to read.
            SceneManager.LoadScene("InGameUI");
            SceneManager.LoadScene("InGamePlay", LoadSceneMode.Additive);
        }
    }

    public void ONEventNInfiniteWorld()
    {
        //Play Effect
        SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK, 0.0f);
        m_Pnl_Message.OpenAsOkBox(LocalizationMgr.GetInstance().GetLocalizedText("Common_UpdateSoon"), false);
        m_Pnl_Message.SetCallBackReceiver(this.gameObject);
    }

    public void OnClickGoldShop()
    {
        SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK, 0.0f);

		AndroidBBTMgr.GetInstance().SetCBTarget(m_Panel_GoldShop.gameObject, true, false);
		// The shop is given two callbacks, one after a purchase and one after an ad is watched
		// inside the shop.
		m_Panel_GoldShop.Open(OnBuyGold, OnAdOnGoldShop);
    }

    public void OnBuyGold()
    {
        SetMoney(UserInfoManager.GetInstance().GetUserInfo().NumofGold);
        m_Pnl_Message.OpenAsOkBox(LocalizationMgr.GetInstance().GetLocalizedText("Common_GoldBought"), false);
        m_Pnl_Message.SetCallBackReceiver(this.gameObject);
    }

	public void OnAdOnGoldShop()
	{
		// The free-gold button's position is passed to the quest check for an ad watched in the
		// shop too.
		m_QuestUI.RequestQuestCheck(QuestType.SEE_ADS, m_Btn_FreeGold.transform.position);
		SetMoney(UserInfoManager.GetInstance().GetUserInfo().NumofGold);
	}

    public void OnFreeGold()
    {
        SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK, 0.0f);
		// Cooldown and readiness are checked again because Update changes the button only once per
		// frame. The button locks before the ad so it cannot be pressed twice.
		if (AdsManager.GetInstance().IsRewardCooltimeOk() && AdsManager.GetInstance().IsReadyRewardVideoAds(true))
		{
			m_Btn_FreeGold.interactable = false;
			AdsManager.GetInstance().ShowRewardAds(FreeGoldShowResult);
		}
    }

	private void FreeGoldShowResult()
	{
		UserInfo currentUserData = UserInfoManager.GetInstance().GetUserInfo();
        Debug.Log("ShowAdvResult - " + currentUserData.NumofGold);

        // Each rewarded ad gives 200 gold, which is saved at once and then redrawn.
        UserInfoManager.GetInstance().IncreaseNumOfGold(200);

        UserInfoManager.GetInstance().Save();
        SetMoney(UserInfoManager.GetInstance().GetUserInfo().NumofGold);
		m_QuestUI.RequestQuestCheck(QuestType.SEE_ADS, m_Btn_FreeGold.transform.position);
	}

    public void OnOption()
    {
        SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK, 0.0f);
        OptionPanel.SendMessage("OpenOptionPanel");
    }

    public void OnAchievements()
    {
        SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK, 0.0f);
        Singleton<SocialClient>.Instance.ShowAchievementsUI();
    }

    public void OnLeaderboard()
    {
        SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK, 0.0f);
        Singleton<SocialClient>.Instance.ShowLeaderBoardUI();
    }

    public void OnMoreGames()
    {
        SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK, 0.0f);

    }

    public void OnQuit()
    {
        SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK, 0.0f);
        QuitPanel.SetActive(true);
    }

    #region UIMessageReceiver
    /// <summary>
    /// The serial is ignored, so any yes answer quits. The back-button prompt is the only yes/no
    /// box this class opens.
    /// </summary>
    public void OnMBYes(int p_Serial)
    {
        Application.Quit();
    }
    public void OnMBNo(int p_Serial)
    {
        AdsManager.GetInstance().CloseExtraBannerAds();
    }

    public void OnMBOk(int p_Serial)
    {
        // Serial 1 marks the quest-completion box opened by QuestCompleted.
        if (p_Serial == 1)
        {
            m_QuestUI.QuestCompleteMBClosed();
        }
    }
    #endregion

    public void AchievementEnabled(bool enable)
    {
        Button achievementButton = m_AchievementButton.GetComponent<Button>();
        achievementButton.interactable = enable;
    }

    public void ReaderboardEnabled(bool enable)
    {
        Button readerboardButton = m_ReaderBoardButton.GetComponent<Button>();
        readerboardButton.interactable = enable;
    }

	public void QuestCompleted()
	{
		m_Pnl_Message.OpenAsOkBox(QuestManager.GetInstance().QuestCompletion(), true);
		// Serial 1 is passed so OnMBOk can tell this box apart when it is closed.
		m_Pnl_Message.SetCallBackReceiver(this.gameObject, 1);
	}
}
