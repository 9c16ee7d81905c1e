/*
 * Builds a language picker of fourteen buttons, marks the user's stored choice with a check icon,
 * and moves that check as buttons are pressed. Confirming applies and saves the choice only when
 * the localization manager reports it supported; otherwise the check returns to the stored index
 * and a message box opens. Closing plays a click, releases the current back-button target, asks
 * Option to open its panel, and hides this one.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageSelect : MonoBehaviour {

	public GameObject Option;

    Pnl_Message m_Pnl_Message;

    /// <summary>
    /// Filled in Awake from children "Language_0" to "Language_13"; button i shows LanguageStr[i]
    /// and is checked when it equals the stored language index.
    /// </summary>
    GameObject[] LanguageBtn = new GameObject[14];
	string[] LanguageStr = { "English", "한국어", "Deutsch", "Français",
							 "中文(简体)","中文(繁體)", "Português", "Español",
							 "Pусский", "日本語", "Italiano", "Čeština", "Bahasa Indonesia", "tiếng việt"};
	int CurrLanguageIndex = 1;

	// Use this for initialization
	void Awake () 
	{
		CurrLanguageIndex = UserInfoManager.GetInstance().GetUserInfo().SelectedLanguageIndex;

		for(int i=0; i<14; ++i)
		{
			LanguageBtn[i] = gameObject.transform.Find("Language_"+i).gameObject;
			GameObject CheckIcon = LanguageBtn[i].transform.Find("Check").gameObject;
			Text LanguageText = LanguageBtn[i].transform.Find("Text_Name").GetComponent("Text") as Text;
			if(CurrLanguageIndex == i)
			{
				CheckIcon.SetActive(true);
			}
			LanguageText.text = LanguageStr[i];
            // Names longer than eleven characters, such as "Bahasa Indonesia" at sixteen, get a
            // smaller font.
            if (LanguageText.text.Length > 11)
            {
                LanguageText.fontSize = 17;
            }
		}

        m_Pnl_Message = GameObject.Find("Pnl_Message").GetComponent<Pnl_Message>();
	}
    public void OnBBTCalled()
    {
        ClosePanel();
    }
	public void OnLanguageSelect(int p_Index)
	{
		// Clears the old check first; the loop then lights only the button at p_Index, so an index
		// outside 0 to 13 leaves no check shown and CurrLanguageIndex unchanged.
		GameObject CheckIcon = LanguageBtn[CurrLanguageIndex].transform.Find("Check").gameObject;
		CheckIcon.SetActive(false);

		for(int i=0; i<14; ++i)
		{
			CheckIcon = LanguageBtn[i].transform.Find("Check").gameObject;
			if(p_Index == i)
			{
				CurrLanguageIndex = p_Index;
				CheckIcon.SetActive(true);
			}
		}
		SoundPlayer.GetInstance ().PlayEffectUI (Effect_UI_ID.BUTTON_CLICK, 0d, 1f);
	}

	public void OnConfirm()
	{
        if (LocalizationMgr.GetInstance().CheckLanguageSupported(CurrLanguageIndex))
        {
            UserInfoManager.GetInstance().SetSelectedLanguageIndex(CurrLanguageIndex);
            LocalizationMgr.GetInstance().ChangeLanguage(CurrLanguageIndex);
            UserInfoManager.GetInstance().Save();
            // DontRequireReceiver lets this pass without error if nothing on _Director handles
            // RefreshUILocText.
            GameObject.Find("_Director").SendMessage("RefreshUILocText", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            // Reselecting the stored index restores its check and resets CurrLanguageIndex,
            // dropping the unsupported choice.
            OnLanguageSelect(UserInfoManager.GetInstance().GetUserInfo().SelectedLanguageIndex);
            m_Pnl_Message.OpenAsOkBox("We're sorry, the selected language is not supported yet.", false);
        }
        
		// Runs in both branches, so the panel also closes while the message box is shown.
		ClosePanel();
	}

	public void ClosePanel()
	{
		SoundPlayer.GetInstance ().PlayEffectUI (Effect_UI_ID.BUTTON_CLICK, 0d, 1f);
        AndroidBBTMgr.GetInstance().ReleaseCurrentCBTarget();
        Option.SendMessage("OpenOptionPanel");
        this.gameObject.SetActive(false);
	}
}
