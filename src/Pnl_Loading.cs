/*
 * Shows the loading panel: Open sets the localized loading caption followed by three dots and
 * activates the panel. Nothing here hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pnl_Loading : MonoBehaviour {

    ////Variables___________________________________________________________________________________
    // Components 
    public Text m_Text_Loading;


    ////Functions____________________________________________________________________________________
    // Unity Callback

    void Start () {
	
	}

	void Update () {
	
	}

    #region Public Functions
    public void Open()
    {
        m_Text_Loading.text = string.Empty + LocalizationMgr.GetInstance().GetLocalizedText("Start_Loading") + "...";
        this.gameObject.SetActive(true);
    }
    #endregion
}
