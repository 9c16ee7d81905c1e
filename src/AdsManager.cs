/*
 * Keeps one persistent component that loads and shows AdMob banners, an interstitial and a
 * rewarded video, and decides when each may appear. Start creates and hides both banners, hooks
 * the rewarded-video events and begins the first loads. Callers then ask an IsReady or IsEnable
 * method before the matching Show method. AdMob events come back through the Handle methods, which
 * update the loaded and showing flags, start new loads and run the callbacks saved by the most
 * recent Show call, so only one set of callbacks is live at a time. Pacing uses DateTime gates for
 * the interstitial and each rewarded-ad screen, plus a Time.time cooldown after each reward.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;
using System.Collections;

public class AdsManager : MonoBehaviour
{
	//Singleton
	private static AdsManager Instance;


	//스킵가능한 광고 인터벌 정보
	public int m_StageCounter = 0;
	/// <summary>
	/// Counts failed-stage checks refused in a row by IsReadySkippableAds; reset to 0 when one is
	/// let through.
	/// </summary>
	private int FailedStageNum = 0;
	private bool IsPrevStageFailed = false;


	//이하, 보상광고 이용정보
	private float m_RewardOKTime;				//리워드 버튼 클릭가능한, 쿨타임이 지난 시간. 
	/// <summary>
	/// Time.time of the last rewarded load request. IsReadyRewardVideoAds forces a fresh load once
	/// RewardCoolTime has passed since then.
	/// </summary>
	private float m_LastRewardAdsRequestedTime;
	/// <summary>
	/// 180 seconds, used both as the cooldown after a reward and as the age at which a loaded
	/// rewarded ad is replaced.
	/// </summary>
	private const float RewardCoolTime = 3 * 60f;

	/// <summary>
	/// Set by Update when a shown rewarded ad did not open in time. The next loaded event then shows
	/// the new ad with FinishedCallbackFunc_Reserved; a failed load clears it.
	/// </summary>
	private bool m_ShowRewardAdForceWhenLoaded = false;
	/// <summary>
	/// Time.time deadline for that retry, or -1 when none is pending. HandleRewardBasedVideoOpened
	/// resets it to -1.
	/// </summary>
	private float m_RewardAdForceShowWait = -1f;

	bool IsShowingAds = false;		//Internal use only

	//TestAdsInfo
	public bool IsUnityAdsDebugMode;        //Test 모드를 구분해주는 변수
	public string UnityAdsIOSGameID;        //iOS Device 코드가 잡힌 GameID
	public string UnityAdsAndroidGameID;    //Android Device 코드가 잡힌 GameID
	string UnityAdsRewardVideoID = "rewardedVideo";
	string UnityAdsSkippedVideoID = "video";
	int SkippedAdsIntervalMinute = 3;
	/// <summary>
	/// Number of failed-stage checks in a row that are refused before one is allowed to show an
	/// interstitial.
	/// </summary>
	int SkippedAdsIntervalByFailedStage = 2;
	int ShopRewardAdsIntervalMinute = 5;
	int InfinityModeRewardAdsIntervalMinute = 5;


	string GoogleAdMobNativeAdsID = "YOUR_ADMOB_NATIVE_AD_UNIT_ID";
	string GoogleAdMobNativeExtraAdsID = "YOUR_ADMOB_NATIVE_EXTRA_AD_UNIT_ID";
	string GoogleAdMobBannerExtraAdsID = "YOUR_ADMOB_BANNER_EXTRA_AD_UNIT_ID";

	string GoogleAdMobRewardVieoAdsID = "YOUR_ADMOB_REWARDED_VIDEO_AD_UNIT_ID";
	string GoogleAdMobInterstitialID = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
	string GoogleAdMobBannerAdsID = "YOUR_ADMOB_BANNER_AD_UNIT_ID";

	public string GoogleMobTestDeviceID = "0123456789ABCDEF0123456789ABCDEF";

	BannerView BannerAds;
	BannerView ExtraBannerAds;

	RewardBasedVideoAd RewardBasedVideo;

	InterstitialAd Interstitial;

	/// <summary>
	/// Set by the load, fail and open handlers. Ready checks need both this flag and the SDK's
	/// IsLoaded().
	/// </summary>
	bool IsLoadedInterstitialAds = false;

	/// <summary>
	/// Earliest DateTime.Now at which a non-forced rewarded load may start. Each request moves it
	/// ten seconds ahead.
	/// </summary>
	DateTime LoadIntervalRewaredBasedAds = new DateTime();
	bool IsLoadedRewaredBasedAds = false;
	/// <summary>
	/// True from a request until its loaded or failed event arrives, and blocks non-forced requests
	/// in between.
	/// </summary>
	bool IsLoadingRewaredBasedAds = false;

	/// <summary>
	/// Earliest times the interstitial, the shop reward and the infinity-mode reward may show
	/// again. A new DateTime is MinValue, so the reward gates are open at launch, while Start moves
	/// ShowAdsTime ahead.
	/// </summary>
	DateTime ShowAdsTime = new DateTime();
	DateTime ShowRewardAdsTime = new DateTime();
	DateTime ShowInfinityModeRewardAdsTime = new DateTime();

	/// <summary>
	/// Callbacks of the last Show call. Each handler runs the one for its outcome, and any new Show
	/// call replaces them.
	/// </summary>
	System.Action FinishedCallbackFunc = null;
	System.Action SkippedCallbackFunc = null;
	System.Action FailedCallbackFunc = null;
	System.Action OnContinueCallback = null;

	/// <summary>
	/// Finished callback kept for the automatic re-show that Update arms when an ad fails to open.
	/// </summary>
	System.Action FinishedCallbackFunc_Reserved = null;



	public AdsManager() {
	}

	public static AdsManager GetInstance() {
		return Instance;
	}

	void Awake() {
		//Make Singleton
		if( Instance != this && Instance != null ) {
			Destroy( this );
			return;
		}

		Instance = this;
		DontDestroyOnLoad( this );
	}

	/// <summary>
	/// In debug builds or with IsUnityAdsDebugMode, the simulator and GoogleMobTestDeviceID are
	/// added as test devices. A null keywords array adds no keywords.
	/// </summary>
	AdRequest CreateAdMobAdRequest(Gender gender = Gender.Unknown, bool TagForChild = false, string[] keywords = null) {
		AdRequest.Builder TmpBuilder = new AdRequest.Builder();

		if( Debug.isDebugBuild || IsUnityAdsDebugMode ) {
			TmpBuilder = TmpBuilder.AddTestDevice( AdRequest.TestDeviceSimulator )
				.AddTestDevice( GoogleMobTestDeviceID );
		}

		if( keywords != null ) {
            int Length = keywords.Length;
			for(int i=0; i<Length; ++i) {
				TmpBuilder = TmpBuilder.AddKeyword( keywords[i] );
			}
		}

		TmpBuilder = TmpBuilder.SetGender( gender ).TagForChildDirectedTreatment( TagForChild );
		return TmpBuilder.Build();
	}


	void RequestAdMobBannerView() {
		int Width = (int)(DisplayMetricsAndroid.WidthPixels / DisplayMetricsAndroid.Density);
		int Height = (int)(DisplayMetricsAndroid.HeightPixels / 10 / DisplayMetricsAndroid.Density);

		// If this banner fails to load, its handler destroys and nulls it, so the next
		// ShowBannerAds call requests a new one.
		BannerAds = new BannerView(GoogleAdMobBannerAdsID, AdSize.SmartBanner, AdPosition.Top);
		BannerAds.OnAdFailedToLoad += this.HandleNativeExpressAdViewFailedToLoad;
		BannerAds.LoadAd( CreateAdMobAdRequest() );
	}

	void RequestAdMobNativeExpressExtraAdView() {
		int Width = (int)(DisplayMetricsAndroid.WidthPixels / DisplayMetricsAndroid.Density);
		int Height = (int)(DisplayMetricsAndroid.HeightPixels / DisplayMetricsAndroid.Density);
		Debug.Log("[TWLog] RequestAdMobNativeExpressExtraAdView width " + Screen.width+" "+Width + "height"+ Height );
		// Sizes are in density-independent units: full width, 7/20 of the height, placed 11/20 of
		// the way down. For example, a 360x640 screen gives a 360x224 banner at y=352, ending
		// 18/20 of the way down.
		ExtraBannerAds = new BannerView(GoogleAdMobBannerExtraAdsID, new AdSize(Width, Height*7/20), 0, Height*11/20);
		ExtraBannerAds.OnAdFailedToLoad += this.HandleNativeExpressExtraAdViewFailedToLoad;
		ExtraBannerAds.LoadAd( CreateAdMobAdRequest() );

		Debug.Log("[TWLog] RequestAdMobNativeExpressExtraAdView Finished");
	}

	/// <summary>
	/// Destroys any previous interstitial before creating a new one. All handlers are attached
	/// before LoadAd, so the load result is never missed.
	/// </summary>
	void RequestAdMobInterstitial() {
		if( Interstitial != null ) {
			Interstitial.Destroy();
			Interstitial = null;
		}

		Debug.Log("[TWLog] RequestAdMobInterstitial() Chkpt.1");
		Interstitial = new InterstitialAd(GoogleAdMobInterstitialID);
		Debug.Log("[TWLog] RequestAdMobInterstitial() Chkpt.2");
		Interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
		Interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
		Interstitial.OnAdOpening += this.HandleInterstitialOpened;
		Interstitial.OnAdClosed += this.HandleInterstitialClosed;
		Interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;
		Debug.Log("[TWLog] RequestAdMobInterstitial() Chkpt.3");
		Interstitial.LoadAd( CreateAdMobAdRequest() );
		Debug.Log("[TWLog] RequestAdMobInterstitial() Chkpt.4");
	}

	void InitAdMobRewardBasedVideo() {
		// RewardBasedVideoAd is a shared instance, so its handlers are attached only here, once,
		// from Start.
		RewardBasedVideo = RewardBasedVideoAd.Instance;
		RewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
		RewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
		RewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
		RewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
		RewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
		RewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;

		RequestAdMobRewardBasedVideo(false);
	}

	void RequestAdMobRewardBasedVideo(bool p_ForceRequest = false) {
		// A non-forced request needs the ten-second gate to have passed and no load in flight. A
		// forced request skips both checks.
		if((LoadIntervalRewaredBasedAds < DateTime.Now && !IsLoadingRewaredBasedAds) || p_ForceRequest) {
			Debug.Log("[TWLog] Loading RewardBasedAds. Forced(" + p_ForceRequest + ")");
			IsLoadingRewaredBasedAds = true;
			m_LastRewardAdsRequestedTime = Time.time;
			LoadIntervalRewaredBasedAds = DateTime.Now.AddSeconds(10);

			RewardBasedVideo.LoadAd(CreateAdMobAdRequest(), GoogleAdMobRewardVieoAdsID);
		} else if(LoadIntervalRewaredBasedAds < DateTime.Now) {
			Debug.Log("[TWLog] RequestAdMobRewardBasedVideo canceled, due to short interval.");
		}
	}

	void ShowAdMobRewardBasedVideo() {
		if (RewardBasedVideo.IsLoaded()) {
			RewardBasedVideo.Show ();
		} else {
			print ("[TWLog] Reward based video ad is not ready yet");
		}
	}

	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args) {
		print ("[TWLog] HandleRewardBasedVideoLoaded event received");

		IsLoadingRewaredBasedAds = false;
		IsLoadedRewaredBasedAds = true;

		// Set only by Update's retry: the ad that has just loaded is shown at once with the
		// reserved finished callback.
		if(m_ShowRewardAdForceWhenLoaded) {
			Debug.Log("[TWLog] m_ShowRewardAdForceWhenLoaded is true. ShowRewardAds calling.");
			ShowRewardAds(FinishedCallbackFunc_Reserved);
		}
	}

	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		print ("[TWLog] HandleRewardBasedVideoFailedToLoad event received with message: "+args.Message);

		// Clearing the in-flight flag lets the next non-forced request go ahead once the
		// ten-second gate has passed.
		IsLoadingRewaredBasedAds = false;
		IsLoadedRewaredBasedAds = false;
		m_ShowRewardAdForceWhenLoaded = false;

		if(!object.ReferenceEquals(FailedCallbackFunc, null)) {
			FailedCallbackFunc();
		}
	}

	public void HandleRewardBasedVideoOpened(object sender, EventArgs args) {
		print ("[TWLog] HandleRewardBasedVideoOpened event received");

		IsShowingAds = true;
		// Opening uses up the loaded ad and cancels any pending retry armed by ShowRewardAds.
		IsLoadedRewaredBasedAds = false;

		m_RewardAdForceShowWait = -1f;
		m_ShowRewardAdForceWhenLoaded = false;
	}

	public void HandleRewardBasedVideoStarted(object sender, EventArgs args) {
		print ("[TWLog] HandleRewardBasedVideoStarted event received");
	}

	public void HandleRewardBasedVideoClosed(object sender, EventArgs args) {
		print ("[TWLog] HandleRewardBasedVideoClosed event received");
		IsShowingAds = false;

		// Runs on every close, whether or not a reward was granted.
		if(!object.ReferenceEquals(SkippedCallbackFunc, null)) {
			SkippedCallbackFunc();
		}
	}

	public void HandleRewardBasedVideoRewarded(object sender, Reward args) {
		string type = args.Type;
		double amount = args.Amount;
		print("[TWLog] HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);

		// A reward starts the 180-second reward cooldown and also moves the next interstitial
		// three minutes out. For example, a reward at Time.time 100 lets IsRewardCooltimeOk pass
		// after 280.
		m_RewardOKTime = Time.time + RewardCoolTime;
		ShowAdsTime = DateTime.Now.AddMinutes(SkippedAdsIntervalMinute);

		if(!object.ReferenceEquals(FinishedCallbackFunc, null)) {
			FinishedCallbackFunc();
		}
	}

	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args) {
		print ("[TWLog] HandleRewardBasedVideoLeftApplication event received");
	}


	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		print ("[TWLog] HandleInterstitialLoaded event received");
		IsLoadedInterstitialAds = true;
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print ("[TWLog] HandleInterstitialFailedToLoad event received with message: "+args.Message);
		IsLoadedInterstitialAds = false;
	}

	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		print("HandleInterstitialOpened event received");
		IsShowingAds = true;
		IsLoadedInterstitialAds = false;
	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		print ("[TWLog] HandleInterstitialClosed event received");

		IsShowingAds = false;

		// Closing loads a replacement interstitial straight away, before the stored callback runs.
		RequestAdMobInterstitial();

		if(!object.ReferenceEquals(SkippedCallbackFunc, null)) {
			SkippedCallbackFunc();
		}
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args) {
		print ("[TWLog] HandleInterstitialLeftApplication event received");
	}

	public void HandleNativeExpressAdViewFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		print ("[TWLog] HandleNativeExpressAdViewFailedToLoad event received with message: "+args.Message);
		// Nulling the failed banner is what makes the Show and Close methods treat it as absent
		// and request a new one.
		BannerAds.Destroy();
		BannerAds = null;
	}

	public void HandleNativeExpressExtraAdViewFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		print ("[TWLog] HandleNativeExpressExtraAdViewFailedToLoad event received with message: "+args.Message);
		ExtraBannerAds.Destroy();
		ExtraBannerAds = null;
	}

	private void UnityAdInitialize() {
		string GameId = null;

		GameId = UnityAdsAndroidGameID;

		Debug.LogWarning("[TWLog] Unity Ads is not supported on the current runtime platform.");

		if (string.IsNullOrEmpty(GameId)) {
			Debug.LogError("[TWLog] The game ID value is not set. A valid game ID is required to initialize Unity Ads.");
		} else {
			bool IsTestMode = Debug.isDebugBuild;
			Debug.Log(string.Format("[TWLog] Precheck done. Initializing Unity Ads for game ID {0} with test mode {1}...", GameId, (IsTestMode ? "enabled" : "disabled")));

			StartCoroutine(LogWhenUnityAdsIsInitialized());
		}
	}

	private IEnumerator LogWhenUnityAdsIsInitialized()
	{
		float timeStarted = Time.time;
		Debug.Log(string.Format("[TWLog] Unity Ads was initialized in {0:F1} seconds.", Time.time - timeStarted));
		yield break;
	}



	// Use this for initialization
	void Start ()
	{
		RequestAdMobBannerView();
		RequestAdMobNativeExpressExtraAdView();
		InitAdMobRewardBasedVideo();
		RequestAdMobInterstitial();
		// Holds back the first interstitial for SkippedAdsIntervalMinute (3 minutes) after launch.
		ShowAdsTime = DateTime.Now.AddMinutes(SkippedAdsIntervalMinute);


		//Initalize AppLovin
		AppLovin.InitializeSdk();

		// Both banners are hidden right after creation, so they appear only when ShowBannerAds or
		// ShowExtraBannerAds is called.
		BannerAds.Hide();
		ExtraBannerAds.Hide();
	}

	void Update () {
		// Two seconds after ShowRewardAds called Show, if no open event has cleared the deadline,
		// a forced reload starts with auto-show armed.
		if(m_RewardAdForceShowWait > 0f && Time.time > m_RewardAdForceShowWait) {
			m_RewardAdForceShowWait = -1f;
			m_ShowRewardAdForceWhenLoaded = true;
			RequestAdMobRewardBasedVideo(true);
		}
	}

    public bool IsRewardCooltimeOk()
    {
        if(Time.time > m_RewardOKTime)
            return true;

        return false;
    }

	public float GetRewardOKTime() {
		return m_RewardOKTime;
	}

	/// <summary>
	/// -1 selects the default RewardCoolTime. Any other value counts seconds from now; for example,
	/// 0 lets IsRewardCooltimeOk pass once Time.time moves forward.
	/// </summary>
	public void ForceSetRewardOKTime(float p_Time = -1f) {
		if(p_Time == -1f)
			m_RewardOKTime = Time.time + RewardCoolTime;
		else
			m_RewardOKTime = Time.time + p_Time;
	}

	/// <summary>
	/// Returns whether a rewarded ad is ready, requiring both the SDK and the loaded flag. If none
	/// is ready, it requests a load. With p_IsForceRequestNeeded, it forces a fresh load once the
	/// current ad was requested more than 180 seconds ago, and still returns true for that ad.
	/// </summary>
	public bool IsReadyRewardVideoAds( bool p_IsForceRequestNeeded = true ) {
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			Debug.Log( "[TWLog] Internet not reachable." );
			return false;
		}

		bool IsLoaded = RewardBasedVideo.IsLoaded() & IsLoadedRewaredBasedAds;
		if(!IsLoaded) {
			RequestAdMobRewardBasedVideo(false);
		} else if(Time.time > m_LastRewardAdsRequestedTime + RewardCoolTime && p_IsForceRequestNeeded) {
			RequestAdMobRewardBasedVideo(true);
		}
		return IsLoaded;
	}

	public bool IsReadySkippableAds() {
		Debug.Log( "[TWLog] IsReadySkippableAds() start." );
		bool IsLoaded = false;
		Debug.Log( "[TWLog] IsReadySkippableAds() Chkpt.1" );
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			return false;
		}

		Debug.Log( "[TWLog] IsReadySkippableAds() Chkpt.2" );
		// Before ShowAdsTime this returns false and leaves the failed-stage state alone.
		if(ShowAdsTime < DateTime.Now) {
			Debug.Log( "[TWLog] IsReadySkippableAds() Chkpt.3" );

			// With SkippedAdsIntervalByFailedStage at 2, the first two failed-stage checks in a
			// row return false, raising the count to 1 and then 2. The third resets the count to 0
			// and falls through to the load check.
			if(IsPrevStageFailed) {
				Debug.Log( "[TWLog] IsReadySkippableAds() Chkpt.4" );
				IsPrevStageFailed = false;

				if(FailedStageNum < SkippedAdsIntervalByFailedStage) {
					++FailedStageNum;
					return false;
				} else {
					FailedStageNum = 0;
				}
			}

			Debug.Log( "[TWLog] IsReadySkippableAds() Chkpt.5" );
			if(Interstitial == null) {
				IsLoaded = false;
			} else {
				Debug.Log( "[TWLog] IsReadySkippableAds() Chkpt.6" );
				IsLoaded = Interstitial.IsLoaded() & IsLoadedInterstitialAds;
			}

			Debug.Log( "[TWLog] IsReadySkippableAds() Chkpt.7" );
			// A new request destroys the current interstitial and starts a new load.
			if(!IsLoaded) {
				RequestAdMobInterstitial();
			}

			Debug.Log( "[TWLog] IsReadySkippableAds() Chkpt.8" );
			return IsLoaded;
		}

		return IsLoaded;
	}

	public void IncreaseStageCount() {
		++m_StageCounter;
	}

	/// <summary>
	/// Checks only the shop gate and the loaded flag, not the SDK's IsLoaded or the reward
	/// cooldown. When no ad is loaded, it requests a non-forced load.
	/// </summary>
	public bool IsEnableShopRewardVideoAds() {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			return false;
		}

		if (ShowRewardAdsTime < DateTime.Now) {
			if (IsLoadedRewaredBasedAds) {
				return true;
			} else {
				RequestAdMobRewardBasedVideo(false);
				return false;
			}
		}

		return false;
	}

	public void ShowShopRewardAds(System.Action finishedCallbackFunc) {
		// The shop gate moves five minutes ahead even if ShowRewardAds then finds no ad to show.
		ShowRewardAdsTime = DateTime.Now.AddMinutes(ShopRewardAdsIntervalMinute);
		ShowRewardAds(finishedCallbackFunc, null);
	}

	public bool IsEnableInfinityModeRewardVideoAds() {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			return false;
		}

		if (ShowInfinityModeRewardAdsTime < DateTime.Now) {
			if (IsLoadedRewaredBasedAds) {
				return true;
			} else {
				RequestAdMobRewardBasedVideo(false);
				return false;
			}
		}

		return false;
	}
	
	public void ShowInfinityModeRewardAds(System.Action finishedCallbackFunc, System.Action closeCallbackFunc) {
		// Moves the infinity-mode gate five minutes ahead before trying to show, as the shop path
		// does with its own gate.
		ShowInfinityModeRewardAdsTime = DateTime.Now.AddMinutes(InfinityModeRewardAdsIntervalMinute);
		ShowRewardAds(finishedCallbackFunc, closeCallbackFunc);
	}

	///
	/// INTERSTITIAL ADS PART
	///

	public void ShowSkippableAdsIfPossible(System.Action skippedCallbackFunc) {
		Debug.Log( "[TWLog] ShowSkippableAdsIfPossible() starts." );
		if(IsReadySkippableAds()) {
			ShowSkippableAds(skippedCallbackFunc);
		}
	}

	/// <summary>
	/// The callback is stored as both finished and skipped, so it runs when the interstitial
	/// closes, or at once when nothing can be shown. With a connection, the three-minute gate
	/// restarts whether or not an ad is shown.
	/// </summary>
	public void ShowSkippableAds(System.Action skippedCallbackFunc) {
		FinishedCallbackFunc = skippedCallbackFunc;
		SkippedCallbackFunc = skippedCallbackFunc;
		FailedCallbackFunc = null;
		OnContinueCallback = null;

		if (Application.internetReachability != NetworkReachability.NotReachable) {
			ShowAdsTime = DateTime.Now.AddMinutes(SkippedAdsIntervalMinute);

			if (Interstitial.IsLoaded() && IsLoadedInterstitialAds) {
				IsShowingAds = true;
				Interstitial.Show();
			} else {
				skippedCallbackFunc();
			}
		} else {
			skippedCallbackFunc();
		}
	}
	///
	/// REWARD ADS PART
	///


	public void ShowRewardAds(System.Action finishedCallbackFunc, System.Action closeCallbackFunc = null) {
		Debug.Log("[TWLog] RewardAd requested.");

		// When no ad is ready, the close callback runs at once and the stored callbacks stay as
		// they were.
		if(!IsReadyRewardVideoAds(true)) {
			if(closeCallbackFunc != null)
				closeCallbackFunc();
			Debug.Log("[TWLog] RewardAd is not ready.");
			return;
		}

		FinishedCallbackFunc = finishedCallbackFunc;
		SkippedCallbackFunc = closeCallbackFunc;
		FailedCallbackFunc = null;
		OnContinueCallback = null;

		if (Application.internetReachability != NetworkReachability.NotReachable) {

			if (RewardBasedVideo.IsLoaded() && IsLoadedRewaredBasedAds) {
				Debug.Log("[TWLog] RewardAd showing... m_ShowRewardAdForceWhenLoaded : " + m_ShowRewardAdForceWhenLoaded);

				IsShowingAds = true;
				// On a first attempt, the finished callback is reserved and a two-second deadline
				// is armed for Update. A show started by that retry finds the flag already set and
				// arms no further retry.
				if(!m_ShowRewardAdForceWhenLoaded) {
					FinishedCallbackFunc_Reserved = finishedCallbackFunc;
					m_RewardAdForceShowWait = Time.time + 2f;
				}
				RewardBasedVideo.Show ();
			} else {
				Debug.Log("[TWLog] RewardAd load failed - " + RewardBasedVideo.IsLoaded() + ", " + IsLoadedRewaredBasedAds);
				RequestAdMobRewardBasedVideo(true);
				if(closeCallbackFunc != null)
					closeCallbackFunc();
			}
		} else {
			Debug.Log("[TWLog] ShowRewardAds - internet not reachable.");
			closeCallbackFunc ();
		}

		Debug.Log("[TWLog] ShowRewardAds() fn End");
	}

	/// <summary>
	/// Returns false and requests a new banner when the previous one failed, so the caller must
	/// call again later to show it.
	/// </summary>
	public bool ShowBannerAds() {
		if(BannerAds != null) {
			BannerAds.Show();
			return true;
		} else {
			RequestAdMobBannerView();
			return false;
		}
	}

	public void CloseBannerAds() {
		if(BannerAds != null) {
			BannerAds.Hide();
		}
	}

	public void ShowExtraBannerAds() {
		if(ExtraBannerAds != null) {
			ExtraBannerAds.Show();
		} else {
			RequestAdMobNativeExpressExtraAdView();
		}
	}

	public void CloseExtraBannerAds() {
		if(ExtraBannerAds != null) {
			ExtraBannerAds.Hide();
		}
	}

	/// <summary>
	/// True from the moment a Show call or an open event sets it until the matching close event.
	/// </summary>
	public bool GetIsShowingAds() {
		return this.IsShowingAds;
	}

	/// <summary>
	/// Read and cleared by the next IsReadySkippableAds call made after the interstitial gate
	/// opens.
	/// </summary>
	public void SetIsPrevStageFailed(bool isPrevStageFailed) {
		IsPrevStageFailed = isPrevStageFailed;
	}
}
