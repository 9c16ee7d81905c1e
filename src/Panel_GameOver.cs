/*
 * Drives the game-over panel through its Animator. A button click records the choice and fires the
 * CLOSE trigger. OnPnlMovedOut then forwards the recorded choice to the parent InGameUIMgr as an
 * int.
 */
using UnityEngine;

public class Panel_GameOver : MonoBehaviour
{
	public GameObject m_Pnl = null;

	ResultCloseChoice m_UserAction;

	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void OnPnlMovedOut()
	{
		// Only BACKTO_MENU and RETRY_STAGE are forwarded; any other value of m_UserAction reports
		// nothing.
		if (m_UserAction == ResultCloseChoice.BACKTO_MENU)
			GetComponentInParent<InGameUIMgr>().GameOverPanelClosed((int)ResultCloseChoice.BACKTO_MENU);
		else if (m_UserAction == ResultCloseChoice.RETRY_STAGE)
			GetComponentInParent<InGameUIMgr>().GameOverPanelClosed((int)ResultCloseChoice.RETRY_STAGE);
	}

	public void OpenGameOverPanel()
	{
		m_Pnl.GetComponent<Animator>().SetTrigger("OPEN");
	}

	void StartClosePanel()
	{
		m_Pnl.GetComponent<Animator>().SetTrigger("CLOSE");
	}

	public void OnClickMenu()
	{
		SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK);
		m_UserAction = ResultCloseChoice.BACKTO_MENU;
		StartClosePanel();
	}

	public void OnClickRetry()
	{
		SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK);
		m_UserAction = ResultCloseChoice.RETRY_STAGE;
		StartClosePanel();
	}
}
