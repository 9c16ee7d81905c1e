/*
 * Pulses a sprite's alpha and scale in 200-frame halves. Start sets alpha to 0.85 and scale to
 * 1.05 times its value; Update then steps both down, then up, and so on.
 */
using UnityEngine;

public class TryingToPlace : MonoBehaviour
{
    private int     m_NumOfMaxFrame;
    private int     m_FrameCount;
    private float   m_MaxMagnify;
    private float   m_MinMagnify;
    private float   m_MaxAlpha;
    private float   m_MinAlpha;
    private int     m_Direction;


    // Start is called before the first frame update
    void Start()
    {
        m_NumOfMaxFrame     = 200; // half cycle
        m_FrameCount        = 0;
        m_MaxMagnify        = 1.05f;
        m_MinMagnify        = 0.95f;
        m_MaxAlpha          = 0.85f;
        m_MinAlpha          = 0.6f;
        m_Direction         = -1;

        SpriteRenderer  sr  = GetComponent<SpriteRenderer>();

        Color           newColor    = sr.color;
        newColor.a          = 0.85f;
        sr.color            = newColor;

        Vector3         newScale    = sr.transform.localScale;
        newScale.x          *= m_MaxMagnify;
        newScale.y          *= m_MaxMagnify;
        sr.transform.localScale = newScale;
    }

    // Update is called once per frame
    void Update()
    {
        SpriteRenderer  sr  = GetComponent<SpriteRenderer>();

        Color       newColor    = sr.color;
        // Alpha moves 0.25/200 = 0.00125 per frame, covering the full 0.85–0.6 range each half.
        newColor.a              += m_Direction * (m_MaxAlpha - m_MinAlpha) / m_NumOfMaxFrame;
        sr.color                = newColor;

        Vector3     newScale    = sr.transform.localScale;
        float       intervential_factor = 1.0f;

        if (m_FrameCount == 0)
        {
            intervential_factor = 0.5f;
        }
        else if ( ((m_FrameCount * 10) / m_NumOfMaxFrame) == 0 || ((m_FrameCount * 10) / m_NumOfMaxFrame) == 9 )
        {
            intervential_factor = 0.5f;
        }

        // Steps add a fixed amount rather than a ratio. 180 full-step equivalents × 0.0005 = 0.09
        // change per half, not the full 0.1. The rate follows the frame rate, since this runs in
        // Update.
        newScale.x              += (m_MaxMagnify - m_MinMagnify) / m_NumOfMaxFrame * m_Direction * intervential_factor;
        newScale.y              += (m_MaxMagnify - m_MinMagnify) / m_NumOfMaxFrame * m_Direction * intervential_factor;
        sr.transform.localScale = newScale;

        ++m_FrameCount;

        if (m_FrameCount == m_NumOfMaxFrame)
        {
            m_Direction         *= -1;
            m_FrameCount        = 0;
        }

    }
}
