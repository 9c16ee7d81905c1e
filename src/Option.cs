/*
 * Runs the options panel. OpenOptionPanel records the open time, loads saved settings into the
 * toggles and takes the back button. OnConfirm writes the toggles back, saves them and applies
 * background music, and ClosePanel hides the panel and releases the back button. The sound and
 * notification toggles are inverted, so a toggle that is on means that setting is off. OnLogin
 * asks SocialClient to log in or out, and LoginResult rebuilds the button from SocialClient's
 * actual state.
 */
using UnityEngine;
using UnityEngine.UI;

public class Option : MonoBehaviour {

    public Text CaptionText = null;

    public Toggle BGMSoundToggle = null;
    public Toggle EffectSoundToggle = null;
    public Toggle NotifySelectToggle = null;
    public Toggle LoginToggle = null;
    public Text LoginText = null;

    public Text m_BtnText_Language = null;
    public Text m_BtnText_MoreGame = null;

    /// <summary>
    /// True while a login or logout waits for LoginResult, and further requests are blocked until
    /// then.
    /// </summary>
    private bool isProcessing;
    /// <summary>
    /// Login state shown on the button. Refresh takes it from saved data and ResetLoginButton takes
    /// it from SocialClient.
    /// </summary>
    private bool IsLogin;
    public GameObject m_OptionPanel = null;

    public GameObject LanguageSelectPanel = null; //InGameUI
	/// <summary>
	/// Open time used by OnLogin to ignore calls within 0.2 seconds of opening.
	/// </summary>
	private float m_Time_Open;

    void Awake()
    {
    }

    public void Refresh()
    {
        // Saved settings are negated into the toggles, so music that is on shows as an off toggle.
        BGMSoundToggle.isOn =
            !UserInfoManager.GetInstance().GetUserInfo().IsBGMSoundOn;
        EffectSoundToggle.isOn =
            !UserInfoManager.GetInstance().GetUserInfo().IsEffectSoundOn;
        NotifySelectToggle.isOn =
            !UserInfoManager.GetInstance().GetUserInfo().IsPushOn;

        LoginToggle.isOn = UserInfoManager.GetInstance().GetUserInfo().IsStoreLogin;
        IsLogin = LoginToggle.isOn;
        if (IsLogin)
        {
            LoginText.text = "LOGOUT";
        }
        else if (!IsLogin)
        {
            LoginText.text = "LOGIN";
        }

        // The back button goes to this panel's OnBBTCalled while it is open.
        AndroidBBTMgr.GetInstance().SetCBTarget(this.gameObject, true, false);
    }

    public void OpenOptionPanel()
    {
		m_Time_Open = Time.time;
        Refresh();
        m_OptionPanel.SetActive(true);
    }

    public void OnBBTCalled()
    {
        ClosePanel();
    }

    #region Option Panel Button Action

    public void OnBGMSound()
    {
        //sound 관련
        SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK, 0.0f);
    }

    public void OnEffectSound()
    {
        //sound 관련
        SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK, 0.0f);
    }

    public void OnLanguageSelect()
    {
        ClosePanel();
        LanguageSelectPanel.SetActive(true);
        AndroidBBTMgr.GetInstance().SetCBTarget(LanguageSelectPanel, true, false);
    }

    public void OnMoreGame()
    {
        //sound 관련
        SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK, 0.0f);
        Application.OpenURL("http://play.google.com/store/apps/dev?id=0000000000000000000");
    }

    public void OnNotifySelect() //Notification API
    {
        //sound 관련
        SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK, 0.0f);
    }

    public void OnSendMail()
    {
        SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK, 0.0f);
        string sendMail = "support@mail.example";
        string subject = "TripleWorld CS";
        // Opens the device mail app with a fixed recipient and subject.
        Application.OpenURL("mailto:" + sendMail + "?subject=" + subject);
    }

    public void OnReview()
    {
        SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK, 0.0f);

        // Logs a one-time event before opening the store review page.
        AdbrixManager.GetInstance().LogEventFirstTime("GoToReview");

        Application.OpenURL("https://play.google.com/store/apps/details?id=com.calverex.tripleworld");
    }

    public void OnLogin()
    {
		if(m_Time_Open + 0.2f > Time.time)
		{
			return;
		}

        // Acts only when the button state and SocialClient agree and no request is pending. The
        // handler is subscribed before the call, so a result reported during the call is still
        // received.
        if (IsLogin == true && Singleton<SocialClient>.Instance.IsLogin == true && isProcessing == false)
        {
            isProcessing = true;
            SocialClient.LoginResult += this.LoginResult;
            Singleton<SocialClient>.Instance.Logout();
            return;
        }

        if (IsLogin == false && Singleton<SocialClient>.Instance.IsLogin == false && isProcessing == false)
        {
            isProcessing = true;
            SocialClient.LoginResult += this.LoginResult;
            Singleton<SocialClient>.Instance.Login();
            return;
        }
    }

    //Called by Social Client when an log in process was ended
    public void LoginResult(bool success)
    {
        // Unsubscribing here keeps one handler per request. The success flag is not read.
        isProcessing = false;
        SocialClient.LoginResult -= this.LoginResult;

        ResetLoginButton();
    }

    private void ResetLoginButton()
    {
        // 콜백이 실패해도, SocialClient에 로그인 정보가 있을 수 있으므로, SocialClient 로그인 상태 기반으로 UI 갱신
        if (Singleton<SocialClient>.Instance.IsLogin == true)
        {
            Debug.Log("[TWLog] Now login to store.");
            IsLogin = true;
            LoginToggle.isOn = true;
            LoginText.text = "LOGOUT";
        }
        else
        {
            Debug.Log("[TWLog] Now logout to store.");
            IsLogin = false;
            LoginToggle.isOn = false;
            LoginText.text = "LOGIN";
        }
    }

    // Close : Just disable self game object
    public void ClosePanel()
    {
        SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK, 0.0f);
        // Gives the back button back to whichever target held it before.
        AndroidBBTMgr.GetInstance().ReleaseCurrentCBTarget();
        m_OptionPanel.SetActive(false);
    }

    public void OnConfirm()
    {
        // Toggle values are negated back into the settings before saving.
        UserInfoManager.GetInstance().SetIsBGMSoundOn(!BGMSoundToggle.isOn);
        UserInfoManager.GetInstance().SetIsEffectSoundOn(!EffectSoundToggle.isOn);
        UserInfoManager.GetInstance().SetIsPushOn(!NotifySelectToggle.isOn);
        UserInfoManager.GetInstance().Save();

        // Only music is applied at once. An on toggle means music off, so it stops, and otherwise
        // the main theme restarts.
        if (BGMSoundToggle.isOn == true)
        {
            SoundPlayer.GetInstance().SetBGMOff();
        }
        else
        {
            SoundPlayer.GetInstance().PlayBGM(PlayingBGMType.MAINTHEME);
        }
        ClosePanel();
    }
    #endregion



}
