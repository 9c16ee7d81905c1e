/*
 * Runs two animations for one map tile. The first is a back-and-forth pan toward a target
 * position, stepped in FixedUpdate. The second is a ghost state machine that drives the parent
 * Animator with triggers named "G{level}SB" (standby), "G{level}D" (downgrade), "G1D" and
 * "NoAction". SetGhostSBAnimation starts or downgrades a ghost. OnGhostDowningEnd and
 * OnGhostDyingEnd move DOWNING to STANDBY and DYING to NOTHING. StopGhostAnimation resets to
 * NOTHING. IsEmpty is true only in NOTHING; IsGhostAnimating is false only in NOTHING or STANDBY.
 */
using UnityEngine;

public class OnMapTile : MonoBehaviour
{
    // 패닝 애니메이션
    private bool         m_IsAnimating;
    private Vector3      m_OriginalPos;
    private Vector3      m_TargetPos;
    private int          m_DirToTarget;
    private int          m_LoopCounter;
    private int          m_Serial;
    private bool         m_IsWaitingSprite;

    // 유령 애니메이션
    private GhostAnimationSort  m_GhostAnimationSort;
    private int                 m_GA_GhostLv;
    private float               m_GA_StartTime;
    private float               m_GA_WaitTime;

    private void Awake()
    {
        m_IsAnimating       = false;
        // Saved once so FinishAnimation can snap the tile back after panning.
        m_OriginalPos       = gameObject.transform.position;
        m_DirToTarget       = 1;
        m_LoopCounter       = 0;
        m_Serial            = -1;

        m_GhostAnimationSort    = GhostAnimationSort.NOTHING;
        // The Animator is parked on NoAction and disabled, so an empty tile plays nothing until a
        // ghost appears.
        GetComponentInParent<Animator>().SetTrigger("NoAction");
        GetComponentInParent<Animator>().enabled = false;
    }

    private void Start()
    {
        
    }

    private void Update()
    {
        
    }

    private void FixedUpdate()
    {
        if (m_IsAnimating)
        {
            Vector3     delta   = m_TargetPos - m_OriginalPos;
            float       factor  = 1.0f;

            // Steps are slowed to a third at the ends of each 30-step half. One half moves about
            // 355 × 0.0007 ≈ 0.25 units toward the target, and the reversed half brings the tile
            // back.
            if (m_LoopCounter < 5 || m_LoopCounter > 25)
                factor  /= 3;

            gameObject.transform.position   = gameObject.transform.position + ((delta.normalized * 0.0007f) * m_LoopCounter * m_DirToTarget * factor);

            ++m_LoopCounter;

            if (m_LoopCounter == 30)
            {
                m_LoopCounter   = 0;
                m_DirToTarget   *= -1;
            }
        }

        if (m_GhostAnimationSort == GhostAnimationSort.WAITING_SB && Time.time > m_GA_StartTime + m_GA_WaitTime) // 기다리는 중에 유령이 죽으면 오류가 날 수 있으니 주의하자
        {
            // After the random wait the standby trigger is fired again and the state settles in
            // STANDBY.
            string      targetTrigger   = "G" + m_GA_GhostLv + "SB";
            GetComponentInParent<Animator>().SetTrigger(targetTrigger);
            m_GhostAnimationSort        = GhostAnimationSort.STANDBY;
        }
    }



    public bool IsEmpty()
    {
        if (m_GhostAnimationSort == GhostAnimationSort.NOTHING)
            return true;
        else
            return false;
    }



    public void     SetSerial(int p_Serial)
    {
        m_Serial    = p_Serial;
    }

    private void    StartAnimation(Vector3 targetPos)
    {
        if (m_IsAnimating == false)
        {
            m_TargetPos     = targetPos;
            m_IsAnimating   = true;

            m_LoopCounter   = 0;
            m_DirToTarget   = 1;
        }
    }

    private void    FinishAnimation()
    {
        if (m_IsAnimating == true)
        {
            m_IsAnimating                   = false;
            gameObject.transform.position   = m_OriginalPos;
        }
    }

