/*
 * Shows one evolution chain as a row of object sprites joined by arrows, sized to its length. Open
 * finds the chain base from the object kind and widens the backing image and close button to the
 * row width. It shifts everything left if the row would pass x=340, then places sprites and arrows
 * from left to right. Close hides every sprite and arrow and reports tutorial progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pnl_ObjEvoHelper : MonoBehaviour
{
	Main m_InGamePlay;
	InGameUIMgr m_InGameUIMgr;

	public Image m_Img_Back = null;
	public Image[] m_Img_Obj = null;
	public Image[] m_Img_Arrow = null;
	public Button m_Btn_Close = null;

	bool m_IsOpen;

	const float W_Obj = 48f;
	const float W_Arrow = 15f;
	const float W_Gap = 8f;
	const float W_Margin = 10f;

	// Use this for initialization
	void Start ()
	{
	
	}


	// Update is called once per frame
	void Update ()
	{
	
	}

	public bool IsOpen()
	{
		return m_IsOpen;
	}

	public void Open(Main p_InGamePlay, InGameUIMgr p_InGameUIMgr, int p_ObjKind)
	{
		gameObject.SetActive(true);
		AndroidBBTMgr.GetInstance().SetCBTarget(gameObject, true);

		m_IsOpen = true;

		m_InGamePlay = p_InGamePlay;
		m_InGameUIMgr = p_InGameUIMgr;

		int nReferenceSort = 0;

		// Kinds 1–16 and 17–32 form two chains with bases 1 and 17. Any other kind returns early,
		// leaving the panel active and IsOpen true with nothing laid out.
		if (1 <= p_ObjKind && p_ObjKind <= 16)
			nReferenceSort = 1;
		else if (17 <= p_ObjKind && p_ObjKind <= 32)
			nReferenceSort = 17;
		else
			return;

		// Width is one object plus two margins, plus an arrow, two gaps and an object per step
		// above the base. For example, kind 19 with base 17 gives 68 + 2×79 = 226.
		float width = W_Margin * 2f + W_Obj;
		for (int nCntObj = 0; nCntObj < p_ObjKind - nReferenceSort; ++nCntObj)
			width += W_Arrow + W_Gap * 2f + W_Obj;
		
		//Back Image Size Control(No Aspect ) (678 / 118) -> width X 118
		Vector2 v2Offset_Min = m_Img_Back.rectTransform.offsetMin;
		Vector2 v2Offset_Max = m_Img_Back.rectTransform.offsetMax;

		v2Offset_Min.x = -1 * width / 2f;
		v2Offset_Max.x = width / 2f;

		float fPanelXPos = ((RectTransform)gameObject.transform).anchoredPosition.x;
		float diffX = 0f;
		// Keeps the right edge at or below 340. With anchored x 200 and width 226 the edge is 313,
		// so there is no shift; at x 260 the edge is 373 and everything moves 33 left.
		if (fPanelXPos + v2Offset_Max.x > 340f)
			diffX = fPanelXPos + v2Offset_Max.x - 340f;

		v2Offset_Min.x -= diffX;
		v2Offset_Max.x -= diffX;

		m_Img_Back.rectTransform.offsetMin = v2Offset_Min;
		m_Img_Back.rectTransform.offsetMax = v2Offset_Max;

		//Close Button Size Control
		m_Btn_Close.image.rectTransform.offsetMin = v2Offset_Min;
		m_Btn_Close.image.rectTransform.offsetMax = v2Offset_Max;

		//Obj and Arrow posiiton control
		Vector3 vStartPos = new Vector3(0f, 0f, 0f);
		// Half an object, a gap and half an arrow, 39.5 in all, separate each object centre from
		// the next arrow centre and that arrow from the next object.
		float fRelativeDistance = (W_Obj / 2f + W_Gap + W_Arrow / 2f);

		// The first object centre sits one margin plus half an object inside the row's left edge,
		// moved by the same shift.
		vStartPos.x = vStartPos.x - width / 2f + W_Margin + W_Obj / 2f;
		vStartPos.x -= diffX;

		SetObj(0, vStartPos, m_InGamePlay.GetObjSprite(nReferenceSort));
		for (int nCountEvoObj = 0; nCountEvoObj < p_ObjKind - nReferenceSort; ++nCountEvoObj)
		{
			vStartPos.x += fRelativeDistance;
			SetArrow(nCountEvoObj, vStartPos);

			vStartPos.x += fRelativeDistance;
			SetObj(nCountEvoObj + 1, vStartPos, m_InGamePlay.GetObjSprite(nReferenceSort + nCountEvoObj + 1));
		}

		


		m_InGameUIMgr.UITutorialProgress(UIToturoaiProgress.EVOHELPER_OPEN);
	}

	/// <summary>
	/// m_Img_Obj needs as many entries as the longest chain, 16. The longer sprite side gets scale
	/// 1 and the other its ratio, so a 64x32 sprite gives scale (1, 0.5).
	/// </summary>
	void SetObj(int p_Serial, Vector3 p_Position, Sprite p_ObjSprite)
	{
		m_Img_Obj[p_Serial].gameObject.SetActive(true);

		m_Img_Obj[p_Serial].transform.localPosition = p_Position;
		m_Img_Obj[p_Serial].sprite = p_ObjSprite;

		if (p_ObjSprite.rect.width > p_ObjSprite.rect.height)
		{
			float fScaleRatio = p_ObjSprite.rect.height / p_ObjSprite.rect.width;

			Vector3 vScale = m_Img_Obj[p_Serial].transform.localScale;
			vScale.x = 1f;
			vScale.y = fScaleRatio;

			m_Img_Obj[p_Serial].transform.localScale = vScale;
		}
		else
		{
			float fScaleRatio = p_ObjSprite.rect.width / p_ObjSprite.rect.height;

			Vector3 vScale = m_Img_Obj[p_Serial].transform.localScale;
			vScale.x = fScaleRatio;
			vScale.y = 1f;

			m_Img_Obj[p_Serial].transform.localScale = vScale;
		}
	}

	void SetArrow(int p_Serial, Vector3 p_Position)
	{
		m_Img_Arrow[p_Serial].gameObject.SetActive(true);

		m_Img_Arrow[p_Serial].transform.localPosition = p_Position;
	}

	/// <summary>
	/// Passing true skips the back-button release and click sound. The tutorial callback runs only
	/// once Open has stored a manager.
	/// </summary>
	public void Close(bool p_IsInit = false)
	{
		if(!p_IsInit)
		{
			AndroidBBTMgr.GetInstance().ReleaseCurrentCBTarget();
			SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK);
		}
		gameObject.SetActive(false);
		m_IsOpen = false;

		foreach (Image item in m_Img_Obj)
			item.gameObject.SetActive(false);

		foreach (Image item in m_Img_Arrow)
			item.gameObject.SetActive(false);

		if (m_InGameUIMgr != null)
		{
			m_InGameUIMgr.UITutorialProgress(UIToturoaiProgress.EVOHELPER_CLOSE);
		}
	}

	public void OnBBTCalled()
	{
		Close(false);
	}
}
