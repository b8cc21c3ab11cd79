/*
 * Keeps one object across scene loads that holds player progress and shared data. It sets
 * frame-rate options and loads MonsterCSV, and it saves and loads progress with Easy Save under
 * keys named after its fields. On first launch, defaults are written and then read back. The Save
 * methods below write a subset of the keys.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


public class DataManager : MonoBehaviour
{
    public static DataManager instance;
    public List<Dictionary<string, object>> MonsterCSV;
    public Material[] armorMaterial;
    [HideInInspector]
    public bool isBannerOn;

    [System.Serializable]
    public struct PlayerData
    {
        public float MaxSpeed;
        public float Accelerate;
        public float Friction;
        public float CannotMoveTimer;
        public int BulletIndex;
    }

    public PlayerData[] PlayerDatas;

    public float LastCurHP;
    public int EnemyNum;
    public int StageIndex;
    public int AttackLevel;
    public int HPLevel;
    public int SPLevel;
    public int Money;
    public int TutoCount;
    [HideInInspector]
    public int RV_totalCount;
    public int IS_totalCount;

    private void Awake()
    {
        if (instance != null)
            Destroy(gameObject);
        else
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
            // Unity ignores targetFrameRate while vSync is on, so vSync is turned off first.
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = 60;
            Input.multiTouchEnabled = false;
            MonsterCSV = CSVReader.Read("MonsterCSV");
            isBannerOn = false;
        }
        // This check runs for every instance, including a duplicate already marked for
        // destruction, since Destroy takes effect later.
        if (!ES3.KeyExists("StageIndex"))
        {
            SetDefaultSetting();
            // Writes every key and then reads them back, so the fields and the stored values
            // match.
            SaveData();
            LoadData();
        }
        else
        {
            LoadData();
        }


    }
    void Start()
    {
    }

    /// <summary>
    /// Resets the upgrade levels to 0 and Money to 10; IS_totalCount, LastCurHP and EnemyNum are
    /// left as they are. The analytics level string is the sum of the three levels, "0" for these
    /// defaults.
    /// </summary>
    public void SetDefaultSetting()
    {
        StageIndex = 0;
        AttackLevel = 0;
        HPLevel = 0;
        SPLevel = 0;
        Money = 10;
        TutoCount = 0;
        RV_totalCount = 0;
        Zaldetro.Analytics.ZaldetroAnalytics.StartLevel((AttackLevel + HPLevel + SPLevel).ToString());
    }

    /// <summary>
    /// Writes the same eight keys LoadData reads. Awake only checks StageIndex, so a new field must
    /// be added here, in LoadData and in SetDefaultSetting.
    /// </summary>
    public void SaveData()
    {
        ES3.Save<int>("StageIndex", StageIndex);
        ES3.Save<int>("AttackLevel", AttackLevel);
        ES3.Save<int>("HPLevel", HPLevel);
        ES3.Save<int>("SPLevel", SPLevel);
        ES3.Save<int>("Money", Money);
        ES3.Save<int>("TutoCount", TutoCount);
        ES3.Save<int>("RV_totalCount", RV_totalCount);
        ES3.Save<int>("IS_totalCount", IS_totalCount);
    }

    public void LoadData()
    {
        StageIndex = ES3.Load<int>("StageIndex");
        AttackLevel = ES3.Load<int>("AttackLevel");
        HPLevel = ES3.Load<int>("HPLevel");
        SPLevel = ES3.Load<int>("SPLevel");
        Money = ES3.Load<int>("Money");
        TutoCount = ES3.Load<int>("TutoCount");
        RV_totalCount = ES3.Load<int>("RV_totalCount");
        IS_totalCount = ES3.Load<int>("IS_totalCount");
    }

    public void SaveUpgrade()
    {
        ES3.Save<int>("AttackLevel", AttackLevel);
        ES3.Save<int>("HPLevel", HPLevel);
        ES3.Save<int>("SPLevel", SPLevel);
    }
    public void SaveRVIS()
    {
        ES3.Save<int>("RV_totalCount", RV_totalCount);
        ES3.Save<int>("IS_totalCount", IS_totalCount);
    }
    public void SaveMoney()
    {
        ES3.Save<int>("Money", Money);
    }

    
    public void SaveTuto()
    {
        ES3.Save<int>("TutoCount", TutoCount);
    }
    public void SaveStageIndex()
    {
        ES3.Save<int>("StageIndex", StageIndex);
    }

    public void GameLose()
    {
    }
    private void OnDisable()
    {
        // Kills every running DOTween tween when this persistent object is disabled; a duplicate
        // destroyed in Awake leaves them alone.
        if (instance == this)
            DG.Tweening.DOTween.Clear();
    }
}
