/*
 * What the scene builders share: they lay out in code the objects, components and inspector links
 * that the editor keeps in a scene file. Art is a blank sprite named after what it shows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Every helper here builds its object with a RectTransform; a null parent leaves the object at the
/// scene root.
/// </summary>
static class SceneKit
{
    /// <summary>
    /// Sprites by name, shared by all builders for as long as the class is loaded, so one name
    /// always gives the same Sprite.
    /// </summary>
    static readonly Dictionary<string, Sprite> m_Blank = new Dictionary<string, Sprite>();

    /// <summary>
    /// Returns the cached sprite for the name, creating a 100 by 100 one on first use; a null name
    /// makes the dictionary throw, which Picture avoids by passing a null sprite name straight
    /// through.
    /// </summary>
    public static Sprite Blank(string p_Name)
    {
        Sprite l_Sprite;
        if (!m_Blank.TryGetValue(p_Name, out l_Sprite))
            m_Blank[p_Name] = l_Sprite = new Sprite(p_Name, 100, 100);
        return l_Sprite;
    }

    public static GameObject Node(string p_Name, Transform p_Parent = null, bool p_Active = true)
    {
        GameObject l_Obj = new GameObject(p_Name, typeof(RectTransform));
        // worldPositionStays is false, so the new object keeps its local position, rotation and
        // scale relative to the parent.
        if (p_Parent != null) l_Obj.transform.SetParent(p_Parent, false);
        // Set after parenting; since Add<T> adds its component after this call, a component on an
        // object made inactive gets no Awake until the object is activated.
        l_Obj.SetActive(p_Active);
        return l_Obj;
    }

    public static T Add<T>(string p_Name, Transform p_Parent = null, bool p_Active = true) where T : Component
    {
        return Node(p_Name, p_Parent, p_Active).AddComponent<T>();
    }

    /// <summary>
    /// The text defaults to empty.
    /// </summary>
    public static Text Label(string p_Name, Transform p_Parent, string p_Text = "")
    {
        Text l_Text = Add<Text>(p_Name, p_Parent);
        l_Text.text = p_Text;
        return l_Text;
    }

    public static Image Picture(string p_Name, Transform p_Parent, string p_Sprite = null)
    {
        Image l_Image = Add<Image>(p_Name, p_Parent);
        l_Image.sprite = p_Sprite == null ? null : Blank(p_Sprite);
        // Every picture starts at 100 by 100; callers that need another size, such as the quest
        // gauge at 300 by 30, set it afterwards.
        l_Image.rectTransform.sizeDelta = new Vector2(100, 100);
        return l_Image;
    }

    public static Button Btn(string p_Name, Transform p_Parent, UnityAction p_OnClick)
    {
        Button l_Btn = Add<Button>(p_Name, p_Parent);
        // The Image goes on the button's own object, after the Button is added.
        l_Btn.gameObject.AddComponent<Image>();
        // A null action adds no listener, which lets MissionButton add its own once MissionBtn
        // exists.
        if (p_OnClick != null) l_Btn.onClick.AddListener(p_OnClick);
        return l_Btn;
    }

    public static Toggle Switch(string p_Name, Transform p_Parent, UnityAction<bool> p_OnChange)
    {
        Toggle l_Toggle = Add<Toggle>(p_Name, p_Parent);
        l_Toggle.onValueChanged.AddListener(p_OnChange);
        return l_Toggle;
    }

    // The message box of every menu scene: a board with its text and OK, Yes and No buttons.
    public static Pnl_Message MessagePanel(Transform p_Parent)
    {
        // The panel itself is active; its text and all three buttons are children of MessageBoard.
        Pnl_Message l_Pnl = Add<Pnl_Message>("Pnl_Message", p_Parent);
        l_Pnl.m_MessageBoard = Node("MessageBoard", l_Pnl.transform);
        l_Pnl.m_Text_Message = Label("Text_Message", l_Pnl.m_MessageBoard.transform);
        l_Pnl.m_Btn_Ok = Btn("Btn_Ok", l_Pnl.m_MessageBoard.transform, l_Pnl.OnClickOk);
        l_Pnl.m_Btn_Yes = Btn("Btn_Yes", l_Pnl.m_MessageBoard.transform, l_Pnl.OnClickYes);
        l_Pnl.m_Btn_No = Btn("Btn_No", l_Pnl.m_MessageBoard.transform, l_Pnl.OnClickNo);
        return l_Pnl;
    }

    // The full-screen fader, transparent until a fade starts.
    public static FadeOutIn FadePanel(Transform p_Parent)
    {
        FadeOutIn l_Fade = Add<FadeOutIn>("Pnl_FadeOutIn", p_Parent);
        // Black at alpha 0, so the full-screen image draws nothing until its alpha is raised.
        l_Fade.gameObject.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        return l_Fade;
    }

    // The quest bar of the menu and the stage; the complete effect sits two levels under QuestUI
    // (QuestCompleteEffectScript).
    public static QuestUI QuestBoard(Transform p_Parent)
    {
        QuestUI l_Quest = Add<QuestUI>("QuestUI", p_Parent);
        Transform l_Bar = Node("QuestBar", l_Quest.transform).transform;
        l_Quest.m_Text_QuestObjective = Label("Text_QuestObjective", l_Bar);
        l_Quest.m_Img_QuestObjective = Picture("Img_QuestObjective", l_Bar);
        l_Quest.m_Img_QuestGauge = Picture("Img_QuestGauge", l_Bar, "QuestGauge");
        // Resized after Picture's default 100 by 100.
        l_Quest.m_Img_QuestGauge.rectTransform.sizeDelta = new Vector2(300, 30);
        l_Quest.m_Text_QuestGauge = Label("Text_QuestGauge", l_Bar);
        l_Quest.m_Img_QuestComplete_Gauge = Picture("Img_QuestComplete_Gauge", l_Bar, "QuestCompleteGauge").gameObject;
        // Both complete images start hidden.
        l_Quest.m_Img_QuestComplete_Gauge.SetActive(false);
        l_Quest.m_Img_QuestComplete_Effect = Picture("Img_QuestComplete_Effect", l_Bar, "QuestCompleteEffect").gameObject;
        l_Quest.m_Img_QuestComplete_Effect.SetActive(false);
        // The COMPLETE state lives on the effect image inside QuestBar.
        Animator l_Effect = l_Quest.m_Img_QuestComplete_Effect.AddComponent<Animator>();
        l_Effect.AddState("COMPLETE", 100).behaviours = new StateMachineBehaviour[] { new QuestCompleteEffectScript() };
        Btn("Btn_QuestHelp", l_Bar, l_Quest.OnButtonQuestHelp);

        // The help panel starts inactive; its ObjMerge sub-panel is active inside it and so shows
        // whenever the help panel does.
        l_Quest.m_Pnl_QuestHelp = Node("Pnl_QuestHelp", l_Quest.transform, false);
        l_Quest.m_Text_QuestHelp_Basic = Label("Text_QuestHelp_Basic", l_Quest.m_Pnl_QuestHelp.transform);
        l_Quest.m_Text_QuestHelp_Specific = Label("Text_QuestHelp_Specific", l_Quest.m_Pnl_QuestHelp.transform);
        l_Quest.m_Pnl_QuestHelp_ObjMerge = Node("Pnl_QuestHelp_ObjMerge", l_Quest.m_Pnl_QuestHelp.transform);
        l_Quest.m_Img_ObjMerge_Sub = Picture("Img_ObjMerge_Sub", l_Quest.m_Pnl_QuestHelp_ObjMerge.transform);
        l_Quest.m_Text_ObjMerge_Multiple = Label("Text_ObjMerge_Multiple", l_Quest.m_Pnl_QuestHelp_ObjMerge.transform);
        l_Quest.m_Img_ObjMerge_Result = Picture("Img_ObjMerge_Result", l_Quest.m_Pnl_QuestHelp_ObjMerge.transform);
        Btn("Btn_CloseQuestHelp", l_Quest.m_Pnl_QuestHelp.transform, l_Quest.ClosePnlQuestHelp);

        // Four moving images sit directly under QuestUI, not the bar, all hidden at first.
        l_Quest.m_Img_MovingQuestObj = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            l_Quest.m_Img_MovingQuestObj[i] = Picture("Img_MovingQuestObj_" + i, l_Quest.transform);
            l_Quest.m_Img_MovingQuestObj[i].gameObject.SetActive(false);
        }
        return l_Quest;
    }

    // The gold shop of the menu and the stage: six gold packs (Purchaser items 0..5), the ad for gold and close.
    public static Pnl_GoldShop GoldShop(Transform p_Parent, bool p_Active = true)
    {
        Pnl_GoldShop l_Shop = Add<Pnl_GoldShop>("Pnl_GoldShop", p_Parent, p_Active);
        l_Shop.m_Text_BtnBuy = new Text[6];
        for (int i = 0; i < 6; i++)
        {
            // Copied per pass so each lambda buys its own pack, 0 to 5, not the 6 that i holds
            // after the loop.
            int l_Serial = i;
            Button l_Btn = Btn("Btn_BuyGold_" + i, l_Shop.transform, () => l_Shop.BuyGold(l_Serial));
            // All six labels share the name Text_BtnBuy and are told apart only by their parent
            // button.
            l_Shop.m_Text_BtnBuy[i] = Label("Text_BtnBuy", l_Btn.transform);
        }
        l_Shop.m_Btn_SeeAd = Btn("Btn_SeeAd", l_Shop.transform, l_Shop.SeeAd);
        l_Shop.m_Text_BtnSeeAd = Label("Text_BtnSeeAd", l_Shop.m_Btn_SeeAd.transform);
        l_Shop.m_Text_AdReward = Label("Text_AdReward", l_Shop.transform);
        Btn("Btn_GoldShopClose", l_Shop.transform, l_Shop.OnClickClose);
        return l_Shop;
    }
}