    public void SetGhostSBAnimation(int p_GhostLv)
    {
        // A downgrade needs a known level and a lower new one. For example, going from 3 to 2
        // fires "G3D" now and "G2SB" in OnGhostDowningEnd.
        if (m_GA_GhostLv > 0 && p_GhostLv < m_GA_GhostLv) // 유령 다운그레이드
        {
            m_GhostAnimationSort            = GhostAnimationSort.DOWNING;

            string      targetTrigger       = "G" + m_GA_GhostLv + "D";
            GetComponentInParent<Animator>().SetTrigger(targetTrigger);

            m_GA_GhostLv                    = p_GhostLv;
        }
        else // 일반 등장, 1이 되었다가 다시 유령이 등장하는 경우도 여기서 처리된다.
        {
            m_GhostAnimationSort            = GhostAnimationSort.WAITING_SB;
            m_GA_StartTime                  = Time.time;
            // The wait is a random 0–1 s; the standby trigger fires now and again when the wait
            // ends in FixedUpdate.
            m_GA_WaitTime                   = UnityEngine.Random.value;
            m_GA_GhostLv                    = p_GhostLv;

            string      targetTrigger       = "G" + m_GA_GhostLv + "SB";
            GetComponentInParent<Animator>().enabled = true;
            GetComponentInParent<Animator>().SetTrigger(targetTrigger);
        }
    }

    public void SetGhostDieAnimation()
    {
        // Dying starts only from WAITING_SB, STANDBY or DOWNING, so a repeated call while DYING or
        // NOTHING does nothing. It uses "G1D" whatever the level.
        if (m_GhostAnimationSort == GhostAnimationSort.WAITING_SB || m_GhostAnimationSort == GhostAnimationSort.STANDBY || m_GhostAnimationSort == GhostAnimationSort.DOWNING)
        {
            string      targetTrigger       = "G1D";
            GetComponentInParent<Animator>().SetTrigger(targetTrigger);
            m_GhostAnimationSort            = GhostAnimationSort.DYING;
        }
            
    }

    public void StopGhostAnimation()
    {
        if (m_GhostAnimationSort != GhostAnimationSort.NOTHING)
        {
            // The level is reset to 0 so the next SetGhostSBAnimation takes the appearance branch;
            // the sprite is cleared so no last frame stays on screen.
            m_GA_GhostLv                    = 0;
            GetComponentInParent<Animator>().SetTrigger("NoAction");
            GetComponentInParent<Animator>().enabled = false;
            GetComponentInParent<SpriteRenderer>().sprite  = null;

            m_GhostAnimationSort            = GhostAnimationSort.NOTHING;
        }
            
    }

    public void OnGhostDowningEnd()
    {
        if (m_GhostAnimationSort == GhostAnimationSort.DOWNING)
        {
            string      targetTrigger       = "G" + m_GA_GhostLv + "SB";
            GetComponentInParent<Animator>().SetTrigger(targetTrigger);

            m_GhostAnimationSort            = GhostAnimationSort.STANDBY;
        }
    }

    public void OnGhostDyingEnd()
    {
        if (m_GhostAnimationSort == GhostAnimationSort.DYING)
        {            
            // The tile is reset to NOTHING before Main is told. The flag is then cleared, so the
            // notice fires once for each SetSpriteWaiting, with m_Serial (-1 unless SetSerial was
            // called).
            StopGhostAnimation();

            if (m_IsWaitingSprite)
            {
                GameObject.Find("InGamePlay").GetComponent<Main>().ShowObjAfterGhostDie(m_Serial);
                m_IsWaitingSprite   = false;
            }
        }
    }



    public void SetSpriteWaiting()
    {
        m_IsWaitingSprite = true;
    }


    public bool IsGhostAnimating()
    {
        if (m_GhostAnimationSort == GhostAnimationSort.NOTHING || m_GhostAnimationSort == GhostAnimationSort.STANDBY)
            return false;
        else
            return true;
    }
}
