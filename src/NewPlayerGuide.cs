using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class NewPlayerGuide : MonoBehaviour{
    private SoundManager soundManager;
    public Transform hero;
    private GameObject tip_girl;
    private GameObject girl_luck;
    private Animator animator;
    private GameObject imageMark;
    private Spawn spawn;
    private Text timeText;
    private Button pausseButton;
    private float timeDown = 30;
    public GameObject bulletPrefab;//实例子弹
    public Sprite bulletSprite;
    private float planeDistanceX;//移动的水平距离
    private float planeDistanceY;
    private Vector3 startHeroPosition;
    private bool move1;
    private bool move2;
    private bool isStartCountDown;
    private int newPlayerDeadCount;
    private AndroidJavaObject ajo;
    // Use this for initialization
    void Start () {
        tip_girl = transform.Find("tip_girl").gameObject;
        girl_luck = transform.Find("tip_girl_luck").gameObject;
        animator = transform.Find("guideFinger").GetComponent<Animator>();
        imageMark= transform.Find("Image_mark").gameObject;
        spawn = GameObject.Find("Spawn").GetComponent<Spawn>();
        timeText = transform.Find("time_down").GetComponent<Text>();
        startHeroPosition = hero.position;
        animator.enabled = true;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ajo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        ajo.Call("record", new object[] { "path_intro-key_move_plane_intro-1"});
    }
	
	// Update is called once per frame
	void Update () {
            planeDistanceX = hero.position.x - startHeroPosition.x;
            planeDistanceY = hero.position.y - startHeroPosition.y;
        //第一步移动判定
        if (planeDistanceX> 0.3f && move1)
        {
            move1 = false;
                animator.gameObject.SetActive(false);
                tip_girl.SetActive(false);
            imageMark.SetActive(false);
            GameManager._instance.isSpawnEnemy = true;

            GameManager._instance.isFinishMove = true;
            soundManager.SetAudio(3);

        }

    }
    public void StartGuid()
    {
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        pausseButton = transform.parent.Find("returnBtn").GetComponent<Button>();
        if (PlayerPrefs.GetInt("NewPlayer") == 1)
        {
            soundManager.SetAudio(3);
            return;
        }else
        {
            PlayerPrefs.SetInt("NewPlayer",1);
            GameManager._instance.isPlayedNew = true;
            pausseButton.interactable = false;
            GameManager._instance.isSpawnEnemy = false;
            move1 = true;
            gameObject.SetActive(true);
        }
      
    }

    public void SecondGuid()
    {
        newPlayerDeadCount++;
        if (newPlayerDeadCount == 1)//第一次死亡
        {
                GameManager._instance.isAllEnemyExplosion = false;
                imageMark.SetActive(true);
                girl_luck.SetActive(true);
                hero.position = startHeroPosition;
                move2 = true;
            ajo.Call("record", new object[] { "path_intro-key_level30_plane_intro-1" });
        }
        else
        {
           
            GameManager._instance.isPlayedNew = false;
            SendToAndroidGuid();
            gameObject.SetActive(false);
            pausseButton.interactable = true;
        }
    }

    
    void OnApplicationFocus(bool isFocus)
    {
        if (isFocus)
        {
            GameManager._instance.transfromGameState((int)GameState.Runing);
        }
        else
        {
            GameManager._instance.transfromGameState((int)GameState.Pause);
        }
    }


    public void SendToAndroidGuid()
    {
        GameManager._instance.transfromGameState((int)GameState.Pause);

#if UNITY_ANDROID && !UNITY_EDITOR
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("gameOverGuide", new object[] { (long)GameManager._instance.score });

#endif
    }


}
