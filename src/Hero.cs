using fps;
using UnityEngine;
using UnityEngine.UI;

public class Hero : MonoBehaviour
{
    static int gunCount = 1;

    private float timer;
    private float winTimer;
    public Sprite[] planeExplosionSprites;
    public Sprite[] allPlaneSprites;
    private Sprite planeSprite;//当前玩家战机图片
    private bool isDeath;//飞机死亡标志位
    private bool isRelife;//玩家复活标志位

    private bool isNewPlayerDead;//特殊关卡：Gid对话
    private Vector3 lastMousePosition = Vector3.zero;//鼠标位置
    public Gun gunTop;//飞机子弹
    private GameObject shield;
    private bool isShield;//防护罩

    private float resetSuperGunTime;//重置时间
    public float superGunTime = 10;//吸附时间
    private SpriteRenderer spriteRender;
    private bool isMouseDown;//判断玩家是否按下鼠标
    private int _bulletRow = 1;//子弹行数
    private int _bulletNum = 1;//子弹数量

    private ContactPoint2D[] contacts = new ContactPoint2D[2];//碰撞数组
    private Transform hero;//飞机trandform
    private SoundManager soundManager;
    private AudioClip attack_dead;
    private AudioClip getAward;

    //玩家碰撞盒子
    private PolygonCollider2D planeBox;
    public GameObject planeTail;
    private NewPlayerGuide newPlayerGuide;
    private int newPlayerDeadCount;
    private Slider playerHpSlider;

    private Vector3 screenPos;
    private RectTransform sliderHpRect;
    private bool isInvincible;
    private float _bulletRate = 1;//子弹射速（1代表间隔为1秒)
    private GameObject explosionEffect;//死亡爆炸效果
    private int frameCountPersconds = 10;

    // Use this for initialization
    void Start ()
    {
        spriteRender = GetComponent<SpriteRenderer> ();
        hero = GameObject.FindGameObjectWithTag ("Player").transform;
        shield = transform.Find ("shield").gameObject;
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        attack_dead = Resources.Load<AudioClip>("sound/attack_dead");
        getAward = Resources.Load<AudioClip>("sound/get_award");

        Transform canvas = GameObject.Find("Canvas").transform;
        newPlayerGuide = canvas.Find("PlayerGuid").GetComponent<NewPlayerGuide>();
        playerHpSlider = canvas.Find("PlayerHpSlider").GetComponent<Slider>();
        sliderHpRect = playerHpSlider.transform.GetComponent<RectTransform>();

        resetSuperGunTime = superGunTime;
        superGunTime = 0;
        planeBox = GetComponent<PolygonCollider2D>();

        UIManager.Instance.ReOnFinishLevelCountDown(OnFinishLevelCountDown);

    }

    // Update is called once per frame
    void Update ()
    {
        if (isDeath||isRelife||isNewPlayerDead)
        {
            timer += Time.deltaTime;
            if (isRelife)
            {
               
                spriteRender.sprite = planeSprite;
                spriteRender.color = new Color(1, 1, 1, 0.3f);
                isRelife = false;
                timer = 0;
            }
            else if (isDeath)
            {
                if (explosionEffect)
                {
                    explosionEffect.transform.position = transform.position;
                }
                spriteRender.sprite = planeExplosionSprites[planeExplosionSprites.Length - 1];
                if (timer > 0.8f)
                {
                    PrefabPool.Instance.Back(Constant.BAOZHA, explosionEffect);
                    timer = 0;
                    SendToAndroid();
                    GameManager._instance.SendToAndroid_U2A("recordPlayGameTimes", (long)GameManager._instance.gameTime);
                    isDeath = false;
                }
            }

        }
        if (Input.GetMouseButtonDown (0)) {
            isMouseDown = true;
        }
        if (Input.GetMouseButtonUp (0)) {
            isMouseDown = false;
            this.lastMousePosition = Vector3.zero;
        }

        if (isMouseDown && GameManager._instance.gameState == GameState.Runing)
        {
            if (this.lastMousePosition != Vector3.zero)
            {
                Vector3 offset = Camera.main.ScreenToWorldPoint(Input.mousePosition) - this.lastMousePosition;
               
                transform.position += offset;
                checkPosition();
            }
            this.lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        }
        if (GameManager._instance.gameState == GameState.Win)
        {
            winTimer += Time.deltaTime;
            isInvincible = true;
            if (winTimer > 1f)
            {
                transform.Translate(Vector3.up * Time.deltaTime * 5f);
            }
        }
   
        ////根据世界坐标得到屏幕坐标
        screenPos = Camera.main.WorldToScreenPoint(transform.position);
        Vector2 PlayerHpScreenPosSide = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(sliderHpRect.parent as RectTransform, screenPos,
                                                                null, out PlayerHpScreenPosSide);
        sliderHpRect.localPosition = PlayerHpScreenPosSide;

    }

