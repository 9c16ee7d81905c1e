/*
 * Moves this object in a straight line from positions[0] to positions[1] over six fixed steps. It
 * then sends "SprMoverFinish" with its serial to m_Main's GameObject through SendMessage.
 */
using UnityEngine;

public class SpriteMover : MonoBehaviour
{
    private Vector3         m_Start;
    private Vector3         m_Destination;
    public SpriteRenderer   m_Main;
    private bool            m_IsMoving;
    private int             m_Serial;
    private int             m_MovingFrame;

    // Start is called before the first frame update
    void Start()
    {
        m_IsMoving      = false;
        m_MovingFrame   = 0;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void FixedUpdate()
    {
        if (m_IsMoving == true)
        {            
            ++m_MovingFrame;

            // The counter goes up before use, so the first step is already 1/6 of the way and step
            // six lands exactly on the destination.
            transform.position          = m_Start + (m_Destination - m_Start) * (float)(m_MovingFrame) / 6.0f;

            if (m_MovingFrame == 6)
            {
                m_IsMoving              = false;
                m_Main.SendMessage("SprMoverFinish", m_Serial);
            }
        }
    }



    public void StartMove(Vector3[] positions)
    {
        m_IsMoving          = true;
        m_MovingFrame       = 0;

        // positions needs at least two entries.
        m_Start             = positions[0];
        m_Destination       = positions[1];
    }

    public void SetSerial(int serial)
    {
        m_Serial            = serial;
    }
}
