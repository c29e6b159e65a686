/*
 * Spawns six enemy kinds on their own timers and drops random awards where enemies die, running as
 * the scene's single Instance. Update does nothing until GameManager allows spawning and DataInfo
 * reports StartGame. On that first frame it copies six rows of DataInfo.enemyList into
 * enemyVariable, replacing the defaults set in Start. From then on each enemy's spawn timer
 * creates one enemy at a random x at the spawner's height. A second timer per enemy regularly
 * shortens that enemy's interval. Award odds come from the three probability fields, which
 * DataInfo overwrites from its first message.
 */
using System.Collections.Generic;
using UnityEngine;

public class Spawn : MonoBehaviour
{
    public GameObject enemy0Prefab;
    public GameObject enemy1Prefab;
    public GameObject enemy2Prefab;
    public GameObject enemy3Prefab;
    public GameObject enemy4Prefab;
    public GameObject enemy5Prefab;

    GameObject awardTypeGoldPrefab;
    GameObject awardTypeHp;
    GameObject awardTypeLevel;

    /// <summary>
    /// Keys 1-6 hold each enemy's spawn interval in seconds, 7-12 the fraction each interval
    /// shrinks by, and 13-18 the seconds between shrinks.
    /// </summary>
    Dictionary<int, float> enemyVariable = new Dictionary<int, float>();
    /// <summary>
    /// True until the level's rows have been copied into enemyVariable, so that copy happens only
    /// once.
    /// </summary>
    internal bool isInitData = true;
    float startPauseTime = 2;
    float enemy00GrowTimer;
    float enemy01GrowTimer;
    float enemy10GrowTimer;
    float enemy11GrowTimer;
    float enemy20GrowTimer;
    float enemy21GrowTimer;
    float enemy00Timer;
    float enemy01Timer;
    float enemy10Timer;
    float enemy11Timer;
    float enemy20Timer;
    float enemy21Timer;

    float _difficultTime = 30;

    float awardTimer = 0;
    /// <summary>
    /// Award kinds still offered; the CreateAwardType methods remove them by value, not by index,
    /// after enough creations.
    /// </summary>
    List<int> awardList = new List<int>() { 0, 1, 2 };
    int RangeMax = 3;

    int goldCount = 0;
    int diamondCount = 0;
    int shieldCount = 0;

    float awardInterval = 15;

    //奖励类型概率
    [HideInInspector]
    public int goldProbability = 20;
    [HideInInspector]
    public int hpProbability = 5;
    [HideInInspector]
    public int upProbability = 10;
    int countDown = 30;
    AndroidJavaObject ajo;

    void Awake()
    {

        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        awardTypeGoldPrefab = Resources.Load("prefab/award_type_gold") as GameObject;
        awardTypeHp = Resources.Load("prefab/award_type_hp") as GameObject;
        awardTypeLevel = Resources.Load("prefab/award_type_level") as GameObject;
        // The defaults spawn enemy0 every 2 seconds and shrink every interval by 10% every 10
        // seconds, until Update loads the level's rows.
        enemyVariable.Add(1, 2);
        enemyVariable.Add(2, 4);
        enemyVariable.Add(3, 6);
        enemyVariable.Add(4, 7);
        enemyVariable.Add(5, 9);
        enemyVariable.Add(6, 14);
        enemyVariable.Add(7, 0.1f);
        enemyVariable.Add(8, 0.1f);
        enemyVariable.Add(9, 0.1f);
        enemyVariable.Add(10, 0.1f);
        enemyVariable.Add(11, 0.1f);
        enemyVariable.Add(12, 0.1f);
        enemyVariable.Add(13, 10);
        enemyVariable.Add(14, 10); 
        enemyVariable.Add(15, 10);
        enemyVariable.Add(16, 10);
        enemyVariable.Add(17, 10);
        enemyVariable.Add(18, 10); 
        // The current Android activity is fetched once and kept in ajo.
        AndroidJavaClass  jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ajo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameManager._instance.isSpawnEnemy)
        {
            return;
        }
        if (GameManager._instance.isStopSpawn)
        {
            return;
        }

