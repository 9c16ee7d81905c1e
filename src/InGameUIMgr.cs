/*
 * Drives the in-game HUD: the objective slots, the animated star gauge, the gold label, the reward
 * ad banner, the tutorial box and the clear, game-over and message popups. Main pushes state in
 * through the public SetStageObjective_*, SetStarGauge, Open*Panel and tutorial methods. Update
 * then animates the gauge toward its target width, auto-closes a scheduled tutorial, runs the
 * timed quest check and shows or hides the banner. Popups that wait for an answer call
 * Main.SetUIBlocked(true), and the message-box callbacks route on a serial: 1 for quit and quest
 * messages, 2 for the review request. m_InGamePlay must be set before any of this runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class InGameUIMgr : MonoBehaviour
{
    // Manager
    public Main m_InGamePlay;                           // 인게임 메인

    // Object Reference
    private int m_Count_InGameUIBlockRelease;           // 팝업 종료 후 입력 차단 프레임
    public GameObject m_Panel_Clear;                    // 클리어 팝업
    public GameObject m_Panel_GameOver;                 // 게임오버 팝업
    public GameObject m_Panel_Shade;                    // 어둡게하는 판넬
    public GameObject m_Panel_Tutorial;                 // 튜토리얼 박스
    public GameObject m_TutorialArrow;
    public GameObject m_PositionChecker_Panel_Tutorial_Org;
    public GameObject m_PositionChecker_Panel_Tutorial_UI;

    // 목표 알리미
    public GameObject m_Panel_ObjectiveNotice;         // 목표 알리미 패널

    // 별
    public Image m_Img_StarGauge;                          // 별 게이지
    /// <summary>
    /// Read once in Start from the layout, before ClearStarGauge shrinks the bar; SetStarGauge caps
    /// every target width at this value.
    /// </summary>
    private float m_Img_StarGauge_OrgW;                     // 별 게이지의 원본 사이즈
    public Image[] m_Img_StarIndicator;                    // 별 게이지 인디케이터
    public Image[] m_Img_Star;                             // 별들
    /// <summary>
    /// Starts at GAUGE_Min, so Update leaves the bar alone until SetStarGauge gives a new target.
    /// </summary>
    private float m_Img_StarGauge_Dest = GAUGE_Min;         // 별 게이지 목표 사이즈
    private const float GAUGE_Min = 11f;                    // 별 게이지 최소값
    /// <summary>
    /// At 0.51 per Update, growing from 11 to the first star at 69.5 takes 115 frames: 114 steps
    /// reach 69.14, and the 115th is clamped to 69.5.
    /// </summary>
    private const float GAUGE_dX = 0.51f;                   // 별 애니메이션 프레임당 속도

    // Target
    public Text m_Text_Objective_TextOnly;                  // 목표 텍스트
    public GameObject m_Objective_Obj;                      // 주목표
    public Text m_Text_Objective_Obj_Build;
    public Text m_Text_Gold;
    public GameObject[] m_Objective_ObjArr;
    public Text[] m_Objective_ObjDecreaseArr;
    public Pnl_ObjEvoHelper m_Pnl_ObjEvolutionHelper;
    /// <summary>
    /// Parallel per-slot arrays for the four objective slots: object kind, required count and count
    /// achieved so far; SetStageObjective_Obj_InGame skips a slot whose original goal is 0.
    /// </summary>
    private int[] m_Objective_ObjKind = new int[4];
    private int[] m_Objective_OriginalGoal = new int[4];
    private int[] m_Objective_CurrentGoal = new int[4];
    /// <summary>
    /// Last rabbit count shown, compared with each update to size the decrease popup.
    /// </summary>
    private int m_NumOfRabbitLeft;
    private Pnl_Message m_Pnl_Message;
    /// <summary>
    /// Slot whose evolution helper OnObjEvolutionHelper last opened, or -1 when none is open.
    /// </summary>
    private int m_CurrentOpenEvoHelperIndex = -1;

    // Option
    public PanelOptionInGame m_Pnl_Option;                  // 옵션 패널

    // Quest
    public QuestUI m_QuestUI;                               // 퀘스트

    public GameObject m_Btn_ShowTile;                       // 타일 보기 버튼
    public GoalObjMarkerManager m_GOMManager;               // 목표 오브젝트 마커 매니저

    // AD
    public Image m_Img_AdBanner;                            // 광고 이미지
    /// <summary>
    /// True from the MOVE trigger until the CLOSE trigger; the image stays active after CLOSE until
    /// SetAdBannerClosed hides it, so Update neither reopens nor recloses it in between.
    /// </summary>
    public bool m_IsAdBannerOpen;                           // 광고가 열린 상태 여부
    /// <summary>
    /// Stored by OpenPnlTutorialUI and checked by UITutorialProgress, which reacts only to code 11.
    /// </summary>
    private int m_TutorialCode;
    private int m_TutorialTurn;

    /// <summary>
    /// Stays 0 until ReadyClosePnlTutorial stamps Time.time and is never reset, so
    /// UITutorialProgress uses 0 to mean the auto-close has not been scheduled yet.
    /// </summary>
    private float m_Time_PnlTutorialCloseReady;
    private bool m_IsPnlTutorialCloseReady;

    // For Localization
    public Text m_Text_Title_Stage;
    public Text m_Text_Title_Score;
    public Text m_Text_Title_Turn;
    public Text m_Text_Title_Objective;
    public Text m_Text_Btn_ShowTile;
    public Text m_Text_Btn_Shop;

    // Awake
    void Awake()
    {
        // Found by object name, so the scene needs an object called Pnl_Message; otherwise Find
        // returns null and GetComponent throws.
        m_Pnl_Message = GameObject.Find("Pnl_Message").GetComponent<Pnl_Message>();
        // Registers this object as the AndroidBBTMgr callback target; OnBBTCalled below opens the
        // quit prompt when invoked.
        AndroidBBTMgr.GetInstance().SetCBTarget(gameObject, false, false);
    }

    // Use this for initialization
    void Start()
    {
        SetLocalizedTitle();

        m_Panel_Clear.SetActive(false);
        m_Panel_GameOver.SetActive(false);
        m_Panel_Shade.SetActive(false);
        m_Panel_Tutorial.SetActive(false);

        // The {0:#,##0} format groups thousands and still shows 0 for zero, e.g. 1234567 becomes
        // 1,234,567 with the current culture's separator.
        m_Text_Gold.text = string.Format("{0:#,##0}", UserInfoManager.GetInstance().GetUserInfo().NumofGold);

        // Must come before ClearStarGauge, which sets the width to GAUGE_Min and would make this
        // reading 11.
        m_Img_StarGauge_OrgW = m_Img_StarGauge.rectTransform.rect.width;
        ClearStarGauge();

        AdsManager.GetInstance().ShowBannerAds();

        m_GOMManager.Init(this);

        SetLocalizedText();

        m_QuestUI.SetOwner(gameObject);
        // Hidden at start; Update shows it once the reward cooldown allows another ad.
        m_Img_AdBanner.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Closes the tutorial box 4 seconds after ReadyClosePnlTutorial; the flag is cleared first
        // so the close happens once.
        if (m_IsPnlTutorialCloseReady && m_Time_PnlTutorialCloseReady + 4f < Time.time)
        {
            m_IsPnlTutorialCloseReady = false;
            ClosePnlTutorial();
        }

        // 시간제한 퀘스트
        if (QuestManager.GetInstance().GetCurrentQuestType() == QuestType.TIME_PASS)
        {
            // Runs every frame while the current quest is the time-pass type, leaving the timing
            // itself to QuestUI.
            m_QuestUI.RequestQuestCheck_TimePass();
        }

        // 별 게이지 애니메이션
        if (m_Img_StarGauge.rectTransform.sizeDelta.x < m_Img_StarGauge_Dest)
        {
            // Steps the width 0.51 toward the target and clamps so it lands exactly on it, e.g.
            // from 69.3 the step gives 69.81, clamped to 69.5. CheckStarAnimation runs only on
            // frames where the width changed.
            Vector2 l_Changing = m_Img_StarGauge.rectTransform.sizeDelta;
            l_Changing.x = m_Img_StarGauge.rectTransform.sizeDelta.x + GAUGE_dX;
            if (l_Changing.x > m_Img_StarGauge_Dest)
            {
                l_Changing.x = m_Img_StarGauge_Dest;
            }
            m_Img_StarGauge.rectTransform.sizeDelta = l_Changing;
            CheckStarAnimation();
        }
        else if (m_Img_StarGauge.rectTransform.sizeDelta.x > m_Img_StarGauge_Dest)
        {
            // The same stepping downward, for when SetStarGauge sets a target below the current
            // width.
            Vector2 l_Changing = m_Img_StarGauge.rectTransform.sizeDelta;
            l_Changing.x = m_Img_StarGauge.rectTransform.sizeDelta.x - GAUGE_dX;
            if (l_Changing.x < m_Img_StarGauge_Dest)
            {
                l_Changing.x = m_Img_StarGauge_Dest;
            }
            m_Img_StarGauge.rectTransform.sizeDelta = l_Changing;
            CheckStarAnimation();
        }

        // 인게임 UI 블락 해제
        if (m_Count_InGameUIBlockRelease > 0)
        {
            // With 2 set, input stays blocked for this frame and the next, and SetUIBlocked(false)
            // is called on the second.
            --m_Count_InGameUIBlockRelease;

            if (m_Count_InGameUIBlockRelease == 0)
            {
                m_InGamePlay.SetUIBlocked(false);
            }
        }

        // Banner hidden: show it and play MOVE as soon as the reward cooldown is ready.
        if (!m_Img_AdBanner.gameObject.activeSelf)
        {
            if (AdsManager.GetInstance().IsRewardCooltimeOk())
            {
                m_Img_AdBanner.gameObject.SetActive(true);
                m_IsAdBannerOpen = true;
                m_Img_AdBanner.GetComponent<Animator>().SetTrigger("MOVE");
            }
        }
        else
        {
            // Banner shown: when the cooldown stops being ready, play CLOSE once; clearing
            // m_IsAdBannerOpen keeps it from firing again every frame.
            if (m_IsAdBannerOpen && !AdsManager.GetInstance().IsRewardCooltimeOk())
            {
                m_Img_AdBanner.GetComponent<Animator>().SetTrigger("CLOSE");
                m_IsAdBannerOpen = false;
            }
        }
    }

    /// <summary>
    /// Lights or dims each of the three stars from the current width, using thresholds 69.5, 129.5
    /// and 189.5, which SetStarGauge assigns at 1x, 1.5x and 2x the standard score. A star whose
    /// red channel is still 0.4 counts as dim, so STAR_ON fires only on the frame the width crosses
    /// its threshold, not on later updates.
    /// </summary>
    private void CheckStarAnimation()
    {
        float l_GaugeWidth = m_Img_StarGauge.rectTransform.sizeDelta.x;

        if (l_GaugeWidth < 69.5f)
        {
            m_Img_Star[0].color = new Color(0.4f, 0.4f, 0.4f);
            m_Img_StarIndicator[0].color = new Color(0.4f, 0.4f, 0.4f);
        }
        else
        {
            if (m_Img_Star[0].color.r == 0.4f)
            {
                m_Img_Star[0].GetComponent<Animator>().SetTrigger("STAR_ON");
            }

            m_Img_Star[0].color = new Color(1f, 1f, 1f);
            m_Img_StarIndicator[0].color = new Color(1f, 1f, 1f);
        }

        if (l_GaugeWidth < 129.5f)
        {
            m_Img_Star[1].color = new Color(0.4f, 0.4f, 0.4f);
            m_Img_StarIndicator[1].color = new Color(0.4f, 0.4f, 0.4f);
        }
        else
        {
            if (m_Img_Star[1].color.r == 0.4f)
            {
                m_Img_Star[1].GetComponent<Animator>().SetTrigger("STAR_ON");
            }

            m_Img_Star[1].color = new Color(1f, 1f, 1f);
            m_Img_StarIndicator[1].color = new Color(1f, 1f, 1f);
        }

        if (l_GaugeWidth < 189.5f)
        {
            m_Img_Star[2].color = new Color(0.4f, 0.4f, 0.4f);
            m_Img_StarIndicator[2].color = new Color(0.4f, 0.4f, 0.4f);
        }
        else
        {
            if (m_Img_Star[2].color.r == 0.4f)
            {
                m_Img_Star[2].GetComponent<Animator>().SetTrigger("STAR_ON");
            }

            m_Img_Star[2].color = new Color(1f, 1f, 1f);
            m_Img_StarIndicator[2].color = new Color(1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Fills the fixed labels from localization keys; called from Start after the panels are reset.
    /// </summary>
    private void SetLocalizedText()
    {
        m_Text_Title_Stage.text = LocalizationMgr.GetInstance().GetLocalizedText("InGameUI_Text_Title_Stage");
        m_Text_Title_Score.text = LocalizationMgr.GetInstance().GetLocalizedText("InGameUI_Text_Title_Score");
        m_Text_Title_Turn.text = LocalizationMgr.GetInstance().GetLocalizedText("InGameUI_Text_Title_Turn");
        m_Text_Title_Objective.text = LocalizationMgr.GetInstance().GetLocalizedText("InGameUI_Text_Title_Objective");
        m_Text_Btn_ShowTile.text = LocalizationMgr.GetInstance().GetLocalizedText("InGameUI_Text_Btn_ShowTile");
        m_Text_Btn_Shop.text = LocalizationMgr.GetInstance().GetLocalizedText("InGameUI_Text_Btn_Shop");
    }

    /// <summary>
    /// Same effect as the quit button: a confirmation box with callback serial 1.
    /// </summary>
    public void OnBBTCalled()
    {
        OnBtnQuitStage();
    }

    // User Interface

    // Localized util
    private void SetLocalizedTitle()
    {
    }


    /// <summary>
    /// Re-reads the user's gold with the same format as Start; called after quest rewards and
    /// before next stage or retry.
    /// </summary>
    public void RefreshGold()
    {
        m_Text_Gold.text = string.Format("{0:#,##0}", UserInfoManager.GetInstance().GetUserInfo().NumofGold);
    }

    // 광고 보기 버튼을 누름
    public void RequestQuestCheck_Ad(Vector3 p_AdBtnPosition)
    {
        m_QuestUI.RequestQuestCheck(QuestType.SEE_ADS, p_AdBtnPosition, false);
    }

    /// <summary>
    /// p_Param needs at least three values, passed in order to Panel_Clear.Open; the shade panel is
    /// shown behind the popup.
    /// </summary>
    public void OpenClearPanel(int[] p_Param)
    {
        m_Panel_Clear.GetComponent<Panel_Clear>().Open(p_Param[0], p_Param[1], p_Param[2]);
        m_Panel_Shade.SetActive(true);
        SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.CLEAR_STAGE, 0d);
    }

    private void CloseClearPanel()
    {
        m_Panel_Clear.GetComponent<Panel_Clear>().Close();
        m_Panel_Shade.SetActive(false);
    }

    // 게임 오버 패널 열기
    public void OpenGameOverPanel()
    {
        m_Panel_GameOver.SetActive(true);
        m_Panel_GameOver.GetComponent<Panel_GameOver>().OpenGameOverPanel();

        // The key is GV_ plus the stage index padded to four digits, e.g. stage 7 gives GV_0007,
        // and it is logged as both a first-time and a retention event.
        string l_StagePlayerRetentionKey = "GV_" + string.Format("{0:0000}", UserInfoManager.GetInstance().GetPlayStageIndex());
        AdbrixManager.GetInstance().LogEventFirstTime(l_StagePlayerRetentionKey);
        AdbrixManager.GetInstance().LogEventRetention(l_StagePlayerRetentionKey);
    }

    // 게임 오버 패널 닫기
    private void CloseGameOverPanel()
    {
        m_Panel_GameOver.SetActive(false);
    }

    /// <summary>
    /// Opens a yes/no box with serial 1 and blocks game input; OnMBYes(1) leaves to the main menu
    /// and OnMBNo(1) schedules the unblock.
    /// </summary>
    public void OnBtnQuitStage()
    {
        SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK, 0d, 1f);
        m_Pnl_Message.OpenAsYNBox(LocalizationMgr.GetInstance().GetLocalizedText("InGame_Message_IGUI_QuitStage"), false);
        m_Pnl_Message.SetCallBackReceiver(gameObject, 1);
        m_InGamePlay.SetUIBlocked(true);
    }

    /// <summary>
    /// Passes this manager to the option panel and blocks game input.
    /// </summary>
    public void OnBtnOption()
    {
        SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK, 0d, 1f);
        m_Pnl_Option.Open(this);
        m_InGamePlay.SetUIBlocked(true);
    }

    /// <summary>
    /// Serial 1 is the quit confirmation and reuses the clear panel's main-menu path; serial 2 is
    /// the review request, which logs an event, opens the store page and unlocks the clear panel's
    /// buttons.
    /// </summary>
    public void OnMBYes(int p_CallBackSerial)
    {
        if (p_CallBackSerial == 1)
        {
            ClearPanelClosed((int)ResultCloseChoice.BACKTO_MENU);
        }
        else if (p_CallBackSerial == 2)
        {
            AdbrixManager.GetInstance().LogEventFirstTime("GoToReview");
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.tripleworld");
            m_Panel_Clear.GetComponent<Panel_Clear>().ReleaseButtonLock();
        }
    }

    /// <summary>
    /// Declining quit only schedules the two-frame unblock; declining the review unlocks the clear
    /// panel's buttons.
    /// </summary>
    public void OnMBNo(int p_CallBackSerial)
    {
        if (p_CallBackSerial == 1)
        {
            SetInGameUIBlockRelease();
        }
        else if (p_CallBackSerial == 2)
        {
            m_Panel_Clear.GetComponent<Panel_Clear>().ReleaseButtonLock();
        }
    }

    /// <summary>
    /// Hides the clear popup and shade, then branches on the choice. Main menu closes the banner ad
    /// and loads the MainMenu scene, 2 goes to the next stage, and retry restarts; both in-scene
    /// paths refresh gold first. Any other value only hides the panels.
    /// </summary>
    public void ClearPanelClosed(int p_CloseType)
    {
        m_Panel_Clear.SetActive(false);
        m_Panel_Shade.SetActive(false);

        if (p_CloseType == (int)ResultCloseChoice.BACKTO_MENU) // To Main Menu
        {
            AdsManager.GetInstance().CloseBannerAds();

            SceneManager.LoadScene("MainMenu");
        }
        else if (p_CloseType == 2) // Next Stage
        {
            RefreshGold();
            m_InGamePlay.GoToNextStage();
        }
        else if (p_CloseType == (int)ResultCloseChoice.RETRY_STAGE) // Retry
        {
            RefreshGold();
            m_InGamePlay.RetryStage();
        }
    }

    /// <summary>
    /// Unlike ClearPanelClosed, the main-menu path leaves the banner ad open, and there is no
    /// next-stage choice.
    /// </summary>
    public void GameOverPanelClosed(int p_CloseType)
    {
        m_Panel_GameOver.SetActive(false);

        if (p_CloseType == (int)ResultCloseChoice.BACKTO_MENU) // To Main Menu
        {
            SceneManager.LoadScene("MainMenu");
        }
        else if (p_CloseType == (int)ResultCloseChoice.RETRY_STAGE) // Retry
        {
            m_InGamePlay.RetryStage();
        }
    }



    // 인게임 매니저 인스턴스 전달받기
    public void SetInGamePlayInstance(Main p_InGamePlay)
    {
        // Needed before any objective, popup or Update code runs, unless m_InGamePlay was already
        // assigned in the inspector.
        m_InGamePlay = p_InGamePlay;
    }


    // Objective

    // 텍스트로만 된 스테이지 목표를 설정할 경우
    public void SetStageObjective_TextOnly(int p_ObjectiveType)
    {
        // Switches the objective area to text mode. The show-tile button appears only for the
        // clear-dev-tile objective; other types keep the previous text and button state.
        m_Objective_Obj.SetActive(false);
        m_Text_Objective_TextOnly.gameObject.SetActive(true);

        if (p_ObjectiveType == (int)ObjectiveType.OBJTYPE_CLEARDEVTILE) // 목표가 autotile 클리어
        {
            m_Text_Objective_TextOnly.text = LocalizationMgr.GetInstance().GetLocalizedText("InGameUI_ObjectiveExplain_ClearDevTile");
            m_Btn_ShowTile.SetActive(true);
        }
        else if (p_ObjectiveType == (int)ObjectiveType.OBJTYPE_CLEARDISTRUBTER) // 목표가 방해물 클리어
        {
            m_Text_Objective_TextOnly.text = LocalizationMgr.GetInstance().GetLocalizedText("InGameUI_ObjectiveExplain_ClearAllDistrupter");
            m_Btn_ShowTile.SetActive(false);
        }

        // For text objectives the notice gets no parameters and no Main instance.
        m_Panel_ObjectiveNotice.GetComponentInChildren<PanelObjectiveNotice>().Open(p_ObjectiveType, null, null);
    }

    // 오브젝트를 목표로 하는 스테이지의 경우
    public void SetStageObjective_Obj(int[] p_Param)
    {
        // p_Param holds four (kind, count) pairs, so it needs at least 8 values, and a kind of 0
        // hides that slot; e.g. {12,5,0,0,0,0,0,0} shows only slot 0 as X 5. Each shown slot's
        // progress restarts at 0.
        m_Text_Objective_TextOnly.gameObject.SetActive(false);
        m_Objective_Obj.SetActive(true);
        m_Btn_ShowTile.SetActive(false);

        m_Text_Objective_Obj_Build.text = LocalizationMgr.GetInstance().GetLocalizedText("InGameUI_Text_Build");

        for (int i = 0; i < 4; i++)
        {
            if (p_Param[i * 2] != 0)
            {
                m_Objective_ObjArr[i].gameObject.SetActive(true);
                m_Objective_ObjArr[i].GetComponentInChildren<Image>().sprite = m_InGamePlay.GetObjSprite(p_Param[i * 2]);

                // x stays 1 and y becomes height over width so the icon keeps its aspect ratio; a
                // 64x96 sprite gets a y scale of 1.5.
                Vector3 l_resizeVec = new Vector3(1.0f, 1.0f, 1.0f);
                l_resizeVec.y = m_InGamePlay.GetObjSprite(p_Param[i * 2]).rect.height / m_InGamePlay.GetObjSprite(p_Param[i * 2]).rect.width;
                m_Objective_ObjArr[i].GetComponentInChildren<Image>().transform.localScale = l_resizeVec;

                m_Objective_ObjArr[i].GetComponentInChildren<Text>().text = "X " + p_Param[i * 2 + 1];

                m_Objective_ObjKind[i] = p_Param[i * 2];
                m_Objective_OriginalGoal[i] = p_Param[i * 2 + 1];
                m_Objective_CurrentGoal[i] = 0;
            }
            else
            {
                m_Objective_ObjArr[i].gameObject.SetActive(false);
            }
        }

        // Unlike text objectives, the notice receives the raw pairs and Main so it can build its
        // own display.
        m_Panel_ObjectiveNotice.GetComponentInChildren<PanelObjectiveNotice>().Open((int)ObjectiveType.OBJTYPE_BUILDTILE, p_Param, m_InGamePlay);
    }

    // 오브젝트를 목표로 하는 스테이지의 경우 (버니 목표면)
    public void SetStageObjective_Rabbit(int p_NumOfRabbit)
    {
        m_Text_Objective_TextOnly.gameObject.SetActive(false);
        m_Objective_Obj.SetActive(true);
        m_Btn_ShowTile.SetActive(false);

        // Rabbit mode uses only slot 0, with object sprite 36 and the same aspect scaling, and
        // hides slots 1 to 3.
        m_Text_Objective_Obj_Build.text = LocalizationMgr.GetInstance().GetLocalizedText("InGameUI_Text_RabbitLeft");

        m_Objective_ObjArr[0].gameObject.SetActive(true);

        m_Objective_ObjArr[0].GetComponentInChildren<Image>().sprite = m_InGamePlay.GetObjSprite(36);

        Vector3 l_resizeVec = new Vector3(1.0f, 1.0f, 1.0f);
        l_resizeVec.y = m_InGamePlay.GetObjSprite(36).rect.height / m_InGamePlay.GetObjSprite(36).rect.width;
        m_Objective_ObjArr[0].GetComponentInChildren<Image>().transform.localScale = l_resizeVec;


        m_NumOfRabbitLeft = p_NumOfRabbit;
        m_Objective_ObjArr[0].GetComponentInChildren<Text>().text = "X " + m_NumOfRabbitLeft;

        for (int i = 1; i < 4; i++)
        {
            m_Objective_ObjArr[i].gameObject.SetActive(false);
        }

        // The notice receives the starting rabbit count as a one-element array.
        int[] l_Param = new int[1];
        l_Param[0] = m_NumOfRabbitLeft;

        m_Panel_ObjectiveNotice.GetComponentInChildren<PanelObjectiveNotice>().Open((int)ObjectiveType.OBJTYPE_ESCAPERABBITS, l_Param, m_InGamePlay);
    }

    // 타겟 오브젝트의 목표치 갱신
    public void SetStageObjective_Obj_InGame(int[] p_Param)
    {
        // p_Param[i] is the cumulative count achieved for slot i, and the label shows the goal
        // minus that count. E.g. goal 10, stored 3 and new 5 give X 5 and a -2 popup. A popup
        // appears only when the count rises. Storing the value means counts already added by
        // SetGoalObjDecrease do not pop up twice.
        for (int i = 0; i < 4; i++)
        {
            if (m_Objective_OriginalGoal[i] != 0)
            {
                if (m_Objective_CurrentGoal[i] != p_Param[i])
                {
                    m_Objective_ObjArr[i].GetComponentInChildren<Text>().text = "X " + (m_Objective_OriginalGoal[i] - p_Param[i]);

                    // 진화로 빠진 경우
                    if (p_Param[i] > m_Objective_CurrentGoal[i])
                    {
                        m_Objective_ObjDecreaseArr[i].gameObject.SetActive(true);
                        m_Objective_ObjDecreaseArr[i].text = "-" + (p_Param[i] - m_Objective_CurrentGoal[i]);
                        m_Objective_ObjDecreaseArr[i].GetComponentInChildren<ObjectiveDecreasePopUp>().StartMove();
                    }

                    m_Objective_CurrentGoal[i] = p_Param[i];
                }
            }
        }
    }

    // 타겟 오브젝트의 목표치 갱신 (버니 목표)
    public void SetStageObjective_Rabbit_InGame(int p_NumOfRabbit)
    {
        // Only a decrease updates the label and shows a popup, e.g. -2 when 5 drops to 3; an
        // increase just replaces the stored count and leaves the label as it was.
        if (p_NumOfRabbit < m_NumOfRabbitLeft)
        {
            m_Objective_ObjDecreaseArr[0].gameObject.SetActive(true);
            m_Objective_ObjDecreaseArr[0].text = "-" + (m_NumOfRabbitLeft - p_NumOfRabbit);
            m_Objective_ObjDecreaseArr[0].GetComponentInChildren<ObjectiveDecreasePopUp>().StartMove();

            m_Objective_ObjArr[0].GetComponentInChildren<Text>().text = "X " + p_NumOfRabbit;
        }

        m_NumOfRabbitLeft = p_NumOfRabbit;
    }

    // GoalObjectMarker가 지나가는 이벤트 전달
    public void SetGoalObjMarkerMove(int[] p_Param)
    {
        // p_Param is [object kind, tile index, slot index, extra value]. The start is the tile
        // object's world position converted to screen space by the main camera, the end is that
        // slot's icon, and the last value goes to LaunchNewGOM unchanged.
        Vector3 l_StartPos = Camera.main.WorldToScreenPoint(m_InGamePlay.GetOnTileObjPosition(p_Param[1]));
        Vector3 l_DestPos = m_Objective_ObjArr[p_Param[2]].GetComponentInChildren<Image>().transform.position;
        Sprite l_Spr = m_InGamePlay.GetObjSprite(p_Param[0]);

        m_GOMManager.LaunchNewGOM(l_StartPos, l_DestPos, l_Spr, p_Param[2], p_Param[3]);
    }

    // 목표치 감소
    public void SetGoalObjDecrease(int p_GoalIndex)
    {
        // Adds one toward the slot's goal and always shows -1, e.g. goal 10 with 3 done becomes 4
        // done and a label of X 6.
        m_Objective_CurrentGoal[p_GoalIndex]++;

        m_Objective_ObjArr[p_GoalIndex].GetComponentInChildren<Text>().text = "X " + (m_Objective_OriginalGoal[p_GoalIndex] - m_Objective_CurrentGoal[p_GoalIndex]);
        m_Objective_ObjDecreaseArr[p_GoalIndex].gameObject.SetActive(true);
        m_Objective_ObjDecreaseArr[p_GoalIndex].text = "-1";
        m_Objective_ObjDecreaseArr[p_GoalIndex].GetComponentInChildren<ObjectiveDecreasePopUp>().StartMove();
    }

    public void OnObjEvolutionHelper(int p_Serial)
    {
        // Acts as a toggle: pressing the slot that is already open closes the helper. In any other
        // case it closes an open helper first, moves it 35 units below the pressed slot's icon and
        // opens it for that slot's object kind.
        if (!m_Pnl_ObjEvolutionHelper.IsOpen() || p_Serial != m_CurrentOpenEvoHelperIndex)
        {
            if (m_Pnl_ObjEvolutionHelper.IsOpen())
            {
                m_Pnl_ObjEvolutionHelper.Close(false);
            }

            Vector3 l_Pos = m_Objective_ObjArr[p_Serial].GetComponentInChildren<Image>().transform.position;
            l_Pos.y -= 35;
            m_Pnl_ObjEvolutionHelper.transform.position = l_Pos;

            m_CurrentOpenEvoHelperIndex = p_Serial;

            SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK, 0d, 1f);
            m_Pnl_ObjEvolutionHelper.Open(m_InGamePlay, this, m_Objective_ObjKind[p_Serial]);
        }
        else
        {
            m_CurrentOpenEvoHelperIndex = -1;
            m_Pnl_ObjEvolutionHelper.Close(false);
        }
    }



    public void OpenPnlTutorial(int[] p_Param)
    {
        // Tutorial box driven by gameplay: the button stays clickable, the box sits at the default
        // position, and {3,2} gives the key TutorialMsg_3_2.
        m_Panel_Tutorial.SetActive(true);
        m_TutorialArrow.SetActive(false);
        m_Panel_Tutorial.GetComponentInChildren<Button>().interactable = true;
        m_Panel_Tutorial.transform.position = m_PositionChecker_Panel_Tutorial_Org.transform.position;

        string l_MsgCode = "TutorialMsg_" + p_Param[0] + "_" + p_Param[1];
        m_Panel_Tutorial.GetComponentInChildren<Text>().text = LocalizationMgr.GetInstance().GetLocalizedText(l_MsgCode);
    }

    public void OpenPnlTutorialUI(int[] p_Param)
    {
        // UI tutorial variant: the button is disabled, the box moves to the UI position and the
        // key gets a _1 suffix, e.g. TutorialMsg_11_1_1 for {11,1}. Later text changes come
        // through UITutorialProgress.
        m_TutorialCode = p_Param[0];
        m_TutorialTurn = p_Param[1];
        m_Panel_Tutorial.SetActive(true);
        m_TutorialArrow.SetActive(false);
        m_Panel_Tutorial.GetComponentInChildren<Button>().interactable = false;
        m_Panel_Tutorial.transform.position = m_PositionChecker_Panel_Tutorial_UI.transform.position;

        string l_MsgCode = "TutorialMsg_" + m_TutorialCode + "_" + m_TutorialTurn + "_1";
        m_Panel_Tutorial.GetComponentInChildren<Text>().text = LocalizationMgr.GetInstance().GetLocalizedText(l_MsgCode);

        UITutorialProgress(UIToturoaiProgress.START_PROGRESS); // 튜토리얼 오픈시마다 코드 체크
    }

    // 튜토리얼 전용 화살표 설정
    public void SetTutorialArrowUI(TutorialArrowPosType p_Type)
    {
        // Only GOALOBJ_1 is handled, pointing at slot 0's icon; other types change nothing.
        if (p_Type == TutorialArrowPosType.GOALOBJ_1)
        {
            m_TutorialArrow.SetActive(true);
            m_TutorialArrow.GetComponent<TutorialArrow>().SetPosition(m_Objective_ObjArr[0].GetComponentInChildren<Image>().transform.position, true);
        }
    }

    // 화살표 숨기기
    public void DisableTutorialArrowUI()
    {
        m_TutorialArrow.SetActive(false);
    }

    // 인게임 매니저로부터 이벤트로 최초 1회 튜토리얼 진행
    public void UITutorialProgress(UIToturoaiProgress p_Step)
    {
        // Only code 11 reacts. START points the arrow at slot 0. Opening the evolution helper
        // swaps the text, and closing it swaps the text again, hides the arrow and schedules the
        // 4-second auto-close. Once that close is scheduled the timestamp is nonzero, so both
        // helper steps do nothing afterwards.
        if(m_TutorialCode == 11)
        {
            // 목표 오브젝트에 화살표를 표시
            if (p_Step == UIToturoaiProgress.START_PROGRESS)
            {
                SetTutorialArrowUI(TutorialArrowPosType.GOALOBJ_1);
            }
            else if (p_Step == UIToturoaiProgress.EVOHELPER_OPEN)
            {
                if (m_Time_PnlTutorialCloseReady == 0)
                {
                    m_Panel_Tutorial.GetComponentInChildren<Text>().text = LocalizationMgr.GetInstance().GetLocalizedText("TutorialMsg_11_1_2");
                }
            }
            else if (p_Step == UIToturoaiProgress.EVOHELPER_CLOSE)
            {
                if (m_Time_PnlTutorialCloseReady == 0)
                {
                    m_Panel_Tutorial.GetComponentInChildren<Text>().text = LocalizationMgr.GetInstance().GetLocalizedText("TutorialMsg_11_1_3");
                    DisableTutorialArrowUI();
                    ReadyClosePnlTutorial();
                }
            }
        }
    }

    private void ReadyClosePnlTutorial()
    {
        m_IsPnlTutorialCloseReady = true;
        m_Time_PnlTutorialCloseReady = Time.time;
    }

    public void ClosePnlTutorial()
    {
        m_Panel_Tutorial.SetActive(false);
    }

    // 별 게이지 초기화
    public void ClearStarGauge()
    {
        // Takes the height from the current rect so only the width resets, and sets all three
        // stars and indicators back to the 0.4 grey that CheckStarAnimation treats as off.
        // m_Img_StarGauge_Dest is left as it was, so Update grows the bar back toward the last
        // target unless SetStarGauge is called again.
        Vector2 l_GaugeSize = new Vector2(GAUGE_Min, m_Img_StarGauge.rectTransform.rect.height);
        m_Img_StarGauge.rectTransform.sizeDelta = l_GaugeSize;

        for (int i = 0; i < 3; i++)
        {
            m_Img_StarIndicator[i].color = new Color(0.4f, 0.4f, 0.4f);
            m_Img_Star[i].color = new Color(0.4f, 0.4f, 0.4f);
        }
    }

    /// <summary>
    /// Maps score to gauge width in three linear bands: from 11 up to 69.5 below the standard
    /// score, up to 129.5 between 1x and 1.5x, then 60 more per half standard score, capped at the
    /// original width. With a standard of 1000, scores of 500, 1000, 1250 and 2000 give 40.25,
    /// 69.5, 99.5 and 189.5. p_StandardScore is taken to be positive.
    /// </summary>
    public void SetStarGauge(int p_CurrentScore, int p_StandardScore)
    {
        if (p_CurrentScore < p_StandardScore)
        {
            m_Img_StarGauge_Dest = GAUGE_Min + (55f + 3.5f) * ((float)p_CurrentScore / (float)p_StandardScore);
        }
        else if (p_CurrentScore < p_StandardScore * 1.5f)
        {
            // The integer difference is divided by a float half-score, so the ratio is not
            // truncated.
            m_Img_StarGauge_Dest = 69.5f + 60f * ((p_CurrentScore - p_StandardScore) / (p_StandardScore / 2f));
        }
        else
        {
            m_Img_StarGauge_Dest = 129.5f + 60f * ((p_CurrentScore - p_StandardScore * 1.5f) / (p_StandardScore / 2f));
        }

        if (m_Img_StarGauge_Dest > m_Img_StarGauge_OrgW)
        {
            m_Img_StarGauge_Dest = m_Img_StarGauge_OrgW;
        }

        Debug.Log("StarGauge - CurScore : " + p_CurrentScore + ", StdScore : " + p_StandardScore + ", Dest : " + m_Img_StarGauge_Dest);
    }

    /// <summary>
    /// The only place after startup that hides the banner; until it is called, Update will not show
    /// it again.
    /// </summary>
    public void SetAdBannerClosed()
    {
        m_Img_AdBanner.gameObject.SetActive(false);
    }

    public void OnShowTilePressed()
    {
        m_InGamePlay.OnShowTilePressed();
    }

    public void OnShowTileReleased()
    {
        m_InGamePlay.OnShowTileReleased();
    }

    // 퀘스트 완료 처리
    public void OnMBOk(int p_Serial)
    {
        // Serial 1 is the quest completion box opened by QuestCompleted.
        if (p_Serial == 1) // 일반 퀘스트 완료창 ok
        {
            m_QuestUI.QuestCompleteMBClosed();
            SetInGameUIBlockRelease();
        }
    }
    public void QuestCompleted()
    {
        // Blocks input until OnMBOk(1) releases it; gold is refreshed right away, before the box
        // is closed.
        m_Pnl_Message.OpenAsOkBox(QuestManager.GetInstance().QuestCompletion(), true);
        m_Pnl_Message.SetCallBackReceiver(gameObject, 1);
        m_InGamePlay.SetUIBlocked(true);
        RefreshGold();
    }

    public void RequestReviewMB()
    {
        // Serial 2; unlike the quit box, this one does not block game input.
        m_Pnl_Message.OpenAsYNBox(LocalizationMgr.GetInstance().GetLocalizedText("InGame_RequestReview"), false);
        m_Pnl_Message.SetCallBackReceiver(gameObject, 2);
    }

    public QuestUI GetQuestUI()
    {
        return m_QuestUI;
    }

    public void SetInGameUIBlockRelease()
    {
        // Two Update passes run before SetUIBlocked(false); calling this again restarts the count.
        m_Count_InGameUIBlockRelease = 2;
    }
}
