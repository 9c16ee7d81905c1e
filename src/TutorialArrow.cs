/*
 * Bobs an arrow up from a base point and back in a sine hump over 120 Update calls, repeating.
 * SetPosition sets the base, chooses the 0.1 world or 10 UI height, and restarts the cycle.
 */
using UnityEngine;

public class TutorialArrow : MonoBehaviour
{
    public const int    m_MoveFrame         = 120;
    public const float  m_MoveDistance      = 0.1f;
    public const float  m_MoveDistance_UI   = 10.0f;
    private int         m_FrameCount        = 0;
    private bool        m_IsOnUI            = false;
    private Vector3     m_OriginalPos       = new Vector3(0.0f, 0.0f, 0.0f);

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        MoveArrow();
    }

    public void SetPosition(Vector3 p_Position, bool p_IsOnUI = false)
    {
        m_IsOnUI                    = p_IsOnUI;
        m_OriginalPos               = p_Position;
        gameObject.transform.position  = p_Position;
        m_FrameCount                = 0;
    }

    private void MoveArrow()
    {
        if (m_FrameCount < m_MoveFrame)
        {
            Vector3     nextPosition    = m_OriginalPos;

            if (m_IsOnUI == false)
            {
                // At frame 60, sin(π/2) = 1 gives full height; frames 0 and 120 sit on the base.
                nextPosition.y          += Mathf.Sin(Mathf.PI * m_FrameCount / m_MoveFrame) * TutorialArrow.m_MoveDistance;
            }
            else
            {
                nextPosition.y          += Mathf.Sin(Mathf.PI * m_FrameCount / m_MoveFrame) * TutorialArrow.m_MoveDistance_UI;
            }
            
            gameObject.transform.position  = nextPosition;

            ++m_FrameCount;
        }
        else
        {
            // The reset call moves nothing, so the arrow holds its last place for one frame.
            m_FrameCount                = 0;
        }
    }
}