        if (DataInfo.Instance.StartGame)
        {
            if (isInitData)
            {
                List<EnemyItem> enemyList = DataInfo.Instance.enemyList;
                int i = DataInfo.Instance.enemyListIndex;
                // j runs from 1 to 6 and k = i + j - 1, so rows enemyListIndex to enemyListIndex +
                // 5 fill the six enemies. The list needs at least six rows from that index.
                for (int j = 1; j < 7; j++)
                {
                    int k = j + i;
                    k--;
                    
                    enemyVariable[j] = System.Convert.ToSingle(enemyList[k].interval);
                    enemyVariable[j + 6] = System.Convert.ToSingle(enemyList[k].grow);
                    enemyVariable[j + 12] = System.Convert.ToSingle(enemyList[k].growtime);
                }
                Debug.Log("enemy00Rate:" + enemyVariable[1] + "; enemy01Rate:" + enemyVariable[2] + "; enemy10Rate:" + enemyVariable[3] +
                    "; enemy12Rate:" + enemyVariable[4] + "; enemy20Rate:" + enemyVariable[5] + "; enemy21Rate:" + enemyVariable[6]);
                Debug.Log("enemy00Time:" + enemyVariable[13] + "; enemy01Time:" + enemyVariable[14] + "enemy10Time:" + enemyVariable[15]
                    + "; enemy12Time:" + enemyVariable[16] + "enemy20Time:" + enemyVariable[17] + "; enemy21Time:" + enemyVariable[18]);
                isInitData = false;
            }


            // awardTimer only counts up here; awards on death come from EnemyDeadCreateAward
            // instead.
            awardTimer += Time.deltaTime;

            enemy00Timer += Time.deltaTime;
            // With a 2-second interval, an enemy spawns on the first frame after 2 seconds have
            // passed, and its timer restarts from 0.
            if (enemy00Timer > enemyVariable[1])
            {
                createEnemy0();
                enemy00Timer = 0;
            }

            enemy01Timer += Time.deltaTime;
            if (enemy01Timer > enemyVariable[2])
            {
                createEnemy0_1();
                enemy01Timer = 0;
            }

            enemy10Timer += Time.deltaTime;
            if (enemy10Timer > enemyVariable[3])
            {
                createEnemy1();
                enemy10Timer = 0;
            }

            enemy11Timer += Time.deltaTime;
            if (enemy11Timer > enemyVariable[4])
            {
                createEnemy1_1();
                enemy11Timer = 0;
            }

            enemy20Timer += Time.deltaTime;
            if (enemy20Timer > enemyVariable[5])
            {
                createEnemy2();
                enemy20Timer = 0;
            }

            enemy21Timer += Time.deltaTime;
            if (enemy21Timer > enemyVariable[6])
            {
                createEnemy2_1();
                enemy21Timer = 0;
            }


            // Each growth timer, once past its period, calls ChangeRate with its key 13-18 to
            // shorten the matching enemy's interval.
            enemy00GrowTimer += Time.deltaTime;
            if (enemy00GrowTimer > enemyVariable[13])
            {
                ChangeRate(13);

                enemy00GrowTimer = 0;
            }

            enemy01GrowTimer += Time.deltaTime;
            if (enemy01GrowTimer > enemyVariable[14])
            {
                ChangeRate(14);

                enemy01GrowTimer = 0;
            }

            enemy10GrowTimer += Time.deltaTime;
            if (enemy10GrowTimer > enemyVariable[15])
            {
                ChangeRate(15);

                enemy10GrowTimer = 0;
            }

            enemy11GrowTimer += Time.deltaTime;
            if (enemy11GrowTimer > enemyVariable[16])
            {
                ChangeRate(16);

                enemy11GrowTimer = 0;
            }

            enemy20GrowTimer += Time.deltaTime;
            if (enemy20GrowTimer > enemyVariable[17])
            {
                ChangeRate(17);

                enemy20GrowTimer = 0;
            }

            enemy21GrowTimer += Time.deltaTime;
            if (enemy21GrowTimer > enemyVariable[18])
            {
                ChangeRate(18);

                enemy21GrowTimer = 0;
            }
        }


    }
    /// <summary>
    /// For key 13, interval 1 becomes interval1 * (1 - grow7): 2 seconds with 0.1 turns into 1.8,
    /// then 1.62. The result never drops below 0.1 seconds.
    /// </summary>
    void ChangeRate(int index)
    {
        enemyVariable[index - 12] = enemyVariable[index - 12] - enemyVariable[index - 6] * enemyVariable[index - 12];
        enemyVariable[index - 12] = Mathf.Max(0.1f, enemyVariable[index - 12]);
    }
    public void createEnemy0()
    {
        // Each kind spawns across its own x range around the world origin, at the spawner's y and
        // z 0.
        float pos = Random.Range(-1.88f, 1.88f);
        Instantiate(enemy0Prefab, new Vector3(pos, transform.position.y, 0), Quaternion.identity);
    }

    public void createEnemy0_1()
    {
        float pos = Random.Range(-1.88f, 1.88f);
        Instantiate(enemy1Prefab, new Vector3(pos, transform.position.y, 0), Quaternion.identity);
    }

    public void createEnemy1()
    {
        float pos = Random.Range(-1.76f, 1.76f);
        Instantiate(enemy2Prefab, new Vector3(pos, transform.position.y, 0), Quaternion.identity);
    }

    public void createEnemy1_1()
    {
        float pos = Random.Range(-1.76f, 1.76f);
        Instantiate(enemy3Prefab, new Vector3(pos, transform.position.y, 0), Quaternion.identity);
    }

    public void createEnemy2()
    {
        float pos = Random.Range(-1.2f, 1.2f);
        Instantiate(enemy4Prefab, new Vector3(pos, transform.position.y, 0), Quaternion.identity);
    }

    public void createEnemy2_1()
    {
        float pos = Random.Range(-1.2f, 1.2f);
        Instantiate(enemy5Prefab, new Vector3(pos, transform.position.y, 0), Quaternion.identity);
    }


    /// <summary>
    /// Spawns a gold award, reports it through GameManager, and on the tenth call removes kind 0
    /// from awardList.
    /// </summary>
    public void CreateAwardType_gold()
    {
        goldCount++;
        float pos = Random.Range(-1.83f, 1.83f);
        Instantiate(awardTypeGoldPrefab, new Vector3(pos, transform.position.y, 0), Quaternion.identity);
        GameManager._instance.SendToAndroid_U2A("record", "event", "gold_appear");
        if (goldCount == 10)
        {
            awardList.Remove(0);
        }
    }


    /// <summary>
    /// Counts diamond calls; the second call removes kind 1 from awardList.
    /// </summary>
    public void CreateAwardType_diamond()
    {
        diamondCount++;
        float pos = Random.Range(-1.83f, 1.83f);
        if (diamondCount == 2)
        {
            awardList.Remove(1);
        }
    }

    /// <summary>
    /// Counts shield calls; the third call removes kind 2 from awardList.
    /// </summary>
    public void createAwardType_shield()
    {
        shieldCount++;
        float pos = Random.Range(-1.83f, 1.83f);

        if (shieldCount == 3)
        {
            awardList.Remove(2);
        }
    }


    public void EnemyDeadCreateAward(Vector3 pos)
    {
        // Types 0, 1 and 2 spawn gold, hp or level awards where the enemy died; type 3 spawns
        // nothing.
        int awardType = GetRandAwardType();
        if (awardType == 0)
        {
            Instantiate(awardTypeGoldPrefab, pos, Quaternion.identity);
        }
        else if (awardType == 1)
        {
            Instantiate(awardTypeHp, pos, Quaternion.identity);
        }
        else if (awardType == 2)
        {
            Instantiate(awardTypeLevel, pos, Quaternion.identity);
        }
    }

    /// <summary>
    /// 按概率随机出奖励类型
    /// </summary>
    public int GetRandAwardType()
    {
        // Weights are listed in return order, with the remainder up to 100 as the no-award slot.
        int[] randCount = new int[] { goldProbability, hpProbability, upProbability, 100 - goldProbability - hpProbability - upProbability };
        // The int Range excludes its maximum, so rand is 1-100. With weights 20, 5, 10, 65 a roll
        // of 23 goes 23 - 20 = 3, then 3 - 5 = -2, so it returns 1 for hp.
        int rand = Random.Range(1, 100 + 1);
    
        for (int i = 0; i < randCount.Length; i++)
        {
            rand = rand - randCount[i];
            if (rand <= 0)
            {
                return i;
            }
        }
        return -1;
    }


    void CreateGoldAward()
    {

    }



    public static Spawn Instance;






}
