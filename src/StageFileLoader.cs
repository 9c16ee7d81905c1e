/*
 * Holds the stage data on one persistent instance. Init reads all stages from one XML
 * StageDataArray file: from the downloaded stage data bundle when possible, otherwise from
 * Resources. Stages are reached by their index in that file, 0 being the first stage.
 */
using System;

using UnityEngine;

public class StageFileLoader : MonoBehaviour {

    private static StageFileLoader instance;

    private const string AB_NAME_STAGE = "stagedata.bundle";
    private const string FILENAME_STAGE_IN_AB = "StageData";
    private const string FILENAME_STAGE_IN_RESOURCE = "Data/StageData";

    private StageDataArray m_StageDataArray;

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

    public static StageFileLoader GetInstance()
    {
        return instance;
    }

    public void Init()
    {
        StageDataArray p_SDA = null;
        try
        {
            p_SDA = (StageDataArray)XMLManager.LoadDataByAssetBundle(AB_NAME_STAGE, FILENAME_STAGE_IN_AB, typeof(StageDataArray));
            if (p_SDA != null)
            {
                Debug.Log("Stage Data Load From AssetBundle!!");
            }
        }
        catch (Exception ex)
        {
            Debug.Log("Stage Data Load From AssetBundle Failed.");
        }

        if (p_SDA == null)
        {
            p_SDA = (StageDataArray)XMLManager.LoadDataInResourceFolder(FILENAME_STAGE_IN_RESOURCE, typeof(StageDataArray));
            Debug.Log("Stage Data Load From InternalBuffer!!");
        }

        m_StageDataArray = p_SDA;

        // Stage buttons read the user's stars by stage index, so the record covers every stage.
        UserInfo p_UserInfo = UserInfoManager.GetInstance().GetUserInfo();
        if (p_UserInfo.StageClearInfo.Length < GetStageCount())
        {
            Array.Resize(ref p_UserInfo.StageClearInfo, GetStageCount());
        }
    }

    public int GetStageCount()
    {
        return m_StageDataArray.StageDatas.Length;
    }

    public sStageInfo GetStageDataByIndex(int p_StageIndex)
    {
        return m_StageDataArray.StageDatas[p_StageIndex];
    }

    public bool DoesStageExist(int p_StageIndex)
    {
        return p_StageIndex >= 0 && p_StageIndex < GetStageCount();
    }

    [Serializable]
    public class StageDataArray
    {
        public sStageInfo[] StageDatas;
    }
}
