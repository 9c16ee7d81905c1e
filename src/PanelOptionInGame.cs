/*
 * Shows the in-game sound options board and writes the choices back to the saved user settings.
 * Open loads the toggles and registers this object as the back-button target. OnConfirm saves,
 * switches music off or restarts it; it and back hide the board, hand the back button back and lift
 * the block through the InGameUIMgr stored by Open, so Open must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelOptionInGame : MonoBehaviour
{
	InGameUIMgr m_InGameUIMgr;

	public GameObject m_OptionBoard = null;
	public Toggle BGMSoundToggle = null;
	public Toggle EffectSoundToggle = null;

	void Awake()
	{
		m_OptionBoard.SetActive(false);
	}

	public void OnBBTCalled()
	{
		SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK);

		// Back closes the board without saving any toggle changes.
		AndroidBBTMgr.GetInstance().ReleaseCurrentCBTarget();

		m_OptionBoard.SetActive(false);
		m_InGameUIMgr.SetInGameUIBlockRelease();
	}

	public void OnBGMSound()
	{
		SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK); 
	}

	public void OnEffectSound()
	{
		SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK); 
	}

	public void Open(InGameUIMgr p_InGameUIMgr)
	{
		m_InGameUIMgr = p_InGameUIMgr;

		m_OptionBoard.SetActive(true);

		// The toggles are inverted: a checked toggle means that sound is off.
		BGMSoundToggle.isOn = !UserInfoManager.GetInstance().GetUserInfo().IsBGMSoundOn;
		EffectSoundToggle.isOn = !UserInfoManager.GetInstance().GetUserInfo().IsEffectSoundOn;

		AndroidBBTMgr.GetInstance().SetCBTarget(gameObject, true);
	}

	public void OnConfirm()
	{
		SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK); 

		UserInfoManager.GetInstance().SetIsBGMSoundOn(!BGMSoundToggle.isOn);
		UserInfoManager.GetInstance().SetIsEffectSoundOn(!EffectSoundToggle.isOn);
		UserInfoManager.GetInstance().Save();

		// Only music is applied immediately here; the effect setting is just saved.
		if (BGMSoundToggle.isOn)
			SoundPlayer.GetInstance().SetBGMOff();
		else
			SoundPlayer.GetInstance().PlayBGM(PlayingBGMType.PLAYTHEME);
		
		AndroidBBTMgr.GetInstance().ReleaseCurrentCBTarget();
		m_OptionBoard.SetActive(false);
		m_InGameUIMgr.SetInGameUIBlockRelease();
	}
}
