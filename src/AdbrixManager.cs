/*
 * Keeps one persistent component that starts the Adbrix plugin, tracks sessions as the app moves
 * between background and foreground, and passes purchase, first-time, retention, cohort and local
 * push calls straight to the plugin. Awake starts the plugin before Start sets the user id and
 * initialises LiveOps, so the plugin is ready before either call. Going to the background ends the
 * session and has PushEventManager register its daily bonus push. Coming back starts a session,
 * resumes LiveOps and has PushEventManager clear its push events.
 */
using UnityEngine;
using IgaworksUnityAOS;

public class AdbrixManager : MonoBehaviour
{
	//Singleton
	private static AdbrixManager Instance;

	public AdbrixManager() {
	}

	public static AdbrixManager GetInstance() {
		return Instance;
	}

	void Awake () {

		//Make Singleton
		if( Instance != this && Instance != null ) {
			Destroy( this );
			return;
		}

		//Init plugin
		IgaworksUnityPluginAOS.InitPlugin();

		//Make Singleton
		Instance = this;
		// Keeps the GameObject alive across scene loads, so the pause handler keeps tracking
		// sessions for the whole run.
		DontDestroyOnLoad( this );
	}


	// Use this for initialization
	void Start () 
	{
		Debug.Log("Current Unity version is UNITY_5_3_OR_NEWER");

		//Set user id
		IgaworksUnityPluginAOS.Common.setUserId(SystemInfo.deviceUniqueIdentifier);
		
		//Initalize Live Operation(Push)
		IgaworksUnityPluginAOS.LiveOps.initialize();
	}

	// Update is called once per frame
	void Update () 
	{
	}

	/// <summary>
	/// Unity passes true when the app leaves the foreground and false when it returns, so each
	/// background trip ends one session and each return starts the next.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		Debug.Log("[TWLog] AdbrixManager.OnApplicationPause() - " + pauseStatus);

		if(pauseStatus) {
			Debug.Log("[TWLog] go to Background");
			IgaworksUnityPluginAOS.Common.endSession();

			PushEventManager.GetInstance().RegistDailyBonusPush();

		} else {
			Debug.Log("[TWLog] go to Foreground");
			IgaworksUnityPluginAOS.Common.startSession();
			IgaworksUnityPluginAOS.LiveOps.resume();

			PushEventManager.GetInstance().ClearAllPushEvent();
		}
	}


	/// <summary>
	/// Both purchase overloads pass their arguments through unchanged. This one sends a full order
	/// record, and the next sends only product, price, currency and payment method.
	/// </summary>
	public void LogEventInAppPurchasing(string orderID, string productID, string productName
										, double price, int quantity, string currency, string category) {
		IgaworksUnityPluginAOS.Adbrix.purchase(orderID, productID, productName
												, price, quantity, currency, category);
	}

	public void LogEventInAppPurchasing(string productID, double price, string currency
											, string paymentMethod) {
		IgaworksUnityPluginAOS.Adbrix.purchase(productID, price, currency, paymentMethod);
	}

	public void LogEventFirstTime(string eventName) {
		IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(eventName);
	}

	public void LogEventFirstTime(string eventName, string parameter) {
		IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(eventName, parameter);
	}

	public void LogEventRetention(string retentionName) {
		IgaworksUnityPluginAOS.Adbrix.retention(retentionName);
	}

	public void LogEventRetention(string retentionName, string parameter) {
		IgaworksUnityPluginAOS.Adbrix.retention(retentionName, parameter);
	}

	public void LogEventCustomCohort(IgaworksUnityPluginAOS.CohortVariable cohortFilter, string inAppActivity) {
		IgaworksUnityPluginAOS.Adbrix.setCustomCohort(cohortFilter, inAppActivity);
	}



	public void SetNotificationOption(int priority, int visibility) {
		IgaworksUnityPluginAOS.LiveOps.setNotificationOption(priority, visibility);
	}

	public void SetNormalClientPushEvent(long second, string contentText, int eventId, bool alwaysIsShown) {
		IgaworksUnityPluginAOS.LiveOps.setNormalClientPushEvent(second, contentText, eventId, alwaysIsShown);
	}

	public void SetBigTextClientPushEvent(long second, string contentText, string bigContentTitle
										, string bigText, string summaryText, int eventId, bool alwaysIsShown) {
		IgaworksUnityPluginAOS.LiveOps.setBigTextClientPushEvent(second, contentText, bigContentTitle
																	, bigText, summaryText, eventId, alwaysIsShown);
	}

	public void SetNotificationIconStyle(string smallIcon, string largeIcon, string iconbackground_argb) {
		IgaworksUnityPluginAOS.LiveOps.setNotificationIconStyle(smallIcon, largeIcon, iconbackground_argb);
	}

	public void cancelPushEvent(int eventId) {
		IgaworksUnityPluginAOS.LiveOps.cancelClientPushEvent(eventId);
	}

}
