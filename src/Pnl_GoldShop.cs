/*
 * Runs the gold shop panel: it sells gold through Purchaser and grants 200 gold for a rewarded ad
 * through AdsManager, reporting each to the callbacks passed to Open. Open sets the localized
 * labels and enables the ad button only when the reward cooldown has passed and a rewarded video
 * is ready; Update re-enables it later when the cooldown alone allows. A purchase subscribes
 * PurchasedSucceeded to Purchaser.ActionPurchased and sets a guard, so more taps are ignored until
 * a result arrives and unsubscribes it. The back button reaches OnBBTCalled through AndroidBBTMgr
 * and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pnl_GoldShop : MonoBehaviour {

    public Text[] m_Text_BtnBuy;
    public Text m_Text_BtnSeeAd;
    public Text m_Text_AdReward;
    public Button m_Btn_SeeAd;

    System.Action m_BuyCallBack;
    System.Action m_AdCallBack;
    Pnl_Message m_Pnl_Message;

    /// <summary>
    /// True from BuyGold until PurchasedSucceeded receives a result; while it is true, no second
    /// BuyItem is sent.
    /// </summary>
    bool m_PurchaseDupGuard = false;

    // Use this for initialization
    void Awake () {

    }
	
    // Use this for initialization
	void Start () {
        // Runs each time this panel's Start runs.
        Singleton<Purchaser>.Instance.Init();
    }
	
	// Update is called once per frame
	void Update () {
        // 광고 보상 쿨타임 완료체크.
        if(m_Btn_SeeAd.interactable == false && AdsManager.GetInstance().IsRewardCooltimeOk())
        {
            m_Btn_SeeAd.interactable = true;
        }
    }

    /// <summary>
    /// Open does not register with AndroidBBTMgr, yet OnClickClose releases the current target, so
    /// each Open needs a matching stacked SetCBTarget elsewhere.
    /// </summary>
    public void Open(System.Action p_BuyCallBack, System.Action p_AdCallBack)
    {
        SetLocalizedText();
        gameObject.SetActive(true);
        m_BuyCallBack = p_BuyCallBack;
        m_AdCallBack = p_AdCallBack;
        if (AdsManager.GetInstance().IsRewardCooltimeOk() && AdsManager.GetInstance().IsReadyRewardVideoAds(true))
        {
            m_Btn_SeeAd.interactable = true;
        }
        else
        {
            m_Btn_SeeAd.interactable = false;
        }
    }

    void SetLocalizedText()
    {
        foreach (Text p_Text in m_Text_BtnBuy)
        {
            p_Text.text = LocalizationMgr.GetInstance().GetLocalizedText("Common_BuyGold");
        }
        m_Text_BtnSeeAd.text = LocalizationMgr.GetInstance().GetLocalizedText("MainMenu_Btn_Free_CoolTime");
        m_Text_AdReward.text = LocalizationMgr.GetInstance().GetLocalizedText("Quest_Ad");
    }

    public void OnBBTCalled()
    {
        OnClickClose();
    }

    public void OnClickClose()
    {
        //사운드.
        SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK);
        AndroidBBTMgr.GetInstance().ReleaseCurrentCBTarget();
        gameObject.SetActive(false);
    }

    public void BuyGold(int p_Serial)
    {
        if(m_PurchaseDupGuard == false)
        {
            Debug.Log("[TWLog] Pnl_GoldShop.BuyGold() called.");
            SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK);
            // Subscribing before BuyItem means a result raised during that call is still received.
            Purchaser.ActionPurchased += PurchasedSucceeded;
            m_PurchaseDupGuard = true;
            Singleton<Purchaser>.Instance.BuyItem(p_Serial);
        } else
        {
            Debug.Log("[TWLog] Pnl_GoldShop.BuyGold() called. - PurchaseDupGuard activated.");
        }
    }

    public void SeeAd()
    {
        Debug.Log("[TWLog] Show Ad Requested on Pnl_GoldShop.");
        SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK);

        //RewardBasedVideoAd(EditorTestBed 에서 가져옴)가 사용가능한지 확인
        if (AdsManager.GetInstance().IsReadyRewardVideoAds(true))
        {
            // Disabled at once so a second tap cannot request another ad.
            m_Btn_SeeAd.interactable = false;
            AdsManager.GetInstance().ShowRewardAds(FreeGoldShowResult);
        }
    }

    void FreeGoldShowResult()
    {
        UserInfo p_UI = UserInfoManager.GetInstance().GetUserInfo();
        Debug.Log("[TWLog] ShowAdvResult - " + p_UI.NumofGold);

        // The reward is fixed; for example, 1000 gold becomes 1200. It is saved before the
        // callback runs.
        UserInfoManager.GetInstance().IncreaseNumOfGold(200);
        UserInfoManager.GetInstance().Save();
        m_AdCallBack();
    }

    /// <summary>
    /// This Function called by only IAPCallback Funciton.
    /// </summary>
    public void PurchasedSucceeded(bool p_Result)
    {
        if (p_Result == true)
        {
            if (m_PurchaseDupGuard == true)
            {
                Debug.Log("[TWLog] PurchasedSucceeded called with TRUE. PurchaseDupGuard is deactivated.");
				Purchaser.ActionPurchased -= PurchasedSucceeded;
                m_PurchaseDupGuard = false;

                // Grants nothing itself; it only reports to the callback given to Open.
                m_BuyCallBack();
            }
            else
            {
                Debug.Log("[TWLog] Critical Error, PurchaseSucceded() called again. Blocked by PurchaseDupGuard.");
            }
        }
        else
        {
            Debug.Log("[TWLog] PurchasedSucceeded called with FALSE.");
            // A failed result also unsubscribes and clears the guard, so the player can try the
            // purchase again.
            Purchaser.ActionPurchased -= PurchasedSucceeded;
            m_PurchaseDupGuard = false;
        }
    }
}
