using UnityEngine;
using UnityEngine.EventSystems;

public class Btn_ShowTile : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public InGameUIMgr m_InGameUIMgr;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnPointerDown(PointerEventData eventData)
    {        
        m_InGameUIMgr.OnShowTilePressed();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        m_InGameUIMgr.OnShowTileReleased();
    }
}
