/*
 * Pools GoalObjMarker objects and launches them toward the goal UI. LaunchNewGOM reuses an idle
 * marker or instantiates the prefab under this object. It then picks a sideways offset for the
 * marker's first bend point and starts it. ReturnGOM is called by a marker when it lands: it
 * deactivates the marker, re-queues it and tells InGameUIMgr to decrease that goal. Init has to
 * run first, because it creates the list and the queue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoalObjMarkerManager : MonoBehaviour
{
    private List<GoalObjMarker>     m_List_WorkingGOM;
    private Queue<GoalObjMarker>    m_Q_IdlingGOM;
    public  GameObject              m_Prefab_GoalObjMarker;
    private InGameUIMgr             m_InGameUIMgr;
    /// <summary>
    /// Per-turn launch state, so that markers launched in the same turn fan out instead of
    /// overlapping.
    /// </summary>
    private int                     m_LastLaunchedTurn;
    private int                     m_LaunchedMarkerInTurn;
    private int                     m_FirstDirectionInTurn;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    /// <summary>
    /// 이 오브젝트를 초기화하는 메소드. 보통 InGameUIMgr에서 InGamePlay로 s_To_ 메소드를 이용해 타겟 사운드를 해결할 때 참조를 보내주고 한 번 호출된다.
    /// </summary>
    /// <param name="p_InGameUIMgr">InGameUIMgr의 참조</param>
    public void Init(InGameUIMgr p_InGameUIMgr)
    {        
        m_List_WorkingGOM       = new List<GoalObjMarker>();
        m_Q_IdlingGOM           = new Queue<GoalObjMarker>();
        m_InGameUIMgr           = p_InGameUIMgr;
    }



    public void LaunchNewGOM(Vector3 p_InitialPosition, Vector3 p_DestinationPosition, Sprite p_Sprite, int p_GoalIndex, int p_TurnNo)
    {
        GoalObjMarker   gom;

        if (m_Q_IdlingGOM.Count == 0)
        {
            // A new marker is not activated here; its Init does that.
            GameObject  newObj          = Instantiate(m_Prefab_GoalObjMarker, gameObject.transform);
            gom                         = newObj.GetComponent<GoalObjMarker>();
        }
        else
        {
            gom                         = m_Q_IdlingGOM.Dequeue();
        }



        int     xModifier;
        // Within one turn the offsets alternate sides and grow. With first direction d, the
        // sequence is d, -d, 2d, -2d, 3d. For example, the 4th marker has a count of 3, giving
        // (3/2 + 1)·d = 2d, and since 3 is odd this is negated to -2d.
        if (m_LastLaunchedTurn == p_TurnNo)
        {
            xModifier                   = ((m_LaunchedMarkerInTurn / 2) + 1) * m_FirstDirectionInTurn;
            if (m_LaunchedMarkerInTurn % 2 == 1) xModifier  *= -1;
            ++m_LaunchedMarkerInTurn;
        }
        else
        {
            // A new turn starts toward +1 when the start lies right of the destination; otherwise,
            // including equal x, it starts toward -1.
            if (p_InitialPosition.x > p_DestinationPosition.x)
                m_FirstDirectionInTurn  = 1;
            else
                m_FirstDirectionInTurn  = -1;
            m_LastLaunchedTurn          = p_TurnNo;
            xModifier                   = m_FirstDirectionInTurn;
            m_LaunchedMarkerInTurn      = 1;
        }

        gom.Init(p_InitialPosition, p_DestinationPosition, p_Sprite, p_GoalIndex, xModifier, this);
        // The working list holds markers in flight until ReturnGOM removes them.
        m_List_WorkingGOM.Add(gom);
    }

    public void ReturnGOM(GoalObjMarker p_Marker, int p_GoalIndex)
    {
        p_Marker.gameObject.SetActive(false);
        m_List_WorkingGOM.Remove(p_Marker);
        m_Q_IdlingGOM.Enqueue(p_Marker);

        m_InGameUIMgr.SetGoalObjDecrease(p_GoalIndex);
    }
}
