/*
 * Drives the level HUD: a countdown fill that calls a registered callback when it empties, a
 * progress bar tied to GameManager's gameTime over 57 seconds, and a gold counter.
 * BoombToCollectCurrency takes pooled coin images from PrefabPool and puts them under a parent it
 * creates when needed. It runs a three-stage coroutine on them (scatter, pause, fly to a target)
 * and bumps the gold total, which TransUnit shows with K/M/B/AA/BB suffixes. Start must run before
 * Update or the coin methods, since it finds the child UI elements and loads the coin prefab.
 * ReOnFinishLevelCountDown must set the callback before a countdown runs out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using fps;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened UIManager is the one returned by Instance.
    /// </summary>
    static UIManager _instance;
    private Image levelTimer;       // 关卡倒计时
    private Text goldText;          // 金币总数Text
    private bool showLevelTimer;    // 展示关卡倒计时
    /// <summary>
    /// Counts calls to BoombToCollectCurrency; the shown amount is this times
    /// DataInfo.Instance.levelGold.
    /// </summary>
    private long goldCount = 0;         // 金币数--关卡内赚取的金额数量
    private Slider progressBar;     // 关卡进度条
    private Text progressText;      // 关卡进度文字

    System.Action FinishLevel;
    /// <summary>
    /// With 10, fillAmount loses deltaTime/10 each frame, so the countdown empties in about 10
    /// seconds.
    /// </summary>
    private float levelTime = 10f;
    [Header("[Count Param]")]
    public int maxIcon;             // 金币生成数限制
    public int minIcon;              // 金币生成数限制
    public int maxCurrency;      // 金币计算上限
    [Header("[Boomb Param]")]
    public float range;             // 生成范围
    public float timeToBoom;     // 生成时间
    public float timeToStop;        // 停顿时间
    public float timeToCollect;     // 飞行汇聚时间
    [Header("[UnityObj]")]
    private Image collectGoldPrefab;     // 预设
    Coroutine ani;

    /// <summary>
    /// 表示是否在播放动画
    /// </summary>
    public bool isPlaying
    {
        // Cleared when _BoombToCollectCurrency reaches its end or by StopAni.
        get { return ani != null; }
    }

    public Sprite sprite
    {
        get { return collectGoldPrefab.sprite; }
        set { collectGoldPrefab.sprite = value; }
    }

    Transform parentOfCurrency;
    Vector3 _startPos;
    public Vector3 startPos
    {
        get
        {
            return _startPos;
        }
        set
        {
            _startPos = value;
        }
    }

    public static UIManager Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        levelTimer = transform.Find("LevelTimerBg/LevelTimer").GetComponent<Image>();  // 倒计时UI
        collectGoldPrefab = Resources.Load<GameObject>("prefab/collectGold").GetComponent<Image>();     // 金币预设体
        goldText = transform.Find("goldScoreBg/score").GetComponent<Text>();  // 金币数量
        progressBar = transform.Find("ProgressBar").GetComponent<Slider>();
        progressText = transform.Find("ProgressBar/progressText").GetComponent<Text>();
        goldText.text = goldCount.ToString();
    }

    void Update()
    {
        if (showLevelTimer)
        {
            // At 60 fps each frame removes about 0.0017, so 1 reaches 0 after about 600 frames.
            levelTimer.fillAmount -= (Time.deltaTime) * (1 / levelTime);
            if (levelTimer.fillAmount <= 0f)     // 随时间减少直到为0 时自动进入下一关
            {
                // Hides the timer's background object, which StartLevelCountDown shows again; the
                // flag is cleared so the callback fires once per countdown.
                levelTimer.transform.parent.gameObject.SetActive(false);
                FinishLevel();
                showLevelTimer = false;
            }
        }
        // gameTime 28.5 gives 0.5 and "50%". Past 57 only the text changes, so the slider keeps
        // its last value.
        if (GameManager._instance.gameTime <= 57f)
        {
            float value = (GameManager._instance.gameTime / 57f);
            progressBar.value = value;
            // The cast truncates, so 0.999 shows "99%".
            progressText.text = ((int)(value * 100)) + "%";
        }
        else
        {
            progressText.text = 100 + "%";
        }
    }

    /// <summary>
    /// 开始倒计时
    /// </summary>
    public void StartLevelCountDown()
    {
        showLevelTimer = true;
        levelTimer.transform.parent.gameObject.SetActive(true);
        levelTimer.fillAmount = 1f;
    }

    /// <summary>
    /// 刷新,GameManager中调用,后注册
    /// </summary>
    /// <param name="OnFinishLevel"></param>
    public void ReOnFinishLevelCountDown(System.Action OnFinishLevel)
    {
        this.FinishLevel = OnFinishLevel;
    }

    /// <summary>
    /// 爆炸进入消失状态
    /// </summary>
    public void BoombToCollectCurrency(int count, Vector3 startPos, Vector3 to)
    {
        this.startPos = startPos;
        // The coins fly inside parentOfCurrency, made again after StopAni destroyed it.
        if (parentOfCurrency == null) CreateParent();
        // Integer division: count 250, maxCurrency 100, maxIcon 10 gives 2*10 = 20, clamped to 10.
        // Any count below maxCurrency gives 0, raised to minIcon. maxCurrency 0 throws
        // DivideByZeroException.
        int showCount = count / maxCurrency * maxIcon;
        showCount = Mathf.Clamp(showCount, minIcon, maxIcon);

        // A new call replaces ani with the newest coroutine without stopping an earlier one.
        ani = StartCoroutine(_BoombToCollectCurrency(showCount, to));
        goldCount ++;
        // goldCount 3 with levelGold 500 gives 1500, shown as "1.5K".
        goldText.text = TransUnit(goldCount * DataInfo.Instance.levelGold,2);
    }
    
    /// <summary>
    /// 停止播放动画中的协程
    /// </summary>
    public void StopAni()
    {
        if (!isPlaying) return;

        // Stops every coroutine on this component, including the nested scatter and fly stages.
        StopAllCoroutines();
        ani = null;
        // Coins still under the parent are destroyed with it rather than handed back to
        // PrefabPool.
        DestroyImmediate(parentOfCurrency.gameObject);
    }

    /// <summary>
    /// 爆炸、停止、飞向协程
    /// </summary>
    /// <param name="count"></param>
    /// <param name="to"></param>
    /// <returns></returns>
    IEnumerator _BoombToCollectCurrency(int count, Vector3 to)
    {
        // All coins are spawned at startPos in the first frame of the coroutine.
        List<Transform> currencyObj = new List<Transform>();
        for (int i = 0; i < count; i++)
        {
            currencyObj.Add(CreateCurrencyObj());
        }
        // Yielding a started coroutine waits until it finishes, so the stages run strictly one
        // after another.
        yield return StartCoroutine(ExporeOut(currencyObj));// 爆炸效果
        yield return new WaitForSeconds(timeToStop);        // 停顿
        yield return StartCoroutine(FlyToPos(currencyObj, to));// 飞行效果



        ani = null;
    }

    /// <summary>
    /// 爆炸协程
    /// </summary>
    /// <param name="currencyObj"></param>
    /// <returns></returns>
    IEnumerator ExporeOut(List<Transform> currencyObj)
    {
        List<Vector3> toPos = new List<Vector3>();

        foreach (var obj in currencyObj)
        {
            // The Vector2 becomes a Vector3 with z 0, so each coin gets a target up to range units
            // away in the XY plane.
            Vector3 toPosV3 = UnityEngine.Random.insideUnitCircle;
            toPosV3 = toPosV3 * range + obj.transform.position;
            toPos.Add(toPosV3);
        }

        var timer = 0f;
        while (timer < timeToBoom)
        {
            timer += Time.deltaTime;

            for (int i = 0; i < currencyObj.Count; i++)
            {
                var to = toPos[i];
                var target = currencyObj[i];

                // Lerps from the coin's current position, not its start, so movement slows as it
                // nears the target; Lerp clamps t at 1, so the last frame lands on it.
                var pos = Vector3.Lerp(currencyObj[i].transform.position, to, timer / timeToBoom);      // 二值插值
                target.transform.position = pos;
            }

            yield return null;
        }
    }

    /// <summary>
    /// 创建后飞行协程
    /// </summary>
    /// <param name="currencyObj"></param>
    /// <param name="to"></param>
    /// <returns></returns>
    IEnumerator FlyToPos(List<Transform> currencyObj, Vector3 to)
    {
        // Start points are captured once, so unlike the scatter this is a straight, constant-speed
        // path.
        List<Vector3> fromPos = new List<Vector3>();

        foreach (var obj in currencyObj)
        {
            fromPos.Add(obj.transform.position);
        }

        var timer = 0f;
        while (timer < timeToCollect)
        {
            timer += Time.deltaTime;

            for (int i = 0; i < currencyObj.Count; i++)
            {
                var from = fromPos[i];
                var target = currencyObj[i];
                var pos = Vector3.Lerp(from, to, timer / timeToCollect);    // 线性插值
                // 飞行时间
                if (timer >= timeToCollect)
                    PrefabPool.Instance.Back(Constant.COLLECTGOLD, target.gameObject);
                else
                    target.transform.position = pos;
            }

            yield return null;
        }
    }
    #region [Create]
    Transform CreateCurrencyObj()
    {
        // 获取对象池对象
        var go = PrefabPool.Instance.Get(Constant.COLLECTGOLD);
        go.SetActive(true);
        go.transform.SetParent(parentOfCurrency);
        // World position is set after parenting, so every coin starts exactly at startPos whatever
        // the parent's transform.
        go.transform.position = startPos;

        return go.transform;
    }

    void CreateParent()
    {
        GameObject go = new GameObject("parentOfCurrency");
        parentOfCurrency = go.transform;
        parentOfCurrency.SetParent(transform);
        // The parent sits under this UI transform at the first burst's start position; later
        // bursts reuse it until StopAni destroys it.
        parentOfCurrency.position = startPos;
    }
    #endregion

    #region 数字转换

    /// <summary>
    /// Rounds up to decimalsNum places, e.g. 1234 with 2 gives ceil(123.4) = 124, shown as "1.24K".
    /// The arithmetic is in decimal, so an exact amount such as 1200 is not rounded up to "1.21K".
    /// </summary>
    private string TransUnit(long value, int decimalsNum)
    {
        // Thresholds step by 1000: 1e3 K, 1e6 M, 1e9 B, 1e12 AA, 1e15 BB. Multiplying by 1m moves
        // the value into decimal before dividing, so 2,500,000 gives 2.5, then 250 after scaling
        // by 100, and "2.5M".
        if (value >= 1000000000000000)
        {
            return (Math.Ceiling(value * 1m / 1000000000000000 * (decimal)Mathf.Pow(10, decimalsNum))) / (decimal)Mathf.Pow(10, decimalsNum) + "BB";
        }
        else if (value >= 1000000000000)
        {
            return (Math.Ceiling(value * 1m / 1000000000000 * (decimal)Mathf.Pow(10, decimalsNum))) / (decimal)Mathf.Pow(10, decimalsNum) + "AA";
        }
        else if (value >= 1000000000)
        {
            return (Math.Ceiling(value * 1m / 1000000000 * (decimal)Mathf.Pow(10, decimalsNum))) / (decimal)Mathf.Pow(10, decimalsNum) + "B";
        }
        else if (value >= 1000000)
        {
            return (Math.Ceiling(value * 1m / 1000000 * (decimal)Mathf.Pow(10, decimalsNum))) / (decimal)Mathf.Pow(10, decimalsNum) + "M";
        }
        else if (value >= 1000)
        {
            return (Math.Ceiling(value * 1m / 1000 * (decimal)Mathf.Pow(10, decimalsNum))) / (decimal)Mathf.Pow(10, decimalsNum) + "K";
        }
        else
        {
            // Values under 1000, including negatives, are shown as plain integers.
            return value.ToString();
        }
    }
    #endregion
}
