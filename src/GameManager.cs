using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏管理: game state, play time, kills and score, and the calls to the host activity. It also
/// drives the Scheduler every frame.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager _instance;

    public GameState gameState;
    /// <summary>
    /// Seconds of play. It runs only while the state is Runing.
    /// </summary>
    public float gameTime;
    public int score;
    public int awardGold;
    public int awardDiamond;
    public int smallCount;
    public int middleCount;
    public int bigCount;

    public bool isSpawnEnemy = true;//新手引导时暂停生成敌人
    public bool isStopSpawn;
    public bool isFinishMove;
    public bool isPlayedNew;
    public bool isAllEnemyExplosion;

    public Text lifeText;//生命数
    private float shakeTimer;//震屏时间
    private Vector3 cameraPosition;

    void Awake()
    {
        _instance = this;
    }

    void Update()
    {
        if (gameState == GameState.Runing)
        {
            gameTime += Time.deltaTime;
        }
        Singleton<Scheduler>.Instance.Update();

        if (shakeTimer > 0)
        {
            shakeTimer -= Time.deltaTime;
            Camera.main.transform.position = shakeTimer > 0 ? cameraPosition + (Vector3)Random.insideUnitCircle * 0.1f : cameraPosition;
        }
    }

    /// <summary>
    /// 1 Runing, 2 Quit, 3 Pause, 4 Restart, 5 Win, 6 Fail. A pause stops the game's time.
    /// </summary>
    public void transfromGameState(int state)
    {
        gameState = (GameState)state;
        Time.timeScale = gameState == GameState.Pause ? 0 : 1;
    }

    public void ShowLifeNumber(int lifeNumber)
    {
        lifeText.text = lifeNumber.ToString();
    }

    public void SendToAndroid_U2A(string method, params object[] args)
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call(method, args);
#endif
    }

    //震屏
    public void SetScreenShake()
    {
        if (shakeTimer <= 0)
        {
            cameraPosition = Camera.main.transform.position;
        }
        shakeTimer = 0.3f;
    }
}
