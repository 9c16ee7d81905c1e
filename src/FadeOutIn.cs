/*
 * Fades an Image between transparent and opaque in fixed steps and tells a callback object through
 * "FadeActionFinished", passing the direction code. Code 2 raises alpha to cover the screen and
 * code 1 lowers it to uncover. StartFadeOutIn chains the two and reports only after the uncover.
 * The object hides itself in Start and after each uncover. Neither Start method activates it, and
 * FixedUpdate runs only while it is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeOutIn : MonoBehaviour {

    Image m_MyImage;
    GameObject m_CallBackObj;
	/// <summary>
	/// 0 means idle, 1 means alpha is falling toward 0, and 2 means alpha is rising toward 1.
	/// </summary>
	int m_FadingSort;
	bool m_IsFadingOutIn;

	/// <summary>
	/// At 0.01 per FixedUpdate a full fade takes about 100 steps, which is about 2 seconds at
	/// Unity's default 0.02 s fixed timestep.
	/// </summary>
	const float m_dAlpha = 0.01f;
	// Use this for initialization
	void Awake () {
        m_MyImage = gameObject.GetComponent<Image>();
    }

    // Use this for initialization
    void Start () {
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if (m_FadingSort == 2)
		{
			Color p_Tempcolor = m_MyImage.color;
			if((p_Tempcolor.a + m_dAlpha) > 1)
			{
				p_Tempcolor.a = 1;
				m_MyImage.color = p_Tempcolor;
				if (m_IsFadingOutIn)
				{
					// The covered midpoint of a fade-out-in is not reported; the fade turns
					// straight to lowering alpha.
					m_FadingSort = 1;
					m_IsFadingOutIn = false;
				}
				else
				{
					m_FadingSort = 0;
					m_CallBackObj.SendMessage("FadeActionFinished", 2, SendMessageOptions.DontRequireReceiver);
				}
			}
			else
			{
				p_Tempcolor.a += m_dAlpha;
				m_MyImage.color = p_Tempcolor;
			}
		}
		else if(m_FadingSort == 1)
		{
			Color p_Tempcolor = m_MyImage.color;
			if ((p_Tempcolor.a - m_dAlpha) < 0)
			{
				p_Tempcolor.a = 0;
				m_MyImage.color = p_Tempcolor;
				m_CallBackObj.SendMessage("FadeActionFinished", m_FadingSort, SendMessageOptions.DontRequireReceiver);
				gameObject.SetActive(false);
			}
			else
			{
				p_Tempcolor.a -= m_dAlpha;
				m_MyImage.color = p_Tempcolor;
			}
		}
	}

    public void StartFadeOutIn(GameObject p_CallBackObj)
	{
		StartFadeOut(p_CallBackObj);
		// This must follow StartFadeOut, because StartFadeOut resets the flag to false.
		m_IsFadingOutIn = true;
	}


    public void StartFadeIn(GameObject p_CallBackObj)
	{
        m_CallBackObj = p_CallBackObj;
		m_FadingSort = 1;
		m_IsFadingOutIn = false;
		Color p_Tempcolor = m_MyImage.color;
		p_Tempcolor.a = 1;
		m_MyImage.color = p_Tempcolor;
        
    }

    public void StartFadeOut(GameObject p_CallBackObj)
	{
        m_CallBackObj = p_CallBackObj;
		m_FadingSort = 2;
		m_IsFadingOutIn = false;
		Color p_Tempcolor = m_MyImage.color;
		p_Tempcolor.a = 0;
		m_MyImage.color = p_Tempcolor;
        
    }
}
