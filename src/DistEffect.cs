/*
 * Effect shown over a desert or flood disrupter tile. SetEffect shows the sprite of the
 * disrupter's kind (1 desert, 2 flood) and level; the sprite arrays are indexed by level, like
 * Main's disrupter tile sprites.
 */
using UnityEngine;

public class DistEffect : MonoBehaviour {

    public Sprite[] m_Sprite_Desert;
    public Sprite[] m_Sprite_Flood;

    public void SetEffect(int p_Level, int p_Kind)
    {
        if (p_Kind == 1)
        {
            GetComponent<SpriteRenderer>().sprite = m_Sprite_Desert[p_Level];
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = m_Sprite_Flood[p_Level];
        }
    }
}
