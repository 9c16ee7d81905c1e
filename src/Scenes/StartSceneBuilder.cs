/*
 * The start screen: StartUI with its bundle downloader, the loading text, the start button, the
 * terms panel (TermsConfrimPanel on its child), the message box and the fader.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

[SceneBuilder("Start", 1)]
static class StartSceneBuilder
{
    /// <summary>
    /// StartUI and its BundleDownloader sit at the root outside the canvas; the message box and
    /// fader are built but not linked to StartUI here, and the fader, added last, is the canvas's
    /// top child.
    /// </summary>
    static void Build()
    {
        GameObject l_Canvas = Node("Canvas");
        l_Canvas.AddComponent<Canvas>();
        StartUI l_UI = Add<StartUI>("StartUI");
        l_UI.gameObject.AddComponent<BundleDownloader>();
        Picture("Img_Title", l_Canvas.transform, "Title");

        l_UI.m_Text_Loading = Label("Text_Loading", l_Canvas.transform);
        // The loading label carries its own Animator.
        l_UI.m_Text_Loading.gameObject.AddComponent<Animator>();
        l_UI.m_Btn_Start = Btn("Btn_Start", l_Canvas.transform, l_UI.OnClickGameStart);

        // The terms panel starts inactive while TermsBoard and its children are active inside it,
        // so they all show once the panel is activated; both check marks start hidden.
        l_UI.m_Pnl_Terms = Node("Pnl_Terms", l_Canvas.transform, false);
        TermsConfrimPanel l_Terms = Add<TermsConfrimPanel>("TermsBoard", l_UI.m_Pnl_Terms.transform);
        l_Terms.m_ScrollPrivacyStatement = Add<ScrollRect>("Scroll_PrivacyStatement", l_Terms.transform);
        l_Terms.m_ScrollTermOfUse = Add<ScrollRect>("Scroll_TermOfUse", l_Terms.transform);
        Btn("Btn_PrivacyStatementLink", l_Terms.transform, l_Terms.OnPrivacyStatementLink);
        Btn("Btn_PrivacyStatementConfirm", l_Terms.transform, l_Terms.OnPrivacyStatementConfirm);
        l_Terms.PrivacyStatementConfirmButtonCheck = Node("Check_PrivacyStatement", l_Terms.transform, false);
        Btn("Btn_TermOfUseLink", l_Terms.transform, l_Terms.OnTermOfUseLink);
        Btn("Btn_TermOfUseConfirm", l_Terms.transform, l_Terms.OnTermOfUseConfirm);
        l_Terms.TermOfUseConfirmButtonCheck = Node("Check_TermOfUse", l_Terms.transform, false);

        MessagePanel(l_Canvas.transform);
        FadePanel(l_Canvas.transform);
    }
}
