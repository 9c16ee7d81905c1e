/*
 * Loads asset bundles from a directory of external files and caches them by bundle name, on one
 * persistent instance. GetAssetBundle serves a bundle from the cache and loads it through
 * LoadAssetBundle on a miss. GetTextAssetFromBundle and IsAssetAvaiable both go through
 * GetAssetBundle. Paths are resolved with XMLManager.PathForExternalFile.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;


public class AssetBundleManager : MonoBehaviour {

    private static AssetBundleManager instance;

    /// <summary>
    /// BundleDownloader writes into this same directory by appending the bundle name, so the
    /// trailing slash is required.
    /// </summary>
    public const string assetBundleDirectory = "Assets/Donwloads/";
    public const string AB_NAME_TEXT = "languagepack.bundle";

    Dictionary<string, AssetBundle> m_Dic_AssetBundle = new Dictionary<string, AssetBundle>();

    // Use this for initialization
    void Start () {
		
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

    // Update is called once per frame
    void Update () {

	}

    public static AssetBundleManager GetInstance()
    {
        return instance;
    }

    public string GetABDirectory()
    {
        return assetBundleDirectory;
    }

    public bool LoadAssetBundle(string p_BundleName)
    {
		FileStream p_FileReader = null;
        try {
            // Opening the file only checks that it exists and can be read. If it fails, the error
            // is logged, p_FileReader stays null and the method returns false.
            p_FileReader = File.OpenRead(
			Path.Combine(XMLManager.PathForExternalFile(assetBundleDirectory), p_BundleName));
        } catch(Exception ex)
        {
            Debug.Log("FileCheck failed." + Path.Combine(XMLManager.PathForExternalFile(assetBundleDirectory), p_BundleName));
        }
		
        if (p_FileReader != null)
        {
            p_FileReader.Close();
            //메모리 상에 올림.
            try {
				AssetBundle p_AB = AssetBundle.LoadFromFile(
						Path.Combine(XMLManager.PathForExternalFile(assetBundleDirectory), p_BundleName));
                // A file that does not load as a bundle is not cached. Dictionary.Add throws on a
                // name that is already cached, and the catch turns that into false. GetAssetBundle
                // calls this only on a cache miss.
                if (p_AB == null)
                    return false;
                m_Dic_AssetBundle.Add(p_BundleName, p_AB);
                return true;
            } catch(Exception ex) {
                return false;
            }
        }
        return false;
    }

    public AssetBundle GetAssetBundle(string p_BundleName)
    {
        try
        {
            return m_Dic_AssetBundle[p_BundleName];
        }
        catch (KeyNotFoundException ex)
        {
            // A miss triggers a load from disk. The result is null when the file is missing or
            // cannot be loaded.
            if (LoadAssetBundle(p_BundleName) == true)
            {
                return m_Dic_AssetBundle[p_BundleName];
            }
            else
            {
                return null;
            }
        }
    }

    public TextAsset GetTextAssetFromBundle(string p_BundleName, string p_AssetName) 
    {
        AssetBundle p_AB = GetAssetBundle(p_BundleName);

        if(p_AB != null)
        {
            TextAsset p_TA = p_AB.LoadAsset<TextAsset>(p_AssetName);
            if(p_TA)
            {
                return p_TA;
            } else
            {
                return null;
            }
        } else
        {
            return null;
        }
    }

    public bool IsAssetAvaiable(string p_BundleName, string p_AssetName) 
    {
        AssetBundle p_AB = GetAssetBundle(p_BundleName);
        // When the bundle cannot be loaded, p_AB is null and this throws NullReferenceException.
        // LocalizationMgr.CheckLanguageSupported catches that exception and checks Resources
        // instead.
        return p_AB.Contains(p_AssetName);
    }
}
