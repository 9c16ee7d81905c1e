/*
 * Holds the current language's strings in a key-to-text dictionary on one persistent instance.
 * Text comes from XML TextDataArray files. The loading-screen set always comes from Resources. A
 * language set comes from the language-pack bundle when possible and otherwise from Resources.
 * After one failed bundle load, m_IsFromAssetBundle stays false and later support checks look only
 * in Resources. GetLocalizedText does not throw on an unknown key; it returns a marker string that
 * includes the key.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class LocalizationMgr : MonoBehaviour {

	void Start()
    {
        if(m_Dic_LocalText == null)
        {
            m_Dic_LocalText = new Dictionary<string, string>();
        }
    }

    void Awake()
    {
		// 싱글톤 하나만 유지
		if (instance != this && instance != null)
		{
			Destroy(this.gameObject);
		}
		else
		{
			instance = this;
			DontDestroyOnLoad(this);
		}
	}

	public void LoadLoadingText() {
        // Clearing first makes each call replace the loading text. A duplicate id inside the file
        // makes Add throw ArgumentException.
        m_Dic_LocalText.Clear();
        TextDataArray p_TDA = (TextDataArray)XMLManager.LoadDataInResourceFolder(FILENAME_TEXTLOADING, typeof(TextDataArray));

        foreach (sTextData p_D in p_TDA.TextDatas)
        {
            m_Dic_LocalText.Add(p_D.id, p_D.data);
        }
    }

    public void LoadLocalText(int p_LanguageIndex)
    {
        string p_FileName = null;
        TextDataArray p_TDA = null;
        try
        {
            // {0:00} pads the index to two digits. For example, index 3 gives "Text_03" in the
            // bundle and "Data/Text_03" in Resources.
            p_FileName = string.Format(FILENAME_TEXTLOC_IN_AB, p_LanguageIndex);
            p_TDA = (TextDataArray)XMLManager.LoadDataByAssetBundle(AssetBundleManager.AB_NAME_TEXT, p_FileName, typeof(TextDataArray));
            if(p_TDA != null)
            {
                Debug.Log("Text Data Load From AssetBundle!!");
            }
        } catch(Exception ex)
        {
            // The exception is swallowed, so p_TDA stays null and the Resources copy below is
            // used.
            Debug.Log("Text Data Load From AssetBundle Failed.");
        }

        if(p_TDA == null)
        {
            p_FileName = string.Format(FILENAME_TEXTLOC_IN_RESOURCE, p_LanguageIndex);
            p_TDA = (TextDataArray)XMLManager.LoadDataInResourceFolder(p_FileName, typeof(TextDataArray));
            // Nothing sets this back to true, so bundle lookups stay off for the rest of the
            // session.
            m_IsFromAssetBundle = false;
            Debug.Log("Text Data Load From InternalBuffer!!");
        }

        // Entries are added to whatever the dictionary already holds, so a key that is already
        // present makes Add throw. ChangeLanguage clears the dictionary before calling this.
        foreach (sTextData p_D in p_TDA.TextDatas)
        {
            m_Dic_LocalText.Add(p_D.id, p_D.data);
        }
	}

    public string GetLocalizedText(string key)
    {
        try
        {
            return m_Dic_LocalText[key];
        }
        catch (KeyNotFoundException ex)
        {
            // For example, an unknown key "Quest_Ad" returns "NO_LOCALIZED_TEXT - Quest_Ad".
            return "NO_LOCALIZED_TEXT - " + key;
        }
    }

    /// <summary>
    /// Check whether if target asset bundle of language pack is exist or not.
    /// </summary>
    /// <returns>true when the language is supported</returns>
    /// <param name="p_LanguageIndex">P language index.</param>
    public bool CheckLanguageSupported(int p_LanguageIndex)
    {
        Debug.Log("UIM LzM ChkPt 1.");
        if (m_IsFromAssetBundle)
        {
            try
            {
                string p_FileName = string.Format(FILENAME_TEXTLOC_IN_AB, p_LanguageIndex);
                Debug.Log("UIM LzM ChkPt 2.");
                // If the bundle cannot be loaded, IsAssetAvaiable throws on the null bundle, and
                // the catch below checks Resources instead.
                return AssetBundleManager.GetInstance().IsAssetAvaiable(AssetBundleManager.AB_NAME_TEXT, p_FileName);
            }
            catch (Exception ex)
            {
                Debug.Log("UIM LzM ChkPt 3 ");
                string p_FileName = string.Format(FILENAME_TEXTLOC_IN_RESOURCE, p_LanguageIndex);
                if ((TextDataArray)XMLManager.LoadDataInResourceFolder(p_FileName, typeof(TextDataArray)) != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        else
        {
            string p_FileName = string.Format(FILENAME_TEXTLOC_IN_RESOURCE, p_LanguageIndex);
            Debug.Log("UIM LzM ChkPt 4.");
            if ((TextDataArray)XMLManager.LoadDataInResourceFolder(p_FileName, typeof(TextDataArray)) != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// change language immediately
    /// </summary>
    /// <param name="p_LanguageIndex"></param>
    /// <returns>true when ok and false when failed</returns>
    public bool ChangeLanguage(int p_LanguageIndex)
    {
        // Checking first leaves the current text untouched when the index is not supported.
        if (CheckLanguageSupported(p_LanguageIndex))
        {
            m_Dic_LocalText.Clear();
            LoadLocalText(p_LanguageIndex);
            return true;
        }
        else
        {
            return false;
        }
    }

    [Serializable]
    public class TextDataArray
    {
        public sTextData[] TextDatas;
    }

    private static LocalizationMgr instance;

    private const string FILENAME_TEXTLOC_IN_RESOURCE = "Data/Text_{0:00}";
    private const string FILENAME_TEXTLOADING = "Data/Text_Loading";
    private const string FILENAME_TEXTLOC_IN_AB = "Text_{0:00}";

    /// <summary>
    /// Public, so other code can read or change it directly.
    /// </summary>
    public Dictionary<string, string> m_Dic_LocalText = new Dictionary<string, string>();

    /// <summary>
    /// Stays true until a load from the bundle fails.
    /// </summary>
    private bool m_IsFromAssetBundle = true;

	public static LocalizationMgr GetInstance()
    {
        return instance;
    }
}