    void Format_Position (ref Vector3 pos)
    {
        pos.x -= Constant.screen_width_half;
        pos.y -= Constant.screen_height_half;
        pos.x *= Constant.screen_width_ratio;
        pos.y *= Constant.screen_height_ratio;
    }
    void FixedUpdate ()
    {
    }

    //设置飞机火力
    public void SetFire(int fireLevel)
    {
        gunTop.FireLevel = fireLevel;
        tranformToOneGun();
    }

    public void SetHpSlider(int lifeNum)
    {
        playerHpSlider.maxValue = lifeNum;
        playerHpSlider.value = lifeNum;
        playerHpSlider.transform.Find("Fill Area/SplitLline").GetComponent<RawImage>().uvRect = new Rect(0, 0, lifeNum, 1);
        

    }
    //飞机单火力
    void tranformToOneGun ()
    {
        stopAllFire ();
        gunTop.openFire();
    }

    void stopAllFire ()
    {
        gunTop.stopFire ();

    }

    void checkPosition ()
    {

        Vector3 pos = transform.position;
        float x = pos.x;
        float y = pos.y;
        if (x < -1.89f)
        {
            x = -1.89f;
        }
        if (x > 1.89f)
        {
            x = 1.89f;
        }
        if (y < -3.6f)
        {
            y = -3.6f;
        }
        if (y > 3.4f)
        {
            y = 3.4f;
        }
        transform.position = new Vector3(x, y, 0);
    }
    public void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Enemy" && !isShield && !isInvincible)
        {

            playerHpSlider.gameObject.SetActive(true);
            SendCrashToAndroid(collider);
            int lifeLeft = Mathf.CeilToInt(playerHpSlider.value) - 1;
            playerHpSlider.value = playerHpSlider.value - 1;
            Debug.Log("撞击：" + playerHpSlider.value);
            GameManager._instance.ShowLifeNumber(Mathf.CeilToInt(playerHpSlider.value));  //在UI上更新生命值
           
            if (DataInfo.Instance.isSound)
            {
                soundManager.PlayAudio(attack_dead);
            }
            if (lifeLeft > 0)
            {
                isRelife = true;
                isInvincible = true;
                Invoke ( "RecoverInvincible" , 3);
            }
            else
            {
                explosionEffect = PrefabPool.Instance.Get(Constant.BAOZHA);
                isInvincible = true;
                isDeath = true;
                planeTail.SetActive(false);
                playerHpSlider.gameObject.SetActive(false);
                GameManager._instance.gameState = GameState.Fail;
            }		

            Handheld.Vibrate();
            GameManager._instance.SetScreenShake();
            if (!collider.GetComponent<Enemy>().isDeath)
            {
                collider.GetComponent<Enemy>().toDie();
            }

        }
        else if (collider.tag == "Award" && !isDeath)
        {
            Award award = collider.GetComponent<Award>();
            string androidEvent = "event";
            soundManager.PlayAudio(getAward);
            if (award.awardType == AwardTypd.gold)
            {
                GameManager._instance.awardGold++;
                UIManager.Instance.BoombToCollectCurrency(6, transform.position, new Vector3(-1.7f, 3.5f, 0));
                GameManager._instance.SendToAndroid_U2A("record", androidEvent, "gold_get");
            }
            else if (award.awardType == AwardTypd.diamond)
            {
                GameManager._instance.SendToAndroid_U2A("record", androidEvent, "diamond_get");
                GameManager._instance.awardDiamond++;
            }
            else if (award.awardType == AwardTypd.shield)
            {
                GameManager._instance.SendToAndroid_U2A("record", androidEvent, "shield_get");
                isShield = true;
                shield.SetActive(true);
                Invoke("HideShield", 5);
            }
            else if (award.awardType == AwardTypd.hp)
            {
                playerHpSlider.value = playerHpSlider.value + 1;
                GameManager._instance.ShowLifeNumber(Mathf.CeilToInt(playerHpSlider.value));//在UI上更新生命值
                GameManager._instance.SendToAndroid_U2A("record", androidEvent, "hp_get");
                Debug.Log("生命值：" + playerHpSlider.value);
            }
            else if (award.awardType == AwardTypd.level)
            {

                UIManager.Instance.StartLevelCountDown();
				gunTop.FireLevel = gunTop.FireLevel + 1;
				GameManager._instance.SendToAndroid_U2A("record", androidEvent, "level_up_get");
		
            }


            Destroy(collider.gameObject);
        }
    }


    void RecoverInvincible()
    {
        isInvincible = false;
        spriteRender.color = new Color(1, 1, 1, 1);
    }

    public void SendToAndroid ()
    {

        GameManager._instance.transfromGameState((int)GameState.Pause);
        string str = "1:" + GameManager._instance.score + "-2:" + (GameManager._instance.awardGold * DataInfo.Instance.levelGold)
            + "-3:" + GameManager._instance.awardDiamond + "-4:" + GameManager._instance.smallCount + "-5:" +
                    GameManager._instance.middleCount + "-6:" + GameManager._instance.bigCount + "-7:0";
        GameManager._instance.SendToAndroid_U2A("gameOver", str);
    }

    public void SendCrashToAndroid(Collider2D collider)
    {
        Enemy enemy =collider.transform.GetComponent<Enemy>();
        if(enemy!=null)
        {
            int enemyNum = 0;
            if (enemy.type==EnemyType.smallEnemy1|| enemy.type == EnemyType.smallEnemy2)
            {
                enemyNum = 1;
            }
            else if(enemy.type==EnemyType.middleEnemy1|| enemy.type == EnemyType.middleEnemy2)
            {
                enemyNum = 2;
            }
            else
            {
                enemyNum = 3;
            }
#if UNITY_ANDROID && ! UNITY_EDITOR
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("record", new object[] { "plane_fight-plane_beat-" + enemyNum });
#endif
        }
    }

    public void ReBorn ()
    {
        spriteRender.sprite = planeSprite;
        GameManager._instance.transfromGameState((int)GameState.Runing);
        planeTail.SetActive (true);
        isInvincible = true;
        spriteRender.color = new Color(1, 1, 1, 0.3f);
        Invoke ("RecoverInvincible", 2);

    }

    //设置新飞机
    public void SetPlaneSprite (int grad)
    {
        if (allPlaneSprites != null && grad <= allPlaneSprites.Length)
        {
            
            spriteRender.sprite = allPlaneSprites[grad - 1];
            planeSprite = spriteRender.sprite;
        }
    }

    public void HideShield ()
    {
        isShield = false;
        shield.SetActive (false);
    }
    private void OnFinishLevelCountDown()
    {
        gunTop.FireLevel = DataInfo.Instance.bulletLevel;
		
    }
}
