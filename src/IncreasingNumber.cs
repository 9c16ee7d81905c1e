/*
 * Shows an integer in a Text on this object or a parent and counts it toward a target over fixed
 * timesteps. SetNumber jumps straight to a value, while SetTargetNumber leaves FixedUpdate to step
 * the shown value. Awake must run first, because it finds the Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class IncreasingNumber : MonoBehaviour
{
    private Text m_MyText;                                                  // 내 텍스트
    private int m_TargetNumber;                                         // 목표로하는 수치

    public void SetNumber(int p_Number)
    {
        m_TargetNumber = p_Number;
        m_CurrentNumber = p_Number;
        // Writes plain digits here, while animated values get thousands separators.
        m_MyText.text = "" + p_Number;
    }

    public void SetTargetNumber(int p_Number)
    {
        m_TargetNumber = p_Number;
        m_FrameCounter = 0;
    }

    private int m_CurrentNumber;                                        // 현재 표시중인 수치
    private int m_FrameCounter;                                         // 프레임 카운터 (초당 50)
    /// <summary>
    /// Base step per fixed update; larger gaps multiply it.
    /// </summary>
    private int m_IncVal_Increment = 31;                                // 프레임당 증가 수치

    // Use this for initialization
    void Awake()
    {
        // GetComponentInParent checks this object before its parents.
        m_MyText = GetComponentInParent<Text>();
        m_MyText.text = "0";
    }

    // Use this for initialization
    void Start()
    {

    } 

    // Update is called on a fixed timestep
    void FixedUpdate()
    {
        if(m_CurrentNumber != m_TargetNumber)
        {
            int l_ActIncrement = m_IncVal_Increment;

            // A gap above 31000 steps by 527, above 3100 by 217, otherwise by 31; e.g. going from
            // 0 to 5000 steps by 217. A lower target gives a negative gap, so the check below
            // snaps straight down to it.
            if (m_TargetNumber - m_CurrentNumber > m_IncVal_Increment * 1000)
            {
                l_ActIncrement *= 17;
            }
            else if (m_TargetNumber - m_CurrentNumber > m_IncVal_Increment * 100)
            {
                l_ActIncrement *= 7;
            }

            // Snaps to the target once it is within one step, so the final value is exact.
            if (m_TargetNumber > m_CurrentNumber + l_ActIncrement)
            {
                m_CurrentNumber += l_ActIncrement;
            }
            else
            {
                m_CurrentNumber = m_TargetNumber;
            }
            
            m_MyText.text = string.Format("{0:#,##0}", m_CurrentNumber);
        }      
        m_FrameCounter++;
    }
    
    // Update is called once per frame
    void Update()
    {

    }
}
