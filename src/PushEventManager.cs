/*
 * Keeps one persistent instance that configures local push notifications through AdbrixManager and
 * schedules or cancels them. Start sets the notification priority, visibility and icon style.
 * RegistDailyBonusPush builds a localized message and passes it to SetNormalClientPushEvent, which
 * records each event id it schedules so that ClearAllPushEvent can cancel them.
 */
using UnityEngine;
using IgaworksUnityAOS;
using System.Collections.Generic;

public class PushEventManager : MonoBehaviour {

    private static PushEventManager Instance = null;
    private List<int> m_RegistPushEventIdList = new List<int>();

    public static PushEventManager GetInstance() {
        return Instance;
    }

    void Awake() {
        // A second instance destroys only its own component and leaves its GameObject in place, so
        // the first instance stays the shared one.
        if (Instance != this && Instance != null) {
            GameObject.Destroy(this);
        }
        else {
            Instance = this;
            GameObject.DontDestroyOnLoad(this);
        }
    }

    void Start () {
        AdbrixManager.GetInstance().SetNotificationOption(IgaworksUnityPluginAOS.AndroidNotificationPriority.PRIORITY_HIGH,
            IgaworksUnityPluginAOS.AndroidNotificationVisibility.VISIBILITY_PUBLIC);

        AdbrixManager.GetInstance().SetNotificationIconStyle("ic_push_01", string.Empty, "FF86CFEA");
	}

    void OnApplicationPause(bool pauseStatus) {
        Debug.Log("[TWLog] Application pause status changed detected. Current status : " + pauseStatus);
    }

    public void RegistDailyBonusPush() {
        // Nothing is scheduled while the user has pushes turned off.
        if( !UserInfoManager.GetInstance().GetUserInfo().IsPushOn ) {
            return;
        }

        // The integer overload of Random.Range excludes its upper bound, so the key ends in 0, 1
        // or 2.
        string l_MsgKey = "Common_Notification_" + Random.Range(0, 3);

        // The delay is 24 * 60 * 60 = 86400 seconds, one day, and the event id is 1.
        SetNormalClientPushEvent(24 * 60 * 60, LocalizationMgr.GetInstance().GetLocalizedText(l_MsgKey), 1, true);
    }

    public void SetNormalClientPushEvent(long second , string contentText , int eventId , bool alwaysIsShown) {
        // This check keeps each id in the list once, even when the same id is scheduled again.
        if( !m_RegistPushEventIdList.Contains(eventId) ) {
            m_RegistPushEventIdList.Add(eventId);
        }

        Debug.Log("[TWLog] SetNormalClientPushEvent : " + contentText + " id: " + eventId.ToString());
        AdbrixManager.GetInstance().SetNormalClientPushEvent(second, contentText, eventId, alwaysIsShown);
    }

    public void ClearAllPushEvent() {
        // The ids stay in the list after they are cancelled, so a later call cancels them again.
        foreach( int l_Id in m_RegistPushEventIdList ) {
            AdbrixManager.GetInstance().cancelPushEvent(l_Id);
        }

        Debug.Log("[TWLog] ClearAllPushEvent()");
    }
}
