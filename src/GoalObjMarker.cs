/*
 * Flies a UI image from a start point to a destination in three timed legs. It first drops out to
 * a bend point, then rises to a second bend point just off the destination, then lands. Init sets
 * the points, the base scale and the start time, activates the object and begins the drop. Update
 * then moves through the legs on Time.time, easing each leg with a quarter sine. When the landing
 * ends, the marker hands itself back to its GoalObjMarkerManager with its goal index. The marker
 * shrinks from full base scale to 30% during the drop and rise, and lands at that size.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoalObjMarker : MonoBehaviour
{
    private Vector3             m_InitialPosition;
    private Vector3             m_DestinationPosition;
    /// <summary>
    /// First bend point, shifted sideways by 20 times the X modifier and moved away from the
    /// destination by a tenth of the vertical gap.
    /// </summary>
    private Vector3             m_InflectionPoint_1     = new Vector3();
    private Vector3             m_InflectionPoint_2     = new Vector3();
    private Vector3             m_OrgScale              = new Vector3();
    /// <summary>
    /// Time.time at which the current leg began. Each new leg starts at the previous leg's clamped
    /// end time, not at the frame's real time.
    /// </summary>
    private float               m_Time_Base;
    /// <summary>
    /// Leg lengths in seconds; a full flight takes 0.35 + 0.8 + 0.15 = 1.3 s.
    /// </summary>
    private float               m_MoveTime_Drop         = 0.35f;
    private float               m_MoveTime_Rise         = 0.8f;
    private float               m_MoveTime_Land         = 0.15f;
    /// <summary>
    /// Update moves the marker only in DROPPING, RISING or LANDING.
    /// </summary>
    private GOMMoveStep         m_MoveStep;
    private int                 m_GoalIndex;
    private GoalObjMarkerManager m_Manager;

    void Start()
    {
        
    }

    // 도식화된 포물선을 이루는 3개의 직선에 포인터가 있다고 가정할 때, 그 포인터의 위치에 따른 움직임을 구현
    // P.S. 실제 포물선 운동은 이렇지 않다. 어찌보면 왜곡된 행성좌표를 이용한 운동처럼 보이기도 한다.
    // 1차 도입 결정이 이렇게 되버렸으니 조금 찜찜한 단계로 유지하기로 한다.
    void Update()
    {
        if (m_MoveStep == GOMMoveStep.DROPPING)
        {
            Vector3     newPosition     = gameObject.transform.position;
            Vector3     newScale        = gameObject.transform.localScale;
            bool        isOutOfRange    = false;
            float       targetTime      = Time.time;

            // Clamping keeps the progress fraction at most 1, so the leg ends exactly on its end
            // point. The flag then triggers the switch to the next leg.
            if (targetTime > m_Time_Base + m_MoveTime_Drop)
            {
                targetTime              = m_Time_Base + m_MoveTime_Drop;
                isOutOfRange            = true;
            }

            // Progress p = elapsed / duration, eased by sin(p·π/2), which is fast at first and
            // slow at the end. At half time, sin(π/4) ≈ 0.707, so the marker is 71% of the way. z
            // is left as it is.
            newPosition.x               = m_InitialPosition.x + (m_InflectionPoint_1.x - m_InitialPosition.x) * Mathf.Sin((Mathf.PI / 2) * ((targetTime - m_Time_Base) / m_MoveTime_Drop));
            newPosition.y               = m_InitialPosition.y + (m_InflectionPoint_1.y - m_InitialPosition.y) * Mathf.Sin((Mathf.PI / 2) * ((targetTime - m_Time_Base) / m_MoveTime_Drop));

            // Scale goes from 1.0 to 0.7 of m_OrgScale. At half time it is 0.7 + 0.3·0.707 ≈ 0.91.
            newScale.x                  = m_OrgScale.x * (0.7f + 0.3f * Mathf.Cos((Mathf.PI / 2) * ((targetTime - m_Time_Base) / m_MoveTime_Drop)));
            newScale.y                  = m_OrgScale.y * (0.7f + 0.3f * Mathf.Cos((Mathf.PI / 2) * ((targetTime - m_Time_Base) / m_MoveTime_Drop)));

            gameObject.transform.position = newPosition;
            gameObject.transform.localScale = newScale;

            if (isOutOfRange == true)
            {
                m_MoveStep              = GOMMoveStep.RISING;
                m_Time_Base             = targetTime;
            }

            
            
        }
        else if (m_MoveStep == GOMMoveStep.RISING)
        {
            Vector3     newPosition     = gameObject.transform.position;
            Vector3     newScale        = gameObject.transform.localScale;
            bool        isOutOfRange    = false;
            float       targetTime      = Time.time;

            if (targetTime > m_Time_Base + m_MoveTime_Rise)
            {
                targetTime              = m_Time_Base + m_MoveTime_Rise;
                isOutOfRange            = true;
            }

            newPosition.x               = m_InflectionPoint_1.x + (m_InflectionPoint_2.x - m_InflectionPoint_1.x) * Mathf.Sin((Mathf.PI / 2) * ((targetTime - m_Time_Base) / m_MoveTime_Rise));
            newPosition.y               = m_InflectionPoint_1.y + (m_InflectionPoint_2.y - m_InflectionPoint_1.y) * Mathf.Sin((Mathf.PI / 2) * ((targetTime - m_Time_Base) / m_MoveTime_Rise));

            // Starts at 0.3 + 0.4 = 0.7, matching the end of the drop so the size doesn't jump,
            // and ends at 0.3.
            newScale.x                  = m_OrgScale.x * (0.3f + 0.4f * Mathf.Cos((Mathf.PI / 2) * ((targetTime - m_Time_Base) / m_MoveTime_Rise)));
            newScale.y                  = m_OrgScale.y * (0.3f + 0.4f * Mathf.Cos((Mathf.PI / 2) * ((targetTime - m_Time_Base) / m_MoveTime_Rise)));

            gameObject.transform.position = newPosition;
            gameObject.transform.localScale = newScale;

            if (isOutOfRange == true)
            {
                m_MoveStep              = GOMMoveStep.LANDING;
                m_Time_Base             = targetTime;
            }
        }
        else if (m_MoveStep == GOMMoveStep.LANDING)
        {
            // Scale is not touched while landing, so it stays at 0.3 of m_OrgScale.
            Vector3     newPosition     = gameObject.transform.position;            
            bool        isOutOfRange    = false;
            float       targetTime      = Time.time;

            if (targetTime > m_Time_Base + m_MoveTime_Land)
            {
                targetTime              = m_Time_Base + m_MoveTime_Land;
                isOutOfRange            = true;
            }

            newPosition.x               = m_InflectionPoint_2.x + (m_DestinationPosition.x - m_InflectionPoint_2.x) * Mathf.Sin((Mathf.PI / 2) * ((targetTime - m_Time_Base) / m_MoveTime_Land));
            newPosition.y               = m_InflectionPoint_2.y + (m_DestinationPosition.y - m_InflectionPoint_2.y) * Mathf.Sin((Mathf.PI / 2) * ((targetTime - m_Time_Base) / m_MoveTime_Land));
            
            gameObject.transform.position = newPosition;

            if (isOutOfRange == true)
            {
                // The step is set to NO_ACTION before the hand-back, so Update stops moving the
                // marker. The manager then deactivates it and queues it for reuse.
                m_MoveStep              = GOMMoveStep.NO_ACTION;
                m_Manager.ReturnGOM(this, m_GoalIndex);
            }
        }
    }



    /// <summary>
    /// 이 GOM의 상태를 초기화하는 메소드. 이 시점부터 이 오브젝트가 활성화되고 도식에 따른 애니메이션이 시작된다.
    /// </summary>
    /// <param name="p_InitialPosition">최초 발동 위치(보통 목표 오브젝트)</param>
    /// <param name="p_DestinationPosition">목적지(보통 상단 목표 UI의 유리병)</param>
    /// <param name="p_Sprite">오브젝트에 표시할 스프라이트</param>
    /// <param name="p_GoalIndex">목표 UI에서 받을 인덱스(사실 이쪽이 큰 의미가 없을 듯도 하다. 내부에서 다 돌리면 된다.)8개 이상의 목표는 주지 말자</param>
    /// <param name="p_XModifier">기본 방향</param>
    /// <param name="p_Manager">관리 MonoBehavior의 참조</param>
    public void Init(Vector3 p_InitialPosition, Vector3 p_DestinationPosition, Sprite p_Sprite, int p_GoalIndex, int p_XModifier, GoalObjMarkerManager p_Manager)
    {
        m_InitialPosition               = p_InitialPosition;
        m_DestinationPosition           = p_DestinationPosition;
        // The X modifier picks both side and distance; for example, -2 puts the bend 40 units to
        // the left of the start.
        m_InflectionPoint_1.x           = m_InitialPosition.x + 20 * p_XModifier;
        Debug.Log("GOM " + p_GoalIndex + ", XModifier : " + p_XModifier + ", X : " + m_InflectionPoint_1.x);
        // y moves away from the destination by a tenth of the gap: with start y 100 and
        // destination y 600, the bend y is 50.
        m_InflectionPoint_1.y           = m_InitialPosition.y - (m_DestinationPosition.y - m_InitialPosition.y) / 10.0f;
        m_InflectionPoint_2.x           = m_DestinationPosition.x;
        // The second bend sits directly in line with the destination in x, offset in +y by a fifth
        // of this image's rect height.
        m_InflectionPoint_2.y           = m_DestinationPosition.y + GetComponent<Image>().rectTransform.rect.height / 5.0f;
        GetComponent<Image>().sprite    = p_Sprite;

        float   defSizeX                = GetComponent<Image>().rectTransform.rect.width;
        float   defSizeY                = GetComponent<Image>().rectTransform.rect.height;
        // Base scale is the ratio of sprite size to rect size; a 128-wide sprite on a 64-wide rect
        // gives 2.
        m_OrgScale.x                    = p_Sprite.rect.width / defSizeX;
        m_OrgScale.y                    = p_Sprite.rect.height / defSizeY;
        m_GoalIndex                     = p_GoalIndex;
        m_Manager                       = p_Manager;

        // The clock is set before activation and the DROPPING step, so the first Update measures
        // the drop from this call.
        m_Time_Base                     = Time.time;

        gameObject.SetActive(true);
        m_MoveStep                      = GOMMoveStep.DROPPING;
    }
}
