/*
 * Shows one stage button in the stage list. UpdateBtn looks up the stage's objective and clear
 * record and passes them to SetInfo. SetInfo sets the number, an objective icon scaled to its
 * aspect ratio, up to three stars, and a locked, playable or current look. OnClick finds the menu
 * on the _Director object and asks it to start this stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionBtn : MonoBehaviour 
{
    /// <summary>
    /// {0:00} pads the objective type to two digits, so type 3 loads MainMenu/icon_stage_03.
    /// </summary>
    private const string ICON_CONDITION_TYPE = "MainMenu/icon_stage_{0:00}";
    private const string ICON_CLEAR_STAR = "MainMenu/icon_star_score";
    private const string IMG_BACK_DISABLED = "MainMenu/Stage_panel_01_blind";
    private const string IMG_BACK_ENABLED = "MainMenu/level_button";

    int ID;
    int Type;
    int Clear;

    public Image m_TypeIcon;
    public GameObject m_TextNumber;

    public Image m_Img_Selected;
    public GameObject m_Img_TypeDisabled;
    
    public Image m_Star_1, m_Star_2, m_Star_3;

    public void SetInfo(int id, int type, int clear, int playableIndex)
    {
        // Set Mission ID
        ID = id;
        Type = type;
        Clear = clear;

        // Set Text: STAGE ID
        Text stageID_Text = m_TextNumber.GetComponent<Text>();
        stageID_Text.text = string.Empty + ID;

        // Get Sprite TYPE Icon
        string iconConditionFilePath = string.Format(ICON_CONDITION_TYPE, Type);
        Sprite iconConditionSprite = Resources.Load(iconConditionFilePath, typeof(Sprite)) as Sprite;
        // Use Icon File by Custom or Mission Type
        m_TypeIcon.sprite = iconConditionSprite;
        
        // The longer side keeps scale 1 and the shorter side shrinks by the ratio. For example, a
        // 200 by 100 sprite gets a y scale of 0.5.
        Vector3 iconScale = new Vector3(1f, 1f, 1f);
        // Refresh Ratio of Icon
        if (iconConditionSprite.rect.width > iconConditionSprite.rect.height)
        {
            iconScale.y *= (iconConditionSprite.rect.height / iconConditionSprite.rect.width);
        }
        else
        {
            iconScale.x *= (iconConditionSprite.rect.width / iconConditionSprite.rect.height);
        }
        m_TypeIcon.transform.localScale = iconScale;

        // A clear value outside 0 to 3 leaves the stars as the last call set them.
        if (clear == 0) { m_Star_1.gameObject.SetActive(false); m_Star_2.gameObject.SetActive(false); m_Star_3.gameObject.SetActive(false); }
        else if (clear == 1) { m_Star_1.gameObject.SetActive(true); m_Star_2.gameObject.SetActive(false); m_Star_3.gameObject.SetActive(false); }
        else if (clear == 2) { m_Star_1.gameObject.SetActive(true); m_Star_2.gameObject.SetActive(true); m_Star_3.gameObject.SetActive(false); }
        else if (clear == 3) { m_Star_1.gameObject.SetActive(true); m_Star_2.gameObject.SetActive(true); m_Star_3.gameObject.SetActive(true); }

        // Playable Stage Selection
        if (id > playableIndex) // In this case, Not playable
        {
            // Stages above the current stage index are locked. For example, with current index 5,
            // stage 6 is locked, 5 shows the selected mark, and 1 to 4 are plain playable.
            this.GetComponent<Image>().sprite = Resources.Load(IMG_BACK_DISABLED, typeof(Sprite)) as Sprite;
            this.GetComponent<Button>().interactable = false;

            m_Img_TypeDisabled.SetActive(true);
        }
        else // Playable - Now,Pewviouly
        {
            this.GetComponent<Image>().sprite = Resources.Load(IMG_BACK_ENABLED, typeof(Sprite)) as Sprite;
            this.GetComponent<Button>().interactable = true;
            m_Img_TypeDisabled.SetActive(false);

            // Show Selected Icon
            if (id == playableIndex)
            {
                m_Img_Selected.gameObject.SetActive(true);
            }
            else
            {
                m_Img_Selected.gameObject.SetActive(false);
            }
        }
    }

	// Update is called once per frame
	void Update ()
	{
	}

    /// <summary>
    /// - Update Mission Button Info (Text, Sprite) : POSSIBLE, CLEAR, IMPOSSIBLE
    /// - Update Mission Button Enable : IF (MissionIndex > PLAYABLE) -> INTERACTABLE = FALSE
    /// </summary>
    /// <param name="p_MissionIndex"></param>
    public void UpdateBtn(int p_MissionIndex)
    {
        // Stage indexes run from 0 to the stage count - 1, so indexes from the count on hide the
        // button.
        if(p_MissionIndex >= StageFileLoader.GetInstance().GetStageCount())
        {
            gameObject.SetActive(false);
        }
        else
        {
            sStageInfo y_CurrentStageData = StageFileLoader.GetInstance().GetStageDataByIndex(p_MissionIndex);
            // StageClearInfo is indexed by the same stage index as the stage data.
            SetInfo(p_MissionIndex, y_CurrentStageData.stageObjective, UserInfoManager.GetInstance().GetUserInfo().StageClearInfo[p_MissionIndex], UserInfoManager.GetInstance().GetUserInfo().CurrentStageIndex);
        }
    }

    public void OnClick()
    {
        // The menu is found by object name on every click, so the director object must be named
        // _Director.
        GameObject director = GameObject.Find("_Director");
        director.GetComponent<MainMenu>().OnMissionSelected(ID);
    }
}
