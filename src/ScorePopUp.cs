/*
 * Score label that stays blank for a delay of fixed steps, then shows the score and floats up for
 * 30 steps. It holds for 10 more steps, reports to Main with ScorePopUpFinish and deactivates.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScorePopUp : MonoBehaviour
{
    public Main     m_InGamePlay;
    private bool    m_IsMoving;
    private int     m_Serial;
    private int     m_MovingFrame;

    private int     m_Delay;
    private int     m_Score;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void FixedUpdate()
    {
        if (m_IsMoving == true)
        {
            if (m_MovingFrame < 30)
            {
                Vector3     newPosition     = transform.position;
                // Speed grows each step: step k moves 0.035·k/30, for a total of 0.035·435/30 ≈
                // 0.51 units over steps 0–29.
                newPosition.y               += 0.035f * (float)(m_MovingFrame) / 30.0f;
                transform.position          = newPosition;
            }
            else if (m_MovingFrame == 40)
            {
                m_IsMoving                  = false;
                m_InGamePlay.ScorePopUpFinish(this);
                gameObject.SetActive(false);
                // The return skips the increment; steps 30–39 move nothing.
                return;
            }
            ++m_MovingFrame;
        }
        else
        {
            if (m_Delay >= 0)
            {
                // With a delay of 3, the count reaches 0 on the third step and the motion starts;
                // a delay of 0 starts on the first step, and a negative delay fails the check
                // above and never starts.
                if (--m_Delay <= 0)
                {
                    m_IsMoving              = true;
                    GetComponent<Text>().text   = string.Empty + m_Score;
                }
            }
        }
    }



    public void SetInGamePlay(Main p_InGamePlay)
    {
        m_InGamePlay        = p_InGamePlay;
    }

    public void StartMove(Vector3 p_Position, int p_Score, int p_Serial, int p_Delay)
    {
        gameObject.SetActive(true);
        transform.position          = p_Position;
        GetComponent<Text>().text   = string.Empty;
        m_Serial                    = p_Serial;
        m_Score                     = p_Score;
        m_Delay                     = p_Delay;
        m_MovingFrame               = 0;
    }

    public int GetSerial()
    {
        return m_Serial;
    }
}
