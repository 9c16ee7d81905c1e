/*
 * Downloads a named bundle over HTTP in a coroutine and writes the bytes into AssetBundleManager's
 * external directory, creating the directory if needed. The caller's callback runs afterwards
 * whatever the outcome, so the caller must check whether the file is present, for example through
 * AssetBundleManager.LoadAssetBundle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class BundleDownloader : MonoBehaviour {

    /// <summary>
    /// The bundle name is appended directly to this base, so it must end with a slash.
    /// </summary>
    private string uri = "https://assets.example/root/bundles/";


    private IEnumerator SaveABOnDisk(string p_BundleName, Action p_CallbackFunc)
    {
        UnityWebRequest webRequest = UnityWebRequest.Get(uri + p_BundleName);
        yield return webRequest.Send();

        //저장 폴더가 없을시엔 폴더를 생성.
        if(Directory.Exists(XMLManager.PathForExternalFile(AssetBundleManager.GetInstance().GetABDirectory())) == false)
        {
            Directory.CreateDirectory(XMLManager.PathForExternalFile(AssetBundleManager.GetInstance().GetABDirectory()));
        }

        Debug.Log("[TWLog] SaveAssetBundleOnDisk-" + webRequest.isError);
        Debug.Log("[TWLog] SaveAssetBundleOnDisk-" + webRequest.responseCode);
        if (!webRequest.isError && webRequest.responseCode == 200)
        {
            // Only an error-free 200 response is written, and it replaces any existing file of the
            // same name.
            File.WriteAllBytes(XMLManager.PathForExternalFile(AssetBundleManager.GetInstance().GetABDirectory() + p_BundleName), webRequest.downloadHandler.data);
        }
        // This also runs after a failed request.
        p_CallbackFunc();
    }

    public void DownloadAssetBundle(string p_BundleName, Action p_CallbackFunc)
    {
        Debug.Log("[TWLog] BundleDownloader - start (" + p_BundleName + ")");
        
        StartCoroutine(SaveABOnDisk(p_BundleName, p_CallbackFunc));
    }


	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
