/*
 * Routes the Escape key (the Android back button) to one registered GameObject by sending it
 * "OnBBTCalled" when the key is released, on Android or in the Windows editor. One persistent
 * instance survives scene loads. Panels register through SetCBTarget and give way through
 * ReleaseCurrentCBTarget, which restores the previous target from a stack. A top lock keeps the
 * current target in place: while it is set, a non-locking registration is pushed underneath
 * instead of replacing the current target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AndroidBBTMgr : MonoBehaviour {
    //Singleton.
    static AndroidBBTMgr instance;
    /// <summary>
    /// While true, SetCBTarget without p_lockTop leaves the current target alone; the next
    /// ReleaseCurrentCBTarget clears it.
    /// </summary>
    bool m_IsTopLocked = false;
    GameObject m_CBTarget;
    /// <summary>
    /// Earlier targets with the most recent on top; ReleaseCurrentCBTarget pops from here.
    /// </summary>
    Stack<GameObject> m_Stack_Prev = new Stack<GameObject>();

    // Use this for initialization
    void Start () {
    }

    void Awake () {
        // 싱글톤 하나만 유지
        if (instance != this && instance != null) {
            Destroy(this.gameObject);
        } else {
            instance = this;
            DontDestroyOnLoad(this);
        }
	}

    // Update is called once per frame
    void Update () {
		if(Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (m_CBTarget != null && Input.GetKeyUp(KeyCode.Escape))
            {
                if (m_CBTarget == null)
                {
                    Debug.Log("[TWLog] ERROR, No Callback Target.");
                }
                else
                {
                    // With DontRequireReceiver, a target that has no OnBBTCalled method is skipped
                    // silently instead of logging an error.
                    m_CBTarget.SendMessage("OnBBTCalled",
                    SendMessageOptions.DontRequireReceiver);
                }
            }
        }
	}
    public static AndroidBBTMgr GetInstance()
    {
        return instance;
    }
    /// <summary>
    /// With p_StackPrev false the history is cleared. Example: register A, then B with p_StackPrev
    /// true, and the stack holds A while B is the target; one release makes A the target again.
    /// </summary>
    public void SetCBTarget(GameObject p_GameObject, bool p_StackPrev = false, bool p_lockTop = false)
    {
        if (m_IsTopLocked == false)
        {
            if (p_StackPrev && m_CBTarget != null)
            {
                m_Stack_Prev.Push(m_CBTarget);
            }
            else
            {
                m_Stack_Prev.Clear();
            }
            m_CBTarget = p_GameObject;

            m_IsTopLocked = p_lockTop;
        }
        else
        {
            // 이미 top에서 locked인 상태.
            if (p_lockTop == true)
            {
                // 락을 걸겠다는EXEC.
                Debug.Log("[TWLog] Critical error. LockTop requested while top is locked already.");
                if (p_StackPrev && m_CBTarget != null)
                {
                    m_Stack_Prev.Push(m_CBTarget);
                }
                else
                {
                    m_Stack_Prev.Clear();
                }
                m_CBTarget = p_GameObject;
            }
            else {
                Debug.Log("[TWLog] BBT SetCBTarget. Top is locked.");
                if(m_CBTarget == null)
                {
                    Debug.Log("[TWLog] Critical error. m_CBTaget is null while top is locked.");
                    m_CBTarget = p_GameObject;
                }
                else
                {
                    // The new target sits just under the locked top, so the next release makes it
                    // the target and also drops the lock.
                    m_Stack_Prev.Push(p_GameObject);
                }
            }
        }
    }
    public void ReleaseCurrentCBTarget()
    {
        // With no stacked predecessor, the target is cleared.
        m_CBTarget = m_Stack_Prev.Count > 0 ? m_Stack_Prev.Pop() : null;
        if(m_IsTopLocked == true)
        {
            Debug.Log("[TWLog] Now BBT CBTarget top lock is released.");
            m_IsTopLocked = false;
        }
    }
}
