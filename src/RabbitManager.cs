/*
 * Pools Rabbit objects. GetNewRabbit takes an idle rabbit or instantiates the prefab under this
 * object, then calls Init on it. SetManager is wired only at creation, so reused rabbits keep it.
 * ReturnRabbit deactivates the rabbit and queues it; by default it also tells Main to drop it from
 * its working list, and the false case skips that. Init must run before either method.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RabbitManager : MonoBehaviour
{
    private Main                    m_InGamePlay;
    private Queue<Rabbit>           m_Q_IdlingRabbits;
    public  GameObject              m_Prefab_Rabbit;



    void Start()
    {
        
    }

    void Update()
    {
        
    }

    private void FixedUpdate()
    {
        
    }



    public void Init(Main p_InGamePlay)
    {
        m_InGamePlay    = p_InGamePlay;        
        m_Q_IdlingRabbits   = new Queue<Rabbit>();
    }

    public Rabbit GetNewRabbit(RabbitDirectionInfo p_Direction, int p_TilePosition)
    {
        Rabbit      rabbit;

        if (m_Q_IdlingRabbits.Count == 0)
        {
            GameObject      prefab  = Instantiate(m_Prefab_Rabbit, gameObject.transform);
            rabbit                  = prefab.GetComponent<Rabbit>();
            rabbit.SetManager(this);
        }
        else
        {
            rabbit  = m_Q_IdlingRabbits.Dequeue();
            rabbit.gameObject.SetActive(true);
        }

        rabbit.Init(p_Direction, p_TilePosition);
        return rabbit;
    }

    public void ReturnRabbit(Rabbit p_Rabbit, bool p_NotifyToInGamePlay = true)
    {        
        p_Rabbit.gameObject.SetActive(false);
        if (p_NotifyToInGamePlay == true)
            m_InGamePlay.RemoveRabbitInWorkingList(p_Rabbit);
        m_Q_IdlingRabbits.Enqueue(p_Rabbit);
    }
}
