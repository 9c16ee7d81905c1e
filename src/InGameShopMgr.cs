/*
 * Runs the in-game shop panel. It labels the buttons, shows fixed prices, and spends either gold
 * or owned item counts on an undo, a piece for the next step, or the telescope view. Awake fills
 * the texts and finds the shared message panel. Start then builds the static price table, hides
 * the shop and shrinks the next-of-next display. The Main reference stays null until
 * SetInGamePlayInstance runs. Each successful purchase saves user info, notifies Main and closes
 * the panel. A failed purchase opens a yes/no box, and its Yes answer comes back to OnMBYes, which
 * opens the gold shop.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class InGameShopMgr : MonoBehaviour {

	/// <summary>
	/// Found by object name in Awake. This message box reports back through OnMBYes and OnMBOk with
	/// the serial given to SetCallBackReceiver: 0 for shop notices and failed purchases, 1 after
	/// buying gold.
	/// </summary>
	Pnl_Message		m_Pnl_Message;

	public GameObject	m_Panel_Shop;
	public Pnl_GoldShop	m_Panel_GoldShop;
	public GameObject	m_Panel_NextOfNextBack;			// 다음다음 단계에서 넘어가는 오브젝트가 뭔지 보여주기 위한 UI.
	public Image		m_Img_NextObjsBack;				// 상점 중에 다음다음 단계에서 넘어가는 오브젝트들이 세개가 있는것 처럼
														// 보이게 만드는 이미지. 실제로 오브젝트가 활성화되면 이미지 변경 필요. SetNextOfNextObjUI()
	private Vector2		m_ImgNOB_OrgOffsetMin;			// SetNextOfNextObjUI()에서 이미지의 크기를 넓히고자 할때 사용됨.

	/// <summary>
	/// OnClickShopBtn returns early while this is null. The purchase handlers reach it only after
	/// the shop has opened.
	/// </summary>
	public Main			m_InGamePlay;

	// Text
	public Text			m_Text_Btn_Undo;
	public Text			m_Text_Btn_Engineer;
	public Text			m_Text_Btn_Excavator;
	public Text			m_Text_Btn_Magician;
	public Text			m_Text_Btn_Nature1;
	public Text			m_Text_Btn_Nature2;
	public Text			m_Text_Btn_Nature3;
	public Text			m_Text_Btn_Nature4;
	public Text			m_Text_Btn_City1;
	public Text			m_Text_Btn_City2;
	public Text			m_Text_Btn_City3;
	public Text			m_Text_Btn_City4;
	public Text			m_Text_Btn_ChargeGold;
	public Text			m_Text_Btn_Telescope;
	public Text			m_Price_Undo;
	public Text			m_Price_Engineer;
	public Text			m_Price_Excavator;
	public Text			m_Price_Magician;
	public Text			m_Price_Nature1;
	public Text			m_Price_Nature2;
	public Text			m_Price_Nature3;
	public Text			m_Price_Nature4;
	public Text			m_Price_City1;
	public Text			m_Price_City2;
	public Text			m_Price_City3;
	public Text			m_Price_City4;
	public Text			m_Price_Telescope;
	public Text			m_Text_CantUndo;
	public Text			m_Text_TSCantBuyMore;

	public GameObject	m_GO_BtnUndo_PriceBack;
	public GameObject	m_GO_BtnTelescope_PriceBack;

	public Text			m_Text_NumOfEngineer;
	public Text			m_Text_NumOfExcavator;
	public Text			m_Text_NumOfMagician;
	public GameObject	m_GO_BtnEngineer_PriceBack;
	public GameObject	m_GO_BtnExcavator_PriceBack;
	public GameObject	m_GO_BtnMagician_PriceBack;

	public Button		m_Btn_Undo;
	public Button		m_Btn_Telescope;

	/// <summary>
	/// Built in every Start. Keys are the objType values passed to OnClickBuyObj, plus 1001 for
	/// undo and 1002 for telescope. Looking up a key that is not listed throws
	/// KeyNotFoundException.
	/// </summary>
	private static Dictionary<int,int>		m_Dic_ItemPrice;		// readonly처럼 사용되므로 Set하지 않음. (more than const)
	/// <summary>
	/// True until a telescope purchase succeeds, and true again after ResetBuyTelescope. It keeps
	/// the telescope to one purchase per reset.
	/// </summary>
	private						bool		m_IsNextOfNextBuyable;

	#region Basing_Method
	void Start () 
	{
		m_InGamePlay = null;		// Start는 Awake보다 조금 늦게 발생되는 함수로 InGameUIMgr이 이후에 Set해줌.

		SetupItemPrice();

		m_Panel_Shop.SetActive(false);
		m_IsNextOfNextBuyable = true;

		// 다음다음 단계에서 넘어가는 오브젝트 표시 부분 크기 늘림->줄임 위해 private멤버 설정.
		m_ImgNOB_OrgOffsetMin = m_Img_NextObjsBack.rectTransform.offsetMin;
		// Must run after offsetMin is captured, because the width it sets is measured from that
		// saved value.
		SetNextOfNextObjUI(false);

		SetUndoable(false);		// 초기 프레임에는 Undo불가능하도록 처리 (방어코드)
	}

	void Awake()
	{
		// Awake runs before Start, so all labels and price texts are filled before the panel is
		// first shown.
		m_Text_Btn_Undo.text = LocalizationMgr.GetInstance().GetLocalizedText ("InGameShop_Btn_Undo");
		m_Text_Btn_Engineer.text = LocalizationMgr.GetInstance().GetLocalizedText ("InGameShop_Btn_Engineer");
		m_Text_Btn_Excavator.text = LocalizationMgr.GetInstance().GetLocalizedText ("InGameShop_Btn_Excavator");
		m_Text_Btn_Magician.text = LocalizationMgr.GetInstance().GetLocalizedText ("InGameShop_Btn_Magician");
		m_Text_Btn_Nature1.text = LocalizationMgr.GetInstance().GetLocalizedText ("InGameShop_Btn_Nature1");
		m_Text_Btn_Nature2.text = LocalizationMgr.GetInstance().GetLocalizedText ("InGameShop_Btn_Nature2");
		m_Text_Btn_Nature3.text = LocalizationMgr.GetInstance().GetLocalizedText ("InGameShop_Btn_Nature3");
		m_Text_Btn_Nature4.text = LocalizationMgr.GetInstance().GetLocalizedText ("InGameShop_Btn_Nature4");
		m_Text_Btn_City1.text = LocalizationMgr.GetInstance().GetLocalizedText ("InGameShop_Btn_City1");
		m_Text_Btn_City2.text = LocalizationMgr.GetInstance().GetLocalizedText ("InGameShop_Btn_City2");
		m_Text_Btn_City3.text = LocalizationMgr.GetInstance().GetLocalizedText ("InGameShop_Btn_City3");
		m_Text_Btn_City4.text = LocalizationMgr.GetInstance().GetLocalizedText ("InGameShop_Btn_City4");
		m_Text_Btn_ChargeGold.text = LocalizationMgr.GetInstance().GetLocalizedText ("InGameShop_Btn_ChargeGold");
		m_Text_Btn_Telescope.text = LocalizationMgr.GetInstance().GetLocalizedText ("InGameShop_Btn_Telescope");

		m_Text_CantUndo.text = LocalizationMgr.GetInstance().GetLocalizedText ("InGameShop_CantUndo");
		m_Text_TSCantBuyMore.text = LocalizationMgr.GetInstance().GetLocalizedText ("InGameShop_TSCantBuyMore");

		// These displayed prices are literals kept equal by hand to the values in SetupItemPrice.
		// Changing a price means editing both places, or the shown price will differ from the
		// charged one.
		m_Price_Undo.text = "" + 250;
		m_Price_Engineer.text = "" + 500;
		m_Price_Excavator.text = "" + 350;
		m_Price_Magician.text = "" + 500;
		m_Price_Nature1.text = "" + 100;
		m_Price_Nature2.text = "" + 200;
		m_Price_Nature3.text = "" + 300;
		m_Price_Nature4.text = "" + 400;
		m_Price_City1.text = "" + 100;
		m_Price_City2.text = "" + 200;
		m_Price_City3.text = "" + 300;
		m_Price_City4.text = "" + 400;
		m_Price_Telescope.text = "" + 300;

		// Hidden until a telescope purchase succeeds, and hidden again by ResetBuyTelescope.
		m_Text_TSCantBuyMore.enabled = false;

		// If no active object named Pnl_Message exists, Find returns null and GetComponent throws
		// NullReferenceException.
		m_Pnl_Message = GameObject.Find("Pnl_Message").GetComponent<Pnl_Message>();

		// Requires this object to sit under an InGameUIMgr; the same parent lookup is used for
		// every gold refresh and UI-block release.
		GetComponentInParent<InGameUIMgr>().RefreshGold ();
	}

	void Update () {
	}
	#endregion

	#region Order_Control
	void SetupItemPrice()
	{
		m_Dic_ItemPrice = new Dictionary<int, int> ();
		m_Dic_ItemPrice.Add (1001, 250);			// 고정 가격 (Undo)
		m_Dic_ItemPrice.Add (1002, 300);			// 고정 가격 (Telescope)
		m_Dic_ItemPrice.Add (33, 500);				// 고정 가격 (Engineer)
		m_Dic_ItemPrice.Add (34, 350);				// 고정 가격 (Excavator)
		m_Dic_ItemPrice.Add (35, 500);				// 고정 가격 (Magician)
		m_Dic_ItemPrice.Add (1, 100);				// 고정 가격 (Nature1)
		m_Dic_ItemPrice.Add (2, 200);				// 고정 가격 (Nature2)
		m_Dic_ItemPrice.Add (3, 300);				// 고정 가격 (Nature3)
		m_Dic_ItemPrice.Add (4, 400);				// 고정 가격 (Nature4)
		m_Dic_ItemPrice.Add (17, 100);				// 고정 가격 (City1)
		m_Dic_ItemPrice.Add (18, 200);				// 고정 가격 (City2)
		m_Dic_ItemPrice.Add (19, 300);				// 고정 가격 (City3)
		m_Dic_ItemPrice.Add (20, 400);				// 고정 가격 (City4)
	}
	#endregion

	#region UI_Control
	/// <summary>
	/// Same effect as CloseInGameShopPanel, for callers that reach this object through the
	/// AndroidBBTMgr target set when the shop opens.
	/// </summary>
	public void OnBBTCalled()
	{
		CloseInGameShopPanel ();
	}

	/// <summary>
	/// Every successful purchase ends here. It releases the AndroidBBTMgr target, hides the panel,
	/// redraws gold and lifts the UI block that OnClickShopBtn set.
	/// </summary>
	public void CloseInGameShopPanel()
	{
		SoundPlayer.GetInstance().PlayEffectUI (Effect_UI_ID.BUTTON_CLICK, 0, 1.0f);

		AndroidBBTMgr.GetInstance().ReleaseCurrentCBTarget ();
		m_Panel_Shop.SetActive (false);

		GetComponentInParent<InGameUIMgr>().RefreshGold ();
		GetComponentInParent<InGameUIMgr>().SetInGameUIBlockRelease ();
	}

	/// <summary>
	/// Works as a toggle. The UI is blocked before the tutorial check, so every path must end in a
	/// release: closing through CloseInGameShopPanel, or the tutorial notice whose OK returns
	/// serial 0 to OnMBOk.
	/// </summary>
	public void OnClickShopBtn(bool p_OpenGoldShop = false) 
	{
		if (m_InGamePlay == null) return;

		SoundPlayer.GetInstance().PlayEffectUI (Effect_UI_ID.BUTTON_CLICK, 0, 1.0f);

		m_InGamePlay.SetUIBlocked (true);

		if (!m_InGamePlay.IsInTutorial ()) {

			if (m_Panel_Shop.activeSelf) {
				// 닫기
				CloseInGameShopPanel ();
			} else {
				// 열기
				SoundPlayer.GetInstance().PlayEffectUI (Effect_UI_ID.BUTTON_CLICK, 0, 1.0f);
				// Makes this shop the AndroidBBTMgr callback target while it is open;
				// CloseInGameShopPanel releases it.
				AndroidBBTMgr.GetInstance().SetCBTarget (this.gameObject, true, false);
				m_Panel_Shop.SetActive (true);

				// 아이템 보유 정보(갯수)를 아이템 버튼에 반영
				CheckPossessedItem ();

				// GoldShop도 바로 띄워줘야 하는 경우
				if (p_OpenGoldShop) {
					// Opens the gold shop on top of the item shop, which stays active underneath.
					OnClickGoldShop();
				}
			}

		} else {

			// Serial 0 makes OnMBOk release the UI block set above once the notice is dismissed.
			m_Pnl_Message.OpenAsOkBox( LocalizationMgr.GetInstance().GetLocalizedText ("InGameUI_Message_NoShopInTutorial"), false );
			m_Pnl_Message.SetCallBackReceiver (this.gameObject, 0);
		}
	}

	// Item 보유 아이템(갯수)가 0인지 확인하고 버튼에 표시 반영하는 함수
	private void CheckPossessedItem()
	{
		// 엔지니어
		if (UserInfoManager.GetInstance().GetUserInfo().NumofItem_Engineer > 0) {

			// When a count is above zero, the price background is hidden and "X n" is shown, since
			// OnClickBuyObj uses an owned item before spending gold. For example, 2 engineers
			// shows "X 2" and no price.
			m_Text_NumOfEngineer.text = "X " + UserInfoManager.GetInstance().GetUserInfo().NumofItem_Engineer;
			m_Text_NumOfEngineer.enabled = true;
			m_GO_BtnEngineer_PriceBack.SetActive (false);
		} else {
			m_Text_NumOfEngineer.enabled = false;
			m_GO_BtnEngineer_PriceBack.SetActive (true);
		}

		// 굴삭기
		if (UserInfoManager.GetInstance().GetUserInfo().NumofItem_Excavator > 0) {
			m_Text_NumOfExcavator.text = "X " + UserInfoManager.GetInstance().GetUserInfo().NumofItem_Excavator;
			m_Text_NumOfExcavator.enabled = true;
			m_GO_BtnExcavator_PriceBack.SetActive (false);
		} else {
			m_Text_NumOfExcavator.enabled = false;
			m_GO_BtnExcavator_PriceBack.SetActive (true);
		}

		// 마법사
		if (UserInfoManager.GetInstance().GetUserInfo().NumofItem_Magician > 0) {
			m_Text_NumOfMagician.text = "X " + UserInfoManager.GetInstance().GetUserInfo().NumofItem_Magician;
			m_Text_NumOfMagician.enabled = true;
			m_GO_BtnMagician_PriceBack.SetActive (false);
		} else {
			m_Text_NumOfMagician.enabled = false;
			m_GO_BtnMagician_PriceBack.SetActive (true);
		}
	}

	public void OnClickUndo()
	{
		SoundPlayer.GetInstance().PlayEffectUI (Effect_UI_ID.BUTTON_CLICK, 0, 1.0f);

		// On success, the 250 gold from key 1001 is spent, the result is saved and Main is told to
		// undo. If the deduction returns false, the yes/no box below appears instead.
		if (UserInfoManager.GetInstance ().DecreaseNumOfGold (m_Dic_ItemPrice [1001])) {
			UserInfoManager.GetInstance().Save ();
			m_InGamePlay.SendMessage ("SetUndo");
			// Undo stays unavailable after one purchase until SetUndoable(true) is called again.
			this.SetUndoable (false);

			CloseInGameShopPanel ();

			// 어드브릭스 연동 (Click Undo Buy Button)
			string __log_name = "Buy_Undo";
			AdbrixManager.GetInstance ().LogEventFirstTime (__log_name);
			AdbrixManager.GetInstance ().LogEventRetention (__log_name);
		}
		else {
			m_Pnl_Message.OpenAsYNBox( LocalizationMgr.GetInstance().GetLocalizedText ("InGameShop_Message_NOG_GoToShop"), false );
			m_Pnl_Message.SetCallBackReceiver (this.gameObject, 0);
		}
	}

	/// <summary>
	/// For objType 33, 34 and 35, an owned item is used first and gold is touched only if the
	/// decrease call returns false. Example: objType 34 with the item decrease returning false
	/// costs 350 gold. Other types, such as objType 1 at 100 gold, always go straight to gold.
	/// </summary>
	public void OnClickBuyObj(int objType)
	{
		bool __b_UsedPotion = false;
		bool __b_Succed = false;

		SoundPlayer.GetInstance().PlayEffectUI (Effect_UI_ID.BUTTON_CLICK, 0, 1.0f);

		// 소지 아이템 갯수부터 체크 (구매가 아닌 소지 아이템 사용)
		if ( (objType == 33) && UserInfoManager.GetInstance().DecreaseNumofItem_Engineer() ) {
			__b_UsedPotion = true;
		}
		else if ( (objType == 34) && UserInfoManager.GetInstance().DecreaseNumofItem_Excavator() ) {
			__b_UsedPotion = true;
		}
		else if ( (objType == 35) && UserInfoManager.GetInstance().DecreaseNumofItem_Magician() ) {
			__b_UsedPotion = true;
		}

		// 갯수 확인하고 구매 ( Buy Object )
		if (!__b_UsedPotion) {
			
			if (UserInfoManager.GetInstance ().DecreaseNumOfGold (m_Dic_ItemPrice [objType])) {
				__b_Succed = true;

				// 어드브릭스 연동 (Click Buy Nature and City Button)
				string __log_name = string.Empty;
				if (objType == 1) {
					__log_name = "Buy_Nat1";
				} else if (objType == 2) {
					__log_name = "Buy_Nat2";
				} else if (objType == 3) {
					__log_name = "Buy_Nat3";
				} else if (objType == 4) {
					__log_name = "Buy_Nat4";
				} else if (objType == 17) {
					__log_name = "Buy_Cit1";
				} else if (objType == 18) {
					__log_name = "Buy_Cit2";
				} else if (objType == 19) {
					__log_name = "Buy_Cit3";
				} else if (objType == 20) {
					__log_name = "Buy_Cit4";
				} else if (objType == 33) {
					__log_name = "Buy_Eng";
				} else if (objType == 34) {
					__log_name = "Buy_Exc";
				} else if (objType == 35) {
					__log_name = "Buy_Mag";
				}
				AdbrixManager.GetInstance ().LogEventFirstTime (__log_name);
				AdbrixManager.GetInstance ().LogEventRetention (__log_name);
			}
		}
		// Potion 사용. 현재 보유 아이템(갯수) UI를 반영하고 어드브릭스 연동
		else {
			// Redraws the counts because one owned item was just used.
			CheckPossessedItem ();
			__b_Succed = true;

			// 어드브릭스 연동 (Click Use Potion Buy Button)
			string __log_name = string.Empty;
			if (objType == 33) {
				__log_name = "Use_Eng";
			} else if (objType == 34) {
				__log_name = "Use_Exc";
			} else if (objType == 35) {
				__log_name = "Use_Mag";
			}
			AdbrixManager.GetInstance ().LogEventFirstTime (__log_name);
			AdbrixManager.GetInstance ().LogEventRetention (__log_name);
		}

		 // 공통 처리
		if (__b_Succed) {
			UserInfoManager.GetInstance().Save ();
			m_InGamePlay.SetObjOnNext (objType);
			CloseInGameShopPanel ();
		} else {
			m_Pnl_Message.OpenAsYNBox( LocalizationMgr.GetInstance().GetLocalizedText ("InGameShop_Message_NOG_GoToShop"), false );
			m_Pnl_Message.SetCallBackReceiver (this.gameObject, 0);
		}
	}

	public void OnClickBuyTelescope()
	{
		// Returns before the click sound, so repeated clicks after a purchase do nothing, even
		// though the button is also made non-interactable.
		if (!m_IsNextOfNextBuyable)
			return;

		SoundPlayer.GetInstance().PlayEffectUI (Effect_UI_ID.BUTTON_CLICK, 0, 1.0f);

		if (UserInfoManager.GetInstance ().DecreaseNumOfGold (m_Dic_ItemPrice [1002])) {
			m_IsNextOfNextBuyable = false;
			UserInfoManager.GetInstance().Save ();

			m_Btn_Telescope.interactable = false;
			m_GO_BtnTelescope_PriceBack.SetActive (false);
			m_Text_TSCantBuyMore.enabled = true;

			// Widens the next-of-next display to its 312-unit size.
			SetNextOfNextObjUI (true);

			m_InGamePlay.SendMessage ("SetNextOfNextActivated");
			CloseInGameShopPanel ();

			// 어드브릭스 연동 (Click Buy Telescope Button)
			string __log_name = "Buy_Tele";
			AdbrixManager.GetInstance ().LogEventFirstTime (__log_name);
			AdbrixManager.GetInstance ().LogEventRetention (__log_name);
		}
		else {
			m_Pnl_Message.OpenAsYNBox( LocalizationMgr.GetInstance().GetLocalizedText ("InGameShop_Message_NOG_GoToShop"), false );
			m_Pnl_Message.SetCallBackReceiver (this.gameObject, 0);
		}
	}


	// GoldShop 영역.
	public void OnClickGoldShop()
	{
		SoundPlayer.GetInstance().PlayEffectUI (Effect_UI_ID.BUTTON_CLICK, 0, 1.0f);

		// Moves the AndroidBBTMgr target to the gold shop panel. Open receives the two callbacks
		// below, for a gold purchase and for an ad.
		AndroidBBTMgr.GetInstance().SetCBTarget (m_Panel_GoldShop.gameObject, true, false);
		m_Panel_GoldShop.Open (OnBuyGold, OnAdOnGoldShop);
	}

	public void OnBuyGold()
	{
		GetComponentInParent<InGameUIMgr>().RefreshGold ();

		m_Pnl_Message.OpenAsOkBox (LocalizationMgr.GetInstance ().GetLocalizedText ("Common_GoldBought"), false);
		// Serial 1 keeps OnMBOk from lifting the UI block, so the shop stays open after gold is
		// bought.
		m_Pnl_Message.SetCallBackReceiver (this.gameObject, 1);
	}

	public void OnAdOnGoldShop()
	{
		GetComponentInParent<InGameUIMgr>().RefreshGold ();
		GetComponentInParent<InGameUIMgr>().RequestQuestCheck_Ad ( m_Panel_GoldShop.transform.position );
	}

	/// <summary>
	/// Ignores the serial. Every yes/no box here is a not-enough-gold prompt, so Yes always opens
	/// the gold shop.
	/// </summary>
	public void OnMBYes(int p_Serial)
	{
		// 어디를 직접 누르고 왔던 간에, 일단 GoldShop을 열기만 하면 됨.
		OnClickGoldShop ();
	}

	public void OnMBOk(int p_Serial)
	{
		// Only serial 0, the tutorial notice, releases the block. Serial 1, after gold is bought,
		// leaves the shop blocked and open.
		if (p_Serial == 0) {
			GetComponentInParent<InGameUIMgr>().SetInGameUIBlockRelease ();
		}
	}
	#endregion

	#region CrossControll
	/// <summary>
	/// Call this after Start, because Start sets the field back to null.
	/// </summary>
	public void SetInGamePlayInstance(Main p_InGamePlay)
	{
		m_InGamePlay = p_InGamePlay;
	}
	#endregion

	#region DynamicControl
	// Function for Enable/Disable Feature

	// Undo 버튼을 활성/비활성 해주는 함수.
	public void SetUndoable(bool p_IsUndoable)
	{
		// The button, its price background and the cannot-undo text switch together, so exactly
		// one of price or notice shows.
		m_Btn_Undo.interactable = p_IsUndoable;
		m_GO_BtnUndo_PriceBack.SetActive(p_IsUndoable);
		m_Text_CantUndo.enabled = !p_IsUndoable;
	}

	/// <summary>
	/// Undoes every change that OnClickBuyTelescope made, including shrinking the next-of-next
	/// display back to its 200-unit size.
	/// </summary>
	public void ResetBuyTelescope()
	{
		m_IsNextOfNextBuyable = true;
		m_Btn_Telescope.interactable = true;
		m_GO_BtnTelescope_PriceBack.SetActive(true);
		m_Text_TSCantBuyMore.enabled = false;

		SetNextOfNextObjUI (false);
	}

	// Function for UI

	// UI 다음다음 단계 오브젝트가 뭔지 알려주기 위해 UI를 늘이도록 하는 기능
	private void SetNextOfNextObjUI(bool p_IsActive)
	{
		m_Panel_NextOfNextBack.SetActive (p_IsActive);

		// 다음다음 단계에서 넘어가는 오브젝트가 뭔지 보여주기 위한 UI의 크기 조정.
		Vector2 l_OffsetMax = m_Img_NextObjsBack.rectTransform.offsetMax;
		// Only x changes. With a saved offsetMin.x of 0, the right edge moves to 312 when active
		// and 200 when inactive; with equal anchors, that makes the image 312 or 200 units wide.
		if (p_IsActive)
			l_OffsetMax.x = m_ImgNOB_OrgOffsetMin.x + 312f;
		else
			l_OffsetMax.x = m_ImgNOB_OrgOffsetMin.x + 200f;
		m_Img_NextObjsBack.rectTransform.offsetMax = l_OffsetMax;
	}
	#endregion
}
