/*
 * Animates the daily login bonus panel. Open shows stamps for the days before today, locks the
 * close button and starts the open animation. Once the animator reports the panel in place,
 * OnPnlMovedIn stamps today and notes the time, and Update unlocks closing 1.5 seconds later.
 * Close, also reached from the back button, plays the close animation, and OnPnlMovedOut
 * deactivates the panel at its end.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pnl_TodayBonus : MonoBehaviour {

    ////Variables___________________________________________________________________________________
    // Link
    public GameObject m_Pnl;
    /// <summary>
    /// One stamp image per day of the seven-day cycle, indexed 0 to 6.
    /// </summary>
    public Image[] m_Img_TBE_Complete;
    public Text m_Text_Title;
    public Button m_Btn_Close;

    // General
    private int m_TodayIndex;
    private float m_CompletingStartTime;


    ////Functions____________________________________________________________________________________
    // Unity Callback

    void Start () {
	
	}

	void Update () {

        // For example, a stamp at 10.0 seconds unlocks the close button at 11.5 seconds.
        if (false == m_Btn_Close.interactable && m_CompletingStartTime + 1.5f <= Time.time)
        {
            m_Btn_Close.interactable = true;
        }
	}

    #region Custom Functions
    public void Open(int p_DayIndex)
    {
        this.gameObject.SetActive(true);

        m_Text_Title.text = LocalizationMgr.GetInstance().GetLocalizedText("MainMenu_TodayBonus_Title");
        for (int i = 0; i < 7; ++i)
        {
            // For example, day index 3 shows finished stamps for days 0 to 2 and hides 3 to 6.
            // Today's stamp comes later in OnPnlMovedIn.
            if (i < p_DayIndex)
            {
                m_Img_TBE_Complete[i].gameObject.SetActive(true);
                m_Img_TBE_Complete[i].GetComponent<Animator>().SetTrigger("COMPLETE");
            }
            else
            {
                m_Img_TBE_Complete[i].gameObject.SetActive(false);
            }
        }

        this.m_TodayIndex = p_DayIndex;

        m_Btn_Close.interactable = false;
        // Closing stays locked until today's stamp sets the time.
        m_CompletingStartTime = float.MaxValue;

        m_Pnl.GetComponent<Animator>().SetTrigger("OPEN");
    }

    public void Close()
    {
        SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK, 0.0f);

        // Gives the back button back to the previous target.
        AndroidBBTMgr.GetInstance().ReleaseCurrentCBTarget();

        m_Pnl.GetComponent<Animator>().SetTrigger("CLOSE");
    }
	#endregion

    #region UIMessage
	public void OnBBTCalled()
	{
		Close();
	}
	#endregion

    #region Call by Animator (State Machine Behaviour)
    public void OnPnlMovedIn()
    {
        //Play Effect
        SoundPlayer.GetInstance().PlayEffectInGame(Effect_InGame_ID.CLEAR_STAGE);
        SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.STAMPING, 1.0f);

        m_Img_TBE_Complete[m_TodayIndex].gameObject.SetActive(true);
        m_Img_TBE_Complete[m_TodayIndex].GetComponent<Animator>().SetTrigger("ACTION");

        m_CompletingStartTime = Time.time;
    }

    public void OnPnlMovedOut()
    {
        this.gameObject.SetActive(false);
    }
    #endregion
}
