using UnityEngine;
using UnityEngine.UI;

public class Panel_Clear : MonoBehaviour
{
	public GameObject m_Pnl_Body = null;
	public GameObject m_IncNum_Score = null;
	public GameObject m_IncNum_EarnedGold = null;
	public Button m_Btn_Menu = null;
	public Button m_Btn_Replay = null;
	public Button m_Btn_Next = null;
	public Sprite m_Spr_FilledStar = null;
	public Sprite m_Spr_EmptyStar = null;

	int m_ResultCloseChoice;

	bool m_IsOpening;
	bool m_IsClosing;

	float m_OriginalY;
	const float m_dMove = 65f;

	int m_NumOfStar;
	int m_Score;
	int m_EarnedGold;

	public Image m_Img_Star1 = null;
	public Image m_Img_Star2 = null;
	public Image m_Img_Star3 = null;
	int m_ShowStarFrameCounter;

	void Awake()
	{
		m_OriginalY = gameObject.transform.position.y;
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	

	void FixedUpdate()
	{
		if (m_IsOpening)
		{
			Vector3 vPosition;

			if (m_Pnl_Body.transform.position.y - m_dMove > m_OriginalY + 162.5)
			{
				vPosition = new Vector3(m_Pnl_Body.transform.position.x, m_Pnl_Body.transform.position.y - m_dMove, m_Pnl_Body.transform.position.z);
			}
			else if (m_Pnl_Body.transform.position.y - m_dMove > m_OriginalY + m_dMove)
			{
				vPosition = new Vector3(m_Pnl_Body.transform.position.x, m_Pnl_Body.transform.position.y - 16.25f, m_Pnl_Body.transform.position.z);
			}
			else if (m_Pnl_Body.transform.position.y - m_dMove > m_OriginalY + 32.5f)
			{
				vPosition = new Vector3(m_Pnl_Body.transform.position.x, m_Pnl_Body.transform.position.y - 10.833333f, m_Pnl_Body.transform.position.z);
			}
			else
			{
				vPosition = new Vector3(m_Pnl_Body.transform.position.x, m_OriginalY, m_Pnl_Body.transform.position.z);
				m_IsOpening = false;

				m_IncNum_Score.GetComponent<IncreasingNumber>().SetTargetNumber(m_Score);
				m_IncNum_EarnedGold.GetComponent<IncreasingNumber>().SetTargetNumber(m_EarnedGold);

				m_ShowStarFrameCounter = 0;

				if (m_NumOfStar > 0)
				{
					m_Img_Star1.gameObject.SetActive(true);

					// That scripts have dependency between Star1,2,3 - do not edit,please
					m_Img_Star1.GetComponent<Animator>().SetTrigger("StartAppear");
				}
			}

			m_Pnl_Body.transform.position = vPosition;
		}
		else if (m_IsClosing)
		{
			Vector3 vPosition;

			if (m_Pnl_Body.transform.position.y < m_OriginalY + 32.5f)
			{
				vPosition = new Vector3(m_Pnl_Body.transform.position.x, m_Pnl_Body.transform.position.y + 10.833333f, m_Pnl_Body.transform.position.z);
				m_Pnl_Body.transform.position = vPosition;
			}
			else if (m_Pnl_Body.transform.position.y < m_OriginalY + m_dMove)
			{
				vPosition = new Vector3(m_Pnl_Body.transform.position.x, m_Pnl_Body.transform.position.y + 16.25f, m_Pnl_Body.transform.position.z);
				m_Pnl_Body.transform.position = vPosition;
			}
			else if (m_Pnl_Body.transform.position.y < m_OriginalY + Screen.height - m_dMove)
			{
				vPosition = new Vector3(m_Pnl_Body.transform.position.x, m_Pnl_Body.transform.position.y + m_dMove, m_Pnl_Body.transform.position.z);
				m_Pnl_Body.transform.position = vPosition;
			}
			else
			{
				m_IsClosing = false;
				GetComponentInParent<InGameUIMgr>().ClearPanelClosed(m_ResultCloseChoice);
			}
		}
		else if (m_ShowStarFrameCounter == 20 && m_NumOfStar > 1)
		{
			m_Img_Star2.gameObject.SetActive(true);

			// That scripts have dependency between Star1,2,3 - do not edit,please
			m_Img_Star2.GetComponent<Animator>().SetTrigger("StartAppear");

			++m_ShowStarFrameCounter;
		}
		else if (m_ShowStarFrameCounter == 40 && m_NumOfStar > 2)
		{
			m_Img_Star3.gameObject.SetActive(true);

			// That scripts have dependency between Star1,2,3 - do not edit,please
			m_Img_Star3.GetComponent<Animator>().SetTrigger("StartAppear");

			++m_ShowStarFrameCounter;
		}
		else
		{
			++m_ShowStarFrameCounter;
		}
	}

	public void Open(int p_Score, int p_EarnedGold, int p_NumOfStar)
	{
		SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.PANEL_OPEN);
		AndroidBBTMgr.GetInstance().SetCBTarget(gameObject, true);

		if (!StageFileLoader.GetInstance().DoesStageExist(UserInfoManager.GetInstance().GetPlayStageIndex()+1))
			m_Btn_Next.interactable = false;

		if (UserInfoManager.GetInstance().GetUserInfo().CurrentStageIndex == 10)
		{
			m_Btn_Menu.interactable = false;
			m_Btn_Replay.interactable = false;
			m_Btn_Next.interactable = false;

			GetComponentInParent<InGameUIMgr>().RequestReviewMB();
		}

		m_IsOpening = true;

		m_Img_Star1.gameObject.SetActive(false);
		m_Img_Star2.gameObject.SetActive(false);
		m_Img_Star3.gameObject.SetActive(false);

		gameObject.SetActive(true);

		float height = Screen.height;
		Vector3 vPosition = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + height, gameObject.transform.position.z);

		m_Pnl_Body.transform.position = vPosition;

		m_IncNum_Score.GetComponent<IncreasingNumber>().SetNumber(0);
		m_IncNum_EarnedGold.GetComponent<IncreasingNumber>().SetNumber(0);

		UserInfoManager.GetInstance().IncreaseNumOfGold(p_EarnedGold);

		m_Score = p_Score;
		m_EarnedGold = p_EarnedGold;
		m_NumOfStar = p_NumOfStar;
	}

	public void Close()
	{
		SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.PANEL_OPEN); 

		AndroidBBTMgr.GetInstance().ReleaseCurrentCBTarget();

		m_IsClosing = true;
	}

	public void OnBBTCalled()
	{
		OnClickMenu();
	}

	public void OnClickMenu()
	{
		SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK); 
		m_ResultCloseChoice = (int)ResultCloseChoice.BACKTO_MENU;
		Close();
	}

	public void OnClickRetry()
	{
		SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK);
		m_ResultCloseChoice = (int)ResultCloseChoice.RETRY_STAGE;
		Close();
	}

	public void OnClickNext()
	{
		SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK);
		m_ResultCloseChoice = 2;
		Close();
	}

	public void ReleaseButtonLock()
	{
		m_Btn_Menu.interactable = true;
		m_Btn_Replay.interactable = true;
		m_Btn_Next.interactable = true;
	}
}
