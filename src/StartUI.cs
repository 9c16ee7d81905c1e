/*
 * Drives the title screen: checks a remote version number, downloads newer data when needed, and
 * only then enables the start button. Start reads the stored version and sends the version
 * request, and Update polls that request each frame through GetVersionFile while animating loading
 * dots. Each path out of GetVersionFile (no update, network error, five-second timeout, unreadable
 * file, or both bundle downloads completing) ends in ReadyStart. ReadyStart sets m_UpdateFinished,
 * loads localized text and quests, and shows the start button. OnClickGameStart then starts a
 * fade, and FadeActionFinished loads the main menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System;
using System.IO;
using System.Text;

public class StartUI : MonoBehaviour {

	GameObject m_Panel_FadeOutIn;

	public LocalizationMgr m_LocMgr;
	public Button m_Btn_Start;
	public Text m_Text_Loading;
	public GameObject m_Pnl_Terms;
	int m_NumOfLoadingDot = 0;
	float m_LoadingDotTime = 0;

	Pnl_Message m_Pnl_Message;

	// version update related

	public class VersionDataSerializer
	{
		public VersionData Data;
		public VersionDataSerializer()
		{
			Data = new VersionData();
			Data.version = 0;
		}
	}
	
	public struct VersionData
	{
		public int version;
	}

	bool m_UpdateFinished = false;
	/// <summary>
	/// Stays 0 when no stored file can be read, so any positive server version counts as newer.
	/// </summary>
	int m_OldVersion = 0;
	string m_VersionDir;
	float m_VersionReqTime = 0;
	bool m_IsNeededVersionDownload = false;
	/// <summary>
	/// Reused for the stage data request once the version file arrives.
	/// </summary>
	UnityWebRequest m_VersionDownloadReq;

	bool m_IsDataUpdateNeeded = false;
	bool m_IsStageDataDownloaded = false;
	bool m_IsLanguageBundleDownloaded = false;

	public GameObject m_Prefab_QuestManager;
	float m_StageDataReqTime = 0;

	bool m_IsBGMPlayRequested = false;

	void Awake()
	{
		m_Panel_FadeOutIn = GameObject.Find("Pnl_FadeOutIn");
		m_Pnl_Message = GameObject.Find("Pnl_Message").GetComponent<Pnl_Message>();

		// Registers this object as the target that receives OnBBTCalled.
		AndroidBBTMgr.GetInstance().SetCBTarget(this.gameObject);
	}

	// Use this for initialization
	void Start () {
		// load old version
		
		m_VersionDir = Application.persistentDataPath + "/vd";
		try
		{
			// LoadDataInInternalFolder throws when the file is missing or cannot be parsed, so
			// both cases fall into the catch and keep version 0.
			VersionDataSerializer vds = (VersionDataSerializer)XMLManager.LoadDataInInternalFolder(m_VersionDir + "/version.xml", typeof(VersionDataSerializer));
			m_OldVersion = vds.Data.version;
			Debug.Log("[TWLog] Current version : " + m_OldVersion);
		}
		catch(Exception e)
		{
			Debug.Log("[TWLog] No Version file.");
		}
		// find latest version
		string url = "http://data.game.example/root/tripleworld/version.xml";

		m_VersionDownloadReq = UnityWebRequest.Get(url);
		m_VersionDownloadReq.Send();

		// Start time for the five-second timeout in GetVersionFile; it also seeds the dot timer.
		m_VersionReqTime = Time.time;
		m_LoadingDotTime = m_VersionReqTime;
		m_NumOfLoadingDot = 0;
		m_IsBGMPlayRequested = false;

		// do while not finished
		m_IsNeededVersionDownload = true;
		Debug.Log("[TWLog] Version file requested.");
		// Created here so GetVersionFile can write into it; Update runs only after Start returns.
		if (!Directory.Exists(m_VersionDir)) 
		{
			Directory.CreateDirectory(m_VersionDir);
		}


		UserInfoManager.GetInstance().Init();

		LocalizationMgr.GetInstance().LoadLoadingText();

		if(UserInfoManager.GetInstance().GetUserInfo().SelectedLanguageIndex == 99999)
		{
			UserInfoManager.GetInstance().SetSystemLanguange();
			string[] s = {
				"English",
				"한국어",
				"Deutsch",
				"Français",
				"中文(简体)",
				"中文(繁體)",
				"Português",
				"Español",
				"Pусский",
				"日本語",
				"Italiano",
				"Čeština",
				"Bahasa Indonesia",
				"tiếng việt",
			};
			// Reads the index again after SetSystemLanguange and uses it on this 14-entry table,
			// so it must then be within 0..13.
			Debug.Log("[TWLog] Device language is " + s[UserInfoManager.GetInstance().GetUserInfo().SelectedLanguageIndex]);
		}

		m_Btn_Start.gameObject.SetActive(false);
		// The key ends with the language index, for example "Start_Loading_1" for index 1.
		string MKey = "Start_Loading_" + UserInfoManager.GetInstance().GetUserInfo().SelectedLanguageIndex;
		m_Text_Loading.text = LocalizationMgr.GetInstance().GetLocalizedText(MKey);
		m_Text_Loading.gameObject.SetActive(true);
	}

	// Update is called once per frame
	void Update () {
		if(m_IsNeededVersionDownload)
		{
			GetVersionFile();
		}

		if(!m_UpdateFinished)
		{
			
			// Every 0.33 s the text is rebuilt with 0, 1, 2, then 3 dots, then back to 0.
			if(Time.time - m_LoadingDotTime > 0.33f)
			{
				m_LoadingDotTime = Time.time;
				string MKey = "Start_Loading_" + UserInfoManager.GetInstance().GetUserInfo().SelectedLanguageIndex;
				string s = LocalizationMgr.GetInstance().GetLocalizedText(MKey);
				for(int i=0;i<m_NumOfLoadingDot;i++)
				{
					s += ".";
				}
				
				m_Text_Loading.text = s;
				if(++m_NumOfLoadingDot == 4)
				{
					m_NumOfLoadingDot = 0;
				}
			}
			
		}

		// Requested once, on the first frame rather than in Start; PlayBGM also ignores repeats of
		// the pending type.
		if(!m_IsBGMPlayRequested)
		{
			SoundPlayer.GetInstance().PlayBGM(PlayingBGMType.MAINTHEME);
			m_IsBGMPlayRequested = true;
		}

	}

	public void OnBBTCalled()
	{
		m_Pnl_Message.OpenAsYNBox(LocalizationMgr.GetInstance().GetLocalizedText("BBtnMSG_Start_1"), true);
		// Serial 0 is passed back to OnMBYes and OnMBNo, which both ignore it.
		m_Pnl_Message.SetCallBackReceiver(gameObject, 0);
	}

	public void OnMBYes(int p_Serial)
	{
			Application.Quit();
	}

	public void OnMBNo(int p_Serial)
	{
			AdsManager.GetInstance().CloseExtraBannerAds();
	}

	void GetVersionFile()
	{

		// Success needs both a finished download and status 200; any other finished response is
		// left to the error branch.
		if(m_VersionDownloadReq.downloadHandler.isDone && m_VersionDownloadReq.responseCode == 200)
		{

			// Version file received.
			FileStream fs = new FileStream(m_VersionDir + "/version.xml", FileMode.Create);
			// FileMode.Create overwrites the previous version.xml with the downloaded bytes.
			fs.Write(m_VersionDownloadReq.downloadHandler.data, 0, (int)m_VersionDownloadReq.downloadedBytes);
			fs.Close();
			m_IsNeededVersionDownload = false;
			
			try
			{
				VersionDataSerializer vds = (VersionDataSerializer)XMLManager.LoadDataInInternalFolder(m_VersionDir + "/version.xml", typeof(VersionDataSerializer));
				Debug.Log("[TWLog] Version file received. New version : " + vds.Data.version);

				// Example: stored 3 and server 4 starts the downloads; server 3 or lower goes
				// straight to ReadyStart.
				if(vds.Data.version > m_OldVersion)
				{
					m_IsDataUpdateNeeded = true;

					// update stage data file

					string url = "http://data.game.example/root/tripleworld/stagedata.xml";

					m_VersionDownloadReq = UnityWebRequest.Get(url);
					m_VersionDownloadReq.Send();
					m_StageDataReqTime = Time.time;
					Debug.Log("[TWLog] Stagedata file requested.");
				}
				else
				{
					ReadyStart();
				}
			}
			catch(Exception e)
			{
				Debug.Log("[TWLog] File crashed. this shouldn't happen.");
				// Deleting the file makes the next launch start from version 0.
				File.Delete(m_VersionDir + "/version.xml");
				m_IsNeededVersionDownload = false;
				ReadyStart();
			}

			// Each bundle callback sets its own flag and calls ReadyStart only if the other flag
			// is already set, so the second one to finish starts the game.
			if(m_IsDataUpdateNeeded)
			{
				// update bundle files
				
				try
				{
					gameObject.GetComponent<BundleDownloader>().DownloadAssetBundle("languagepack.bundle", LanguageBundleDownloadCompleted);
				}
				catch(Exception e)
				{
					Debug.Log("[TWLog] Language Text Asset Bundle Download Failed.");
				}
				
				try
				{
					gameObject.GetComponent<BundleDownloader>().DownloadAssetBundle("stagedata.bundle", StageDataBundleDownloadCompleted);
				}
				catch(Exception e)
				{
					Debug.Log("[TWLog] Stage Data Asset Bundle Download Failed.");
				}
			}

		}
		else if(( m_VersionDownloadReq.responseCode >= 400 && m_VersionDownloadReq.responseCode <= 600 ) || m_VersionDownloadReq.isError || Time.time - m_VersionReqTime > 5)
		{
			// Version file error.
			Debug.Log("[TWLog] Error, version file problem." + m_VersionDownloadReq.responseCode + ", " + m_VersionDownloadReq.isError + ", t" + (Time.time - m_VersionReqTime));
			// Treats status 400–600, a transport error, or five seconds without success as
			// failure, and starts with the data already on the device.
			m_IsNeededVersionDownload = false;

			ReadyStart();
		}
		
	}

	void GetStageDataFile()
	{
		// Polls the reused request; success and failure both mark stage data as done and wait on
		// the language bundle the same way.
		if(m_VersionDownloadReq.downloadHandler.isDone)
		{
			// Stagedata file received.
			FileStream fs = new FileStream(m_VersionDir + "/stagedata.xml", FileMode.Create);
			fs.Write(m_VersionDownloadReq.downloadHandler.data, 0, (int)m_VersionDownloadReq.downloadedBytes);
			fs.Close();
			Debug.Log("[TWLog] Stagedata file received.");
			m_IsStageDataDownloaded = true;
			if(m_IsLanguageBundleDownloaded)
			{
				ReadyStart();
			}
			
			
		}
		else if(m_VersionDownloadReq.responseCode >= 400 && m_VersionDownloadReq.responseCode <= 600 || m_VersionDownloadReq.isError || Time.time - m_StageDataReqTime > 5)
		{
			// stagedata file error.
			Debug.Log("[TWLog] Error, stagedata file problem.");
			m_IsStageDataDownloaded = true;
			if(m_IsLanguageBundleDownloaded)
			{
				ReadyStart();
			}
		}
	}

	public void LanguageBundleDownloadCompleted()
	{
		Debug.Log("[TWLog] Launguage bundle download success.");
		m_IsLanguageBundleDownloaded = true;
		if(m_IsStageDataDownloaded)
		{
			ReadyStart();
		}
	}

	public void StageDataBundleDownloadCompleted()
	{
		Debug.Log("[TWLog] Stagedata bundle download success.");
		m_IsStageDataDownloaded = true;
		if(m_IsLanguageBundleDownloaded)
		{
			ReadyStart();
		}
	}

	void ReadyStart()
	{
		Debug.Log("[TWLog] SUI ReadyStart called.");
		// Stops the loading dots in Update and lets OnClickGameStart proceed.
		m_UpdateFinished = true;
		if(UserInfoManager.GetInstance().GetUserInfo().IsStoreLogin)
		{
			Singleton<SocialClient>.Instance.Login();
		}
		string[] s = {
			"English",
			"한국어",
			"Deutsch",
			"Français",
			"中文(简体)",
			"中文(繁體)",
			"Português",
			"Español",
			"Pусский",
			"日本語",
			"Italiano",
			"Čeština",
			"Bahasa Indonesia",
			"tiếng việt",
		};
		// Same 14-entry table as in Start; the index must be within 0..13 here too.
		Debug.Log("[TWLog] Language Selected as " + s[UserInfoManager.GetInstance().GetUserInfo().SelectedLanguageIndex]);

		LocalizationMgr.GetInstance().LoadLocalText(UserInfoManager.GetInstance().GetUserInfo().SelectedLanguageIndex);

		QuestManager.GetInstance().Init();

		m_Text_Loading.text = LocalizationMgr.GetInstance().GetLocalizedText("Start_Start_Game");
		m_Text_Loading.GetComponent<Animator>().SetTrigger("FADE");
		m_Btn_Start.gameObject.SetActive(true);

		if(!UserInfoManager.GetInstance().GetUserInfo().IsConfirmTerms)
		{
			// The terms panel appears only when terms are unconfirmed and the language index is 1.
			if(UserInfoManager.GetInstance().GetUserInfo().SelectedLanguageIndex == 1)
			{
				m_Pnl_Terms.SetActive(true);
			}
		}

		DebugTest();
	}

	void DebugTest()
	{
		string a = "SERVICE_ID_PLACEHOLDER";
		// Round-trips the literal through the ASCII and UTF-16 encoders: each pair of ASCII bytes
		// decodes to one UTF-16 char, and re-encoding that string, then decoding it as ASCII,
		// gives e, which is compared with a.
		byte[] b = System.Text.Encoding.ASCII.GetBytes(a);
		string c = System.Text.Encoding.Unicode.GetString (b);

		char[] cc = c.ToCharArray();
		byte[] d = System.Text.Encoding.Unicode.GetBytes(c);
		string e = System.Text.Encoding.ASCII.GetString(d);
		
		char[] cr = e.ToCharArray();

		int[] chInt = new int[cc.Length];
		int loopIndex = 0;

		foreach(int g in chInt)
		{
			chInt[loopIndex] = cc[loopIndex];
			loopIndex++;
		}

		int f = string.Compare(a, e);

		string g2 = e as String;
		g2.Trim();

		f = string.Compare(a, g2);

		Debug.Log("[TWLog] DebugTest fn. fin. ");

	}

	public void OnClickGameStart()
	{
		// Clicks made before ReadyStart are ignored.
		if(m_UpdateFinished)
		{
			SoundPlayer.GetInstance().PlayEffectUI(Effect_UI_ID.BUTTON_CLICK);
			m_Panel_FadeOutIn.SetActive(true);
			m_Panel_FadeOutIn.SendMessage ("StartFadeOut", this.gameObject);
		}
	}


	
	public void FadeActionFinished(int p_FadingSort)
	{
		// Ignores p_FadingSort and always loads MainMenu.
		UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
	}

}
