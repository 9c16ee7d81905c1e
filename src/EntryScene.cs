using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EntryScene : MonoBehaviour {

    
    AsyncOperation AsyncOpertion;

    public Image m_Img_Logo;
    public Text m_Text_Copyright;

    float DeltaTime = 0;
	float Alpha = 0;

    bool FadeIn = true;
	bool StartSplash = false;
	public float FadeInSpeed = 0.5f;
	public float FadeOutSpeed = 1.0f;

    // Use this for initialization
    void Start ()
    {
        AsyncOpertion = SceneManager.LoadSceneAsync("Start");
        // Holding activation keeps the splash on screen even if loading finishes first; Unity
        // holds the load's progress at 0.9 until activation is allowed.
        AsyncOpertion.allowSceneActivation = false;
        StartSplash = true;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(StartSplash == false)
        {
            return;
        }

        DeltaTime += Time.deltaTime;

        if (FadeIn)
        {
            // With FadeInSpeed 0.5, alpha climbs from 0 to 1 in about 2 seconds, and with
            // FadeOutSpeed 1.0 it falls back in about 1 more, so the splash lasts about 3 seconds.
            Alpha += (FadeInSpeed * Time.deltaTime);
            m_Img_Logo.color = new Color(
                m_Img_Logo.color.r, 
                m_Img_Logo.color.g, 
                m_Img_Logo.color.b, 
                Alpha);
            m_Text_Copyright.color = new Color(
                m_Text_Copyright.color.r, 
                m_Text_Copyright.color.g,
                m_Text_Copyright.color.b,
                Alpha);
            if (Alpha >= 1)
            {
                FadeIn = false;
            }
        } else
        {
            Alpha -= (FadeOutSpeed * Time.deltaTime);
            m_Img_Logo.color = new Color(
                m_Img_Logo.color.r,
                m_Img_Logo.color.g,
                m_Img_Logo.color.b,
                Alpha);
            m_Text_Copyright.color = new Color(
                m_Text_Copyright.color.r,
                m_Text_Copyright.color.g,
                m_Text_Copyright.color.b,
                Alpha);
            if (Alpha <= 0)
            {
                // Clearing StartSplash makes later Update calls return at once, so activation is
                // released only once.
                StartSplash = false;
                AsyncOpertion.allowSceneActivation = true;
            }
        }
        
	}
}
