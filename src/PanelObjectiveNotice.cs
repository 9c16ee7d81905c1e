/*
 * Slides an objective notice in from the left, holds it, then slides it out to the right, all
 * driven by one frame counter in FixedUpdate. Open picks the icons and localized description for
 * the objective type and starts the slide-in. After AUTO_CLOSE_TIME ticks in the open state Close
 * runs by itself, though it may also be called earlier. Icons are laid out centered in a row and
 * scaled to keep each sprite's aspect.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelObjectiveNotice : MonoBehaviour
{
	/// <summary>
	/// The building-tile layout positions slots ONE through ONE+kindObj-1 in a row, whichever of
	/// them were activated.
	/// </summary>
	public GameObject[] m_Objective = new GameObject[4];
	public Text m_Text_Description;

	const int OBJECTIVE_WIDTH = 172;
	const int OBJECTIVE_POS_Y = -20;
	const int OBJECTIVEDESC_POS_Y = 76;

	/// <summary>
	/// Resting X captured in Awake, before any slide moves the panel; both slides are computed from
	/// it, not from the current position.
	/// </summary>
	float m_OriginalX;

	PanelOCStatus m_OCStatus;
	int m_MoveFrameCounter;

	const int MOVING_FRAME = 25;
	const int AUTO_CLOSE_TIME = 120;

	// Use this for initialization
	void Start()
	{

	}

	void Awake()
	{
		m_OriginalX = gameObject.transform.position.x;

		m_OCStatus = PanelOCStatus.CLOSED;
	}

	// Update is called once per frame
	void Update()
	{

	}

	void FixedUpdate()
	{
		if (m_OCStatus == PanelOCStatus.OPENING)
		{
			Vector3 vPosition = gameObject.transform.position;
			// Eased slide-in: at counter 0 the panel is one screen width left of rest, and the
			// sine approaches 1 as the counter nears 25. For example, counter 12 gives sin(0.24π),
			// about 0.68 of the width covered.
			vPosition.x = m_OriginalX - Screen.width + Mathf.Sin((0.5f * Mathf.PI * m_MoveFrameCounter) / MOVING_FRAME) * Screen.width;

			gameObject.transform.position = vPosition;

			if (++m_MoveFrameCounter == MOVING_FRAME)
			{
				m_OCStatus = PanelOCStatus.OPEN;
				m_MoveFrameCounter = 0;
			}
		}
		else if (m_OCStatus == PanelOCStatus.OPEN)
		{
			// The counter was reset to 0 when opening finished, so the notice stays open for 120
			// ticks before closing.
			if (++m_MoveFrameCounter == AUTO_CLOSE_TIME)
			{
				Close();
			}
		}
		else if (m_OCStatus == PanelOCStatus.CLOSING)
		{
			Vector3 vPosition = gameObject.transform.position;

			// Mirrors the slide-in, moving from the resting X toward one screen width to the right
			// before the panel is deactivated.
			vPosition.x = m_OriginalX + Mathf.Sin((0.5f * Mathf.PI * m_MoveFrameCounter) / MOVING_FRAME) * Screen.width;

			gameObject.transform.position = vPosition;

			if (++m_MoveFrameCounter == MOVING_FRAME)
			{
				m_OCStatus = PanelOCStatus.CLOSED;
				gameObject.SetActive(false);
			}
		}
	}

	public void Close()
	{
		m_OCStatus = PanelOCStatus.CLOSING;
		m_MoveFrameCounter = 0;
	}

	/// <summary>
	/// Despite their null defaults, p_Param and p_InGamePlay are dereferenced for BUILDTILE and
	/// ESCAPERABBITS. BUILDTILE reads p_Param as (sprite kind, count) pairs per slot; ESCAPERABBITS
	/// reads only p_Param[0] as the count.
	/// </summary>
	public void Open(int p_ObjectiveType, int[] p_Param = null, Main p_InGamePlay = null)
	{
		gameObject.SetActive(true);
		m_OCStatus = PanelOCStatus.OPENING;
		m_MoveFrameCounter = 0;

		if (p_ObjectiveType == (int)ObjectiveType.OBJTYPE_BUILDTILE)
		{
			int numObj = 0;
			int kindObj = 0;
			Vector3 vPosition = new Vector3(0f, 0f, 0f);

			for (int i = (int)PanelObjective.PanelObject.ONE; i < (int)PanelObjective.PanelObject.ALL; i++)
			{
				// A zero kind marks an empty slot, which is hidden and left out of both totals.
				if (p_Param[2 * i] != 0)
				{
					m_Objective[i].SetActive(true);
					m_Objective[i].GetComponentInChildren<Image>().sprite = p_InGamePlay.GetObjSprite(p_Param[2 * i]);
					m_Objective[i].GetComponentInChildren<Text>().text = "X " + p_Param[2 * i + 1];
					SetObjSprite(i, p_Param[2 * i], p_InGamePlay);

					++kindObj;
					numObj += p_Param[2 * i + 1];
				}
				else
				{
					m_Objective[i].SetActive(false);
				}
			}

			vPosition.y += OBJECTIVE_POS_Y;
			// Centers the row on x=0 with integer division: two kinds give -86 and 86, and three
			// kinds give -172, 0 and 172.
			vPosition.x -= (OBJECTIVE_WIDTH * (kindObj-1)) / 2;

			m_Objective[(int)PanelObjective.PanelObject.ONE].transform.localPosition = vPosition;

			for (int i = 0 ; i < kindObj-1 ; ++i)
			{
				vPosition.x += OBJECTIVE_WIDTH;
				m_Objective[(int)PanelObjective.PanelObject.ONE+i+1].transform.localPosition = vPosition;
			}

			vPosition.x = 0;
			vPosition.y = OBJECTIVEDESC_POS_Y;
			m_Text_Description.transform.localPosition = vPosition;

			// The wording is chosen by the total count summed over all slots, not by the number of
			// kinds.
			if (numObj <= 1)
				m_Text_Description.text = LocalizationMgr.GetInstance().GetLocalizedText("InGameUI_ObjectiveExplain_BuildObj");
			else
				m_Text_Description.text = LocalizationMgr.GetInstance().GetLocalizedText("InGameUI_ObjectiveExplain_BuildObjs");
		}
		else if (p_ObjectiveType == (int)ObjectiveType.OBJTYPE_CLEARDEVTILE)
		{
			Vector3 vPosition = new Vector3(0, 0, 0);

			// Objective types without icons put the description at y=20 and hide every slot.
			vPosition.y += 20;

			m_Text_Description.text = LocalizationMgr.GetInstance().GetLocalizedText("InGameUI_ObjectiveExplain_ClearDevTile");
			m_Text_Description.transform.localPosition = vPosition;

			foreach (GameObject item in m_Objective)
			{
				item.SetActive(false);
			}
		}
		else if (p_ObjectiveType == (int)ObjectiveType.OBJTYPE_CLEARDISTRUBTER)
		{
			Vector3 vPosition = new Vector3(0, 0, 0);

			vPosition.y += 20;

			m_Text_Description.text = LocalizationMgr.GetInstance().GetLocalizedText("InGameUI_ObjectiveExplain_ClearAllDistrupter");
			m_Text_Description.transform.localPosition = vPosition;

			foreach (GameObject item in m_Objective)
			{
				item.SetActive(false);
			}
		}
		else if (p_ObjectiveType == (int)ObjectiveType.OBJTYPE_ESCAPERABBITS)
		{
			Vector3 vPosition = new Vector3(0f, OBJECTIVE_POS_Y, 0f);

			m_Objective[0].SetActive(true);
			m_Objective[0].GetComponentInChildren<Image>().sprite = p_InGamePlay.GetObjSprite(36);
			m_Objective[0].GetComponentInChildren<Text>().text = "X " + p_Param[0];
			SetObjSprite(0, 36, p_InGamePlay);

			for (int i = 1 ; i < (int)PanelObjective.PanelObject.ALL ; ++i)
			{
				m_Objective[i].SetActive(false);
			}

			m_Objective[0].transform.localPosition = vPosition;

			vPosition.y = OBJECTIVEDESC_POS_Y;
			m_Text_Description.transform.localPosition = vPosition;

			m_Text_Description.text = LocalizationMgr.GetInstance().GetLocalizedText("InGameUI_ObjectiveExplain_EscapeAllRabbits");
		}
	}

	/// <summary>
	/// Scales a slot's Image so its sprite keeps its aspect. When the sprite's longer side exceeds
	/// the slot, that side gets scale 1 and the other gets the ratio; otherwise sprite sides are
	/// divided by slot sides. For example, a 50x100 sprite in a 200-tall slot gives scale (0.25,
	/// 0.5).
	/// </summary>
	void SetObjSprite(int p_ObjectivePointer, int p_ObjSort, Main p_InGamePlay)
	{
		float orgScaleX;
		float orgScaleY;

		float objScaleX;
		float objScaleY;

		float dScaleX;
		float dScaleY;

		orgScaleX = p_InGamePlay.GetObjSprite(p_ObjSort).rect.width;
		orgScaleY = p_InGamePlay.GetObjSprite(p_ObjSort).rect.height;
		objScaleX = m_Objective[p_ObjectivePointer].GetComponentInChildren<Image>().rectTransform.rect.width;
		objScaleY = m_Objective[p_ObjectivePointer].GetComponentInChildren<Image>().rectTransform.rect.height;
		
		if (orgScaleX < orgScaleY)
		{
			if (objScaleY < orgScaleY)
			{
				dScaleX = orgScaleX / orgScaleY;
				dScaleY = 1f;
			}
			else
			{
				dScaleX = orgScaleX / objScaleY;
				dScaleY = orgScaleY / objScaleY;
			}
		}
		else
		{
			if (objScaleX < orgScaleX)
			{
				dScaleX = 1f;
				dScaleY = orgScaleY / orgScaleX;
			}
			else
			{
				dScaleX = orgScaleX / objScaleX;
				dScaleY = orgScaleY / objScaleY;
			}
		}

		Vector3 vScale = new Vector3(dScaleX, dScaleY, 1f);
		
		m_Objective[p_ObjectivePointer].GetComponentInChildren<Image>().transform.localScale = vScale;
	}
}
