/*
 * The first scene: the splash (logo and copyright fading in and out) and the managers that live
 * for the whole run as root objects (each calls DontDestroyOnLoad).
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

[SceneBuilder("Entry", 0)]
static class EntrySceneBuilder
{
    static void Build()
    {
        GameObject l_Canvas = Node("Canvas");
        l_Canvas.AddComponent<Canvas>();
        EntryScene l_Entry = Add<EntryScene>("EntryScene");
        l_Entry.m_Img_Logo = Picture("Img_Logo", l_Canvas.transform, "Logo");
        l_Entry.m_Img_Logo.color = new Color(1, 1, 1, 0);
        l_Entry.m_Text_Copyright = Label("Text_Copyright", l_Canvas.transform, "(C) All rights reserved.");
        l_Entry.m_Text_Copyright.color = new Color(1, 1, 1, 0);

        Add<AndroidBBTMgr>("AndroidBBTMgr");
        SoundPlayer l_Sound = Add<SoundPlayer>("SoundPlayer");
        l_Sound.m_BGM = new AudioClip[] { null, new AudioClip("MainTheme"), new AudioClip("PlayTheme") };
        l_Sound.m_Effect_UI = Clips(typeof(Effect_UI_ID));
        l_Sound.m_Effect_InGame = Clips(typeof(Effect_InGame_ID));
        Add<LocalizationMgr>("LocalizationMgr");
        Add<AssetBundleManager>("AssetBundleManager");
        Add<UserInfoManager>("UserInfoManager");
        Add<StageFileLoader>("StageFileLoader");
        Add<QuestManager>("QuestManager");
        Add<AdsManager>("AdsManager");
        Add<AdbrixManager>("AdbrixManager");
        Add<PushEventManager>("PushEventManager");
        Add<FireBaseAnalyticsManager>("FireBaseAnalyticsManager");
        Add<SocialClient>("SocialClient");
        Add<Purchaser>("Purchaser");
    }

    // One clip for each sound of the enum, named after it (DONTCARE has none).
    static AudioClip[] Clips(Type p_Enum)
    {
        string[] l_Names = Enum.GetNames(p_Enum);
        AudioClip[] l_Clips = new AudioClip[l_Names.Length - 1];
        for (int i = 0; i < l_Clips.Length; i++) l_Clips[i] = new AudioClip(l_Names[i]);
        return l_Clips;
    }
}
