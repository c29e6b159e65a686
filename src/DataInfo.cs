/*
 * Keeps the game settings as a scene-wide singleton and turns incoming text messages into them.
 * AndroidToU3dCallBack queues each raw message. Update takes one message a frame: AnalyticalData
 * splits it into dataDic, and InitData copies dataDic into the public fields. The first message
 * applied also sets up the hero, background, music, guide, the Spawn probabilities and levelGold,
 * and sets StartGame, which Spawn waits for before it spawns anything. Enemy and bullet tables are
 * filled from JSON by EnemyInformation and BulletInformation.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class DataInfo : MonoBehaviour
{
    public List<EnemyItem> enemyList;
    public List<BulletItem> bulletList;

    public static DataInfo Instance;
    [HideInInspector]
    public int planeGrande;
    [HideInInspector]
    public int bulletLevel = 1;
    [HideInInspector]
    public int bulletType = 1;
    [HideInInspector]
    public float planeAttack;
    [HideInInspector]
    public float planeAttackSpeed;
    [HideInInspector]
    public int _gameState;    
    [HideInInspector]
    public int lifeNum;
    [HideInInspector]
    public int showLifeNum;
    [HideInInspector]
    public bool isMusic;
    [HideInInspector]
    public bool isSound;
    [HideInInspector]
    public float bulletSpeed = 10;
    [HideInInspector]
    public int groupID;
    [HideInInspector]
    public int levelID;
    [HideInInspector]
    public int goldProbability;//金币概率
    [HideInInspector]
    public int upProbability;//升级概率
    [HideInInspector]
    public int hpProbability;//生命概率
    [HideInInspector]
    public int enemyListIndex;

    public Hero hero;
    public NewPlayerGuide guid;
    bgController bgc;
    /// <summary>
    /// Counts the messages applied so far; only the first one triggers the one-time setup in
    /// InitData.
    /// </summary>
    private int count = 0;
    public int maxLifeNumber;

    List<string> androidQueue = new List<string>();
    Dictionary<string, float> dataDic = new Dictionary<string, float>();

    //金币
    List<long> levelGoldList = new List<Int64>()
        {
            300,
            330,
            380,
            420,
            480,
            500,
            550,
            600,
            750,
            1500,
            2000,
            2500,
            3500,
            4000,
            5500,
            7000,
            11000,
            13000,
            14000,
            17000,
            30000,
            60000,
            100000,
            200000,
            300000, 
            500000,
            1000000,
            1300000,
            1700000,
            2000000,
            3000000,
            6000000,
            10000000,
            20000000,
            30000000,
            50000000,
            100000000,
            130000000,
            170000000,
            300000000,
            300000000,
            600000000,
            1000000000,
            2000000000,
            3000000000,
            5000000000,
            10000000000,
            13000000000,
            17000000000,
            30000000000,
            30000000000,
            60000000000,
            100000000000,
            200000000000,
            300000000000,
            500000000000,
            1000000000000,
            1300000000000,
            1700000000000,
            3000000000000,
        };
    /// <summary>
    /// Set once in InitData from levelGoldList by group and level.
    /// </summary>
    [HideInInspector]
    public long levelGold;//根据关卡增长金币的量

    void Awake()
    {
        // Instance is set in Awake so other scripts can use it from their own Start; an object
        // named background must be in the scene at this point.
        Instance = this;
        bgc = GameObject.Find("background").GetComponent<bgController>();
    }


    void Start()
    {
        // Bullet data comes from the TextAsset at Resources/bullet, not from a message.
        TextAsset bulletText = Resources.Load<TextAsset>("bullet");
        BulletInformation(bulletText.text);
    }

    void Update()
    {
        if (androidQueue.Count > 0)
        {
            // The oldest message is parsed and taken off the queue, one a frame.
            infoStr = androidQueue[0];
            if (infoStr != null)
            {
                AnalyticalData(infoStr);
                InitData();  
            }
            // Remove drops the first equal string, which is the one just read from index 0.
            androidQueue.Remove(infoStr);
        }

    }

    //初始化数据
    void InitData()
    {

        if (dataDic.Count > 0)
        {
            count++;                 
            // A missing key throws KeyNotFoundException, which is logged. Fields assigned before
            // that key keep their new values and the rest keep their old ones. The (int) casts cut
            // fractions, so 1.9 becomes 1.
            try
            {
                bulletLevel = (int)dataDic["1"];
                bulletType = (int)dataDic["2"];
                planeAttack = dataDic["3"];
                planeAttackSpeed = dataDic["4"];
                planeGrande = (int)dataDic["5"];
                lifeNum = (int)dataDic["6"];
                _gameState = (int)dataDic["7"];
                isMusic = (int)dataDic["8"] == 1;
                isSound = (int)dataDic["9"] == 1;
                bulletSpeed = dataDic["10"];
                groupID = (int)dataDic["11"];
                levelID = (int)dataDic["12"];
                goldProbability = (int)dataDic["13"];
                upProbability = (int)dataDic["14"];
                hpProbability = (int)dataDic["15"];

            }
            catch (Exception e)
	        {
		        Debug.LogError(e);
	        }
            // Clearing lets the next message add the same keys again without Add throwing.
            dataDic.Clear();
            // The game state is pushed to GameManager on every message, not only the first.
            GameManager._instance.transfromGameState(_gameState);
            if (count == 1)
            {
                maxLifeNumber = maxLifeNumber + lifeNum;
                GameManager._instance.ShowLifeNumber(lifeNum);//显示生命数
                hero.SetFire(bulletLevel);
                hero.SetHpSlider(lifeNum);
                bgc.ChangeBg(groupID);
                StartGame = true;
                hero.SetPlaneSprite(planeGrande);
                GameManager._instance.transform.GetComponent<AudioSource>().enabled = isMusic;
                // _gameState 2 skips the new-player guide; any other value starts it.
                if (_gameState != 2)
                {
                    guid.StartGuid();
                }
                // enemyList must already be filled by EnemyInformation. If no row matches,
                // enemyListIndex keeps its earlier value. int.Parse throws on a non-numeric group
                // or level.
                for (int i = 0; i < enemyList.Count; i++)
                {
                    if (int.Parse(enemyList[i].group) == groupID && int.Parse(enemyList[i].level) == levelID)
                    {
                        enemyListIndex = i;
                        break;
                    }
                }
                Spawn.Instance.goldProbability = goldProbability;
                Spawn.Instance.upProbability = upProbability;
                Spawn.Instance.hpProbability = hpProbability;
               
                
                // Each group spans ten levels. With the Test message, group 6 level 2 gives index
                // 5 * 10 + 1 = 51, which is 60000000000. Any index past the 60 entries falls back
                // to 3000000000000.
                levelGold = (groupID - 1) * 10 + (levelID - 1) < levelGoldList.Count ? levelGoldList[((groupID - 1) * 10 + (levelID - 1))] :3000000000000L;
            }

            
            
        }
    }
    void AnalyticalData(string str)  
    {
        // A message is key:value pairs joined by '-'; for example "3:300" stores key "3" as 300f.
        // A key that appears twice in one message makes Add throw.
        string[] strList = str.Split('-');

        for (int i = 0; i < strList.Length; i++)
        {
            string[] strItem = strList[i].Split(':');
            dataDic.Add(strItem[0], System.Convert.ToSingle(strItem[1]));
        }
    }


    public void AndroidToU3dCallBack(string str)
    {
        infoStr = str;
        // Queueing defers parsing to Update, so the message takes effect on a later frame, after
        // any messages queued before it.
        androidQueue.Add(str);
        Debug.Log("StartGame:" + str);     
    }
    /// <summary>
    /// Replaces enemyList with the JSON's ememyInforList. A null string leaves the list unchanged.
    /// </summary>
    public void EnemyInformation(string str)
    {
        if (str != null)
        {
            Info info = JsonUtility.FromJson<Info>(str);
            enemyList = info.ememyInforList;
        }
    }

    /// <summary>
    /// Replaces bulletList with the JSON's bulletInforList. A null string leaves the list
    /// unchanged.
    /// </summary>
    public void BulletInformation(string str)
    {
        if (str != null)
        {
            BulletInfo info = JsonUtility.FromJson<BulletInfo>(str);
            bulletList = info.bulletInforList;
        }
    }

    string infoStr;

    Enemy enemy;
    public bool StartGame;
}
