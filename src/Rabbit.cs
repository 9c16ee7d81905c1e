/*
 * Moves a rabbit six tile indices at a time to the left or right. It keeps two positions:
 * m_TilePosition, the logical target, updated at once on each request, and m_ShowingTilePosition,
 * which trails it as moves actually play. A request that comes while the rabbit is not in STANDBY
 * is counted, and FixedUpdate replays one counted move per step once the rabbit is back in
 * STANDBY. Moves and goals end through the OnMoveEnd, OnGoalEnd and OnDisappearEnd callbacks.
 * OnDisappearEnd returns the rabbit to RabbitManager with a notice to Main; ForceClear returns it
 * without one.
 */
using UnityEngine;

public class Rabbit : MonoBehaviour
{
    private RabbitManager   m_Manager;
    private int             m_Direction;            // -1: Left, 1: Right
    private int             m_TilePosition;         // 타겟 타일은 이 변수에 항상 존재한다. 하지만, 중복 처리 시에는 이 변수만으로는 결과를 알 수 없다. 따라서 RabbitStatus를 통한 체크가 필요하다.
    private int             m_ShowingTilePosition;  // 실제 진행 위치
    private RabbitStatus    m_Status;               // 토끼의 연속 명령 중첩 보관    
    private int             m_NumOfMoveStacked;     // 연속 명령 중첩 개수
    public  Animator        m_Animator;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    private void FixedUpdate()
    {
        if (m_Status == RabbitStatus.STANDBY && m_NumOfMoveStacked > 0)
        {
            m_NumOfMoveStacked--;
            RabbitAction();
        }
            
    }


    public void Init(RabbitDirectionInfo p_DirectionKind, int p_TilePosition)
    {
        Vector3     newScale    = gameObject.transform.localScale;

        if (p_DirectionKind == RabbitDirectionInfo.GO_LEFT)
        {
            m_Direction         = -1;
            // x scale is set to ±1 to face the direction, not multiplied; a direction other than
            // these two leaves direction and scale from the previous use.
            newScale.x          = -1.0f;
        }
        else if (p_DirectionKind == RabbitDirectionInfo.GO_RIGHT)
        {
            m_Direction         = 1;
            newScale.x          = 1.0f;
        }
        gameObject.transform.localScale = newScale;

        m_TilePosition              = p_TilePosition;
        m_ShowingTilePosition       = m_TilePosition;

        SpriteRenderer  sprite      = GetComponentInChildren<SpriteRenderer>();
        // Sorting layer follows the tile index mod 6; for example, tile 14 uses "Obj Layer_2".
        sprite.sortingLayerName     = string.Format("Obj Layer_{0}", (m_TilePosition % 6));

        // NONE is not STANDBY, so requests before RabbitStandBy are only counted.
        m_Status                    = RabbitStatus.NONE;
    }



    public RabbitDirectionInfo GetDirection()
    {
        if (m_Direction == -1)
            return RabbitDirectionInfo.GO_LEFT;
        else
            return RabbitDirectionInfo.GO_RIGHT;
    }

    public int GetTilePosition()
    {
        return m_TilePosition;
    }

    public void SetManager(RabbitManager p_Manager)
    {
        m_Manager   = p_Manager;
    }



    public void RabbitStandBy(Vector3 p_Position)
    {
        Vector3     newPosition = p_Position;
        // Places the rabbit 0.2 above the given point and drops any counted moves.
        newPosition.y           += 0.2f;
        gameObject.transform.position = newPosition;
        m_Animator.SetTrigger("STANDBY");
        m_NumOfMoveStacked      = 0;
        m_Status                = RabbitStatus.STANDBY;
    }

    public void RequestRabbitAction()
    {
        Debug.Log("RabbitAction Requested. " + m_TilePosition + "(Showing:" + m_ShowingTilePosition + ")");
        m_TilePosition          += m_Direction * 6;

        if (m_Status == RabbitStatus.STANDBY)
        {
            RabbitAction();
        }
        else
        {
            ++m_NumOfMoveStacked;
        }
    }

    public void RabbitAction()     // 실제 행위
    {
        m_ShowingTilePosition   += m_Direction * 6;
        // Rabbit reaches its goal past either edge. Going right, 32 becomes 38, and 38/6 = 6.
        // Going left, 3 becomes -3; integer division gives -3/6 = 0, so the < 0 test is needed for
        // that side.
        if (m_ShowingTilePosition < 0 || m_ShowingTilePosition / 6 == 6)
        {
            RabbitGoal();
        }
        else
        {
            RabbitMove();
        }
    }

    public void RabbitMove()       // 행위 1. 이동
    {
        Debug.Log("Rabbit Move starts. CurPos : " + gameObject.transform.position + " (T:" + Time.time + ")");
        m_Status                = RabbitStatus.MOVING;
        m_Animator.SetTrigger("MOVE");
    }

    public void RabbitGoal()       // 행위 2. 애니메이션(완료 후 이동)
    {
        Debug.Log("Rabbit Goal! Ceremony starts, and then move." + gameObject.transform.position + " (T:" + Time.time + ")");
        m_Status                = RabbitStatus.GOAL;
        m_Animator.SetTrigger("GOAL");
    }



    public void OnMoveEnd()
    {
        // Copies the animator object's world position onto this object, then STANDBY lets
        // FixedUpdate run the next counted move.
        gameObject.transform.position   = m_Animator.transform.position;
        m_Status                        = RabbitStatus.STANDBY;
        m_Animator.SetTrigger("STANDBY");
    }

    public void OnGoalEnd()
    {
        // Status stays GOAL here, so counted moves are not replayed after a goal.
        gameObject.transform.position   = m_Animator.transform.position;
    }

    public void OnDisappearEnd()
    {
        m_Manager.ReturnRabbit(this);
    }

    public void ForceClear()
    {
        m_Manager.ReturnRabbit(this, false);
    }
}
