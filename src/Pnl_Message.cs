/*
 * Shows one modal message board as either an OK box or a Yes/No box and reports the user's choice
 * to a registered GameObject. Opening sets m_OpenType, fills the text, switches the buttons and
 * registers this object with AndroidBBTMgr so that OnBBTCalled can answer for the box. Each button
 * handler marks the box closed, releases that registration, plays the click sound, sends OnMBOk,
 * OnMBYes or OnMBNo with the stored serial and hides the board. The receiver set by
 * SetCallBackReceiver is kept across later openings.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pnl_Message : MonoBehaviour
{
    public GameObject m_MessageBoard;
    public Text m_Text_Message;
    public Button m_Btn_Ok;
    public Button m_Btn_Yes;
    public Button m_Btn_No;

    /// <summary>
    /// Set by SetCallBackReceiver; when null, the handlers still close and hide the board but send
    /// no message.
    /// </summary>
    GameObject m_CallBackReceiver;
    /// <summary>
    /// Passed back as the message argument so that one receiver can tell which of its prompts was
    /// answered.
    /// </summary>
    int m_CallBackSerial;

    int m_AdOpenCounter;

    PnlMessageOpenType m_OpenType;

    public bool IsOpen() {
        if(m_OpenType == PnlMessageOpenType.CLOSED ) {
            return false;
        }

        return true;
    }
        
    void Awake() {

    }

    // Use this for initialization
    void Start()
    {
        // The board starts hidden, and only the two Open methods show it.
        m_MessageBoard.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }
    
    void FixedUpdate() {
        if( m_AdOpenCounter > 0 ) {
            m_AdOpenCounter--;
            Debug.Log( "SpdTest, p8 : " + Time.time );
        }        
    }

    /// <summary>
    /// Treats this call as the dismissing choice: No for a Yes/No box, Ok for an OK box, and
    /// nothing while closed.
    /// </summary>
    public void OnBBTCalled() {
        if( m_OpenType == PnlMessageOpenType.YNBOX ) {
            OnClickNo();
        }
        else if( m_OpenType == PnlMessageOpenType.OKBOX ) {
            OnClickOk();
        }
    }

    public void OpenAsYNBox( string p_Message, bool p_ShowExtraBanner = false )
    {
        // Opening over an open box only logs a message; the new layout and text replace the old
        // ones, and the earlier box sends no answer.
        if( m_OpenType != PnlMessageOpenType.CLOSED ) {
            Debug.Log( "[TWLog] Critical Error. MB OpenAsYNBox is called while open already." );
        }

        m_OpenType = PnlMessageOpenType.YNBOX;
        m_MessageBoard.SetActive(true);

        m_Text_Message.text = p_Message;

        m_Btn_Ok.gameObject.SetActive(false);
        m_Btn_Yes.gameObject.SetActive(true);
        m_Btn_No.gameObject.SetActive(true);

        AndroidBBTMgr.GetInstance().SetCBTarget( this.gameObject, true, false );

        if( p_ShowExtraBanner ) {
            AdsManager.GetInstance().ShowExtraBannerAds();
        }
    }

    public void OpenAsOkBox( string p_Message, bool p_PutOnTop = false )
    {
        if( m_OpenType != PnlMessageOpenType.CLOSED ) {
            Debug.Log( "[TWLog] Critical Error. MB OpenAsOkBox is called while open already." );
        }

        m_OpenType = PnlMessageOpenType.OKBOX;
        m_MessageBoard.SetActive(true);

        m_Text_Message.text = p_Message;

        m_Btn_Ok.gameObject.SetActive(true);
        m_Btn_Yes.gameObject.SetActive(false);
        m_Btn_No.gameObject.SetActive(false);

        // Unlike OpenAsYNBox, which always passes false here, the third argument comes from the
        // caller.
        AndroidBBTMgr.GetInstance().SetCBTarget( this.gameObject, true, p_PutOnTop );
    }

    public void SetCallBackReceiver( GameObject p_Receiver, int p_Serial = 0 )
    {
        m_CallBackReceiver = p_Receiver;
        m_CallBackSerial = p_Serial;
    }

    public void OnClickYes()
    {
        // The state is marked closed before the receiver is messaged, so IsOpen already returns
        // false inside OnMBYes.
        m_OpenType = PnlMessageOpenType.CLOSED;

        AndroidBBTMgr.GetInstance().ReleaseCurrentCBTarget();
        SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK, 0d, 1f);

        if( m_CallBackReceiver != null ) {
            m_CallBackReceiver.SendMessage( "OnMBYes", m_CallBackSerial, SendMessageOptions.DontRequireReceiver );
        }

        m_MessageBoard.SetActive(false);
    }

    public void OnClickNo()
    {
        m_OpenType = PnlMessageOpenType.CLOSED;

        AndroidBBTMgr.GetInstance().ReleaseCurrentCBTarget();
        SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK, 0d, 1f);

        if( m_CallBackReceiver != null ) {
            m_CallBackReceiver.SendMessage( "OnMBNo", m_CallBackSerial, SendMessageOptions.DontRequireReceiver );
        }

        m_MessageBoard.SetActive(false);
    }

    public void OnClickOk()
    {
        m_OpenType = PnlMessageOpenType.CLOSED;

        AndroidBBTMgr.GetInstance().ReleaseCurrentCBTarget();
        SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK, 0d, 1f);

        if( m_CallBackReceiver != null ) {
            m_CallBackReceiver.SendMessage( "OnMBOk", m_CallBackSerial, SendMessageOptions.DontRequireReceiver );
        }

        m_MessageBoard.SetActive(false);
    }
}
