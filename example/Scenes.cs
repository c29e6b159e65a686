/*
 * Builds the two scenes the game's scripts expect and hands them to Host as an array of builder
 * delegates, so scene index 0 builds the menu and index 1 builds the game. Both builders make
 * objects through small helpers: Obj creates a named object with components at a position relative
 * to its parent, UI does the same with a RectTransform first, and Inactive switches an object off
 * and returns it for chaining. The builders then fill the inspector fields the scripts read, and
 * set the tags and collider sizes that lookups and hit tests depend on. An object made inactive,
 * and everything under it, is skipped by GameObject.Find until something activates it.
 */
using System;
using fps;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The build's scene list, built as the engine would load it: the objects, names, tags, components
/// and inspector values the scripts look up. Art is blank placeholders.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The array order is the scene numbering: Host.LoadScene(0) runs Menu and scene 1 runs
        // Game, so reordering this array swaps which scene the menu's play button leads to.
        Host.Scenes = new Action[] { Menu, Game };
    }

    /// <summary>
    /// Parenting happens before localPosition is set, so x and y are relative to the parent and not
    /// world coordinates; a null parent leaves the object at the root, where local and world
    /// position coincide.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, float x, float y, params Type[] types)
    {
        var go = new GameObject(name, types);
        go.transform.SetParent(parent?.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Passing RectTransform to the constructor makes it the object's first component, the one its
    /// transform property returns; the requested types are added after it.
    /// </summary>
    static GameObject UI(string name, GameObject parent, params Type[] types)
    {
        var go = Obj(name, parent, 0, 0, typeof(RectTransform));
        foreach (var type in types) go.AddComponent(type);
        return go;
    }

    /// <summary>
    /// Returns the same object so a call can wrap a constructor expression and the result can still
    /// be parented or searched.
    /// </summary>
    static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// A blank sprite: a 64 by 64 rect and no texture, enough for scripts that read a sprite's name
    /// or size.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name, rect = new Rect(0, 0, 64, 64) };

    /// <summary>
    /// Each scene builds its own camera. The MainCamera tag is what lets Camera.main find it, and z
    /// of -10 puts it in front of the sprites at z 0.
    /// </summary>
    static void MainCamera()
    {
        var camera = Obj("Main Camera", null, 0, 0, typeof(Camera));
        camera.transform.localPosition = new Vector3(0, 0, -10);
        camera.tag = "MainCamera";
    }

    /// <summary>
    /// The canvas sits at the screen centre in pixels, so its children's offsets are measured from
    /// the centre; with a 1080 by 1920 screen it lands at (540, 960).
    /// </summary>
    static GameObject Canvas()
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        return canvas;
    }

    static Button AddButton(string name, GameObject parent) => UI(name, parent, typeof(Button)).GetComponent<Button>();

    static void Menu()
    {
        MainCamera();
        var canvas = Canvas();
        var click = Obj("ClickHandler", canvas, 0, 0, typeof(ClickHandler)).GetComponent<ClickHandler>();
        click.compositeBtn = AddButton("compositeBtn", canvas);
        click.storeBtn = AddButton("storeBtn", canvas);
        click.PlayGameBtn = AddButton("PlayGameBtn", canvas);
        // The store starts inactive, so Find cannot reach it or its buttons until ClickHandler
        // activates it; its fields are still wired here directly.
        var store = Inactive(UI("store", canvas, typeof(Store))).GetComponent<Store>();
        store.buildAircraftBtn = AddButton("buildAircraftBtn", store.gameObject);
        store.vipBtn = AddButton("vipBtn", store.gameObject);
        store.CloseBtn = AddButton("CloseBtn", store.gameObject);
        store.buildAircraftList = UI("buildAircraftList", store.gameObject);
        store.vipList = Inactive(UI("vipList", store.gameObject));
        click.store = store.gameObject;

        // These two sit at the scene root in world units rather than on the canvas, and their
        // colliders are 0.6 boxes centred on them.
        Obj("Quit", null, 1.5f, 3.5f, typeof(Quit), typeof(Collider2D)).GetComponent<Collider2D>().size = new Vector2(0.6f, 0.6f);
        Obj("ReStart", null, -1.5f, 3.5f, typeof(ReStart), typeof(Collider2D)).GetComponent<Collider2D>().size = new Vector2(0.6f, 0.6f);

        // A row of cards (100 px apart) and a zone to drop them on.
        var row = Obj("cards", canvas, 0, -400, typeof(RectTransform));
        for (int i = 0; i < 3; i++)
        {
            // Cards sit 100, 200 and 300 pixels right of the row, which is itself 400 pixels below
            // the canvas centre.
            var card = Obj("card" + (i + 1), row, 100 * (i + 1), 0, typeof(RectTransform), typeof(LayoutElement), typeof(CanvasGroup), typeof(Draggable));
            card.GetComponent<LayoutElement>().preferredWidth = 100;
            card.GetComponent<LayoutElement>().preferredHeight = 150;
        }
        Obj("dropZone", canvas, 0, 200, typeof(RectTransform), typeof(DropZone));

        var slider = Obj("BloodSlider", canvas, 0, 500, typeof(RectTransform), typeof(Slider));
        // Fill is nested under Fill Area inside the slider, and its texture gives it a 200 by 20
        // size.
        var fill = UI("Fill", UI("Fill Area", slider), typeof(BloodImage));
        fill.GetComponent<BloodImage>().texture = new Texture2D(200, 20);
    }

    static void Game()
    {
        MainCamera();

        var background = Obj("background", null, 0, 0, typeof(bgController));
        var bg = background.GetComponent<bgController>();
        // The two backgrounds are 8 units apart vertically so that one stacks above the other.
        bg.background1 = Obj("background1", background, 0, 0, typeof(SpriteRenderer)).transform;
        bg.background2 = Obj("background2", background, 0, 8, typeof(SpriteRenderer)).transform;
        // Resources.Load returns null when no matching file or prefab exists, and the generic
        // overload also gives null for a result that is not a Sprite.
        bg.background1.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("xiagu");
        bg.background2.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("xiagu");
        bg.cloud = Inactive(Obj("cloud", background, 0, 0));
        bg.snow = Inactive(Obj("snow", background, 0, 0));
        bg.stone = Inactive(Obj("stone", background, 0, 0));
        bg.line = Inactive(Obj("line", background, 0, 0));
        bg.bullet1 = Obj("bullet1", background, 0, 0, typeof(SpriteRenderer));
        bg.bullet2 = Obj("bullet2", background, 0, 0);
        bg.bullet4 = Obj("bullet4", background, 0, 0);
        // bullet2 gets two sprite children and bullet4 gets four; bullet1 carries its own renderer
        // instead.
        for (int i = 0; i < 2; i++) Obj("sprite", bg.bullet2, 0, 0, typeof(SpriteRenderer));
        for (int i = 0; i < 4; i++) Obj("sprite", bg.bullet4, 0, 0, typeof(SpriteRenderer));
        bg.bulletSprits = new System.Collections.Generic.List<Sprite>();
        for (int i = 1; i <= 5; i++) bg.bulletSprits.Add(Art("bullet_" + i));

        var sound = Obj("SoundManager", null, 0, 0, typeof(AudioSource), typeof(SoundManager)).GetComponent<SoundManager>();
        // These lengths are what AudioSource.isPlaying counts against, so a played clip reports
        // playing for that many seconds.
        sound.attack = new AudioClip { name = "attack", length = 0.5f };
        sound.dead = new AudioClip { name = "dead", length = 0.5f };
        sound.readyGo = new AudioClip { name = "readyGo", length = 1.5f };

        var canvas = Canvas();
        var ui = canvas.AddComponent<UIManager>();
        ui.maxIcon = 10;
        ui.minIcon = 3;
        ui.maxCurrency = 100;
        ui.range = 0.5f;
        ui.timeToBoom = 0.3f;
        ui.timeToStop = 0.2f;
        ui.timeToCollect = 0.5f;
        // LevelTimer is created under an inactive parent, so it stays hidden from Find until
        // LevelTimerBg is activated.
        UI("LevelTimer", Inactive(UI("LevelTimerBg", canvas)), typeof(Image));
        UI("score", UI("goldScoreBg", canvas), typeof(Text));
        UI("progressText", UI("ProgressBar", canvas, typeof(Slider)), typeof(Text));

        // The guide and its children start inactive; its hero field is filled further down, once
        // the plane exists.
        var guide = Inactive(UI("PlayerGuid", canvas, typeof(NewPlayerGuide))).GetComponent<NewPlayerGuide>();
        UI("tip_girl", guide.gameObject);
        Inactive(UI("tip_girl_luck", guide.gameObject));
        UI("guideFinger", guide.gameObject, typeof(Animator));
        UI("Image_mark", guide.gameObject);
        UI("time_down", guide.gameObject, typeof(Text));

        var hpSlider = UI("PlayerHpSlider", canvas, typeof(Slider));
        UI("SplitLline", UI("Fill Area", hpSlider), typeof(RawImage));
        var returnBtn = UI("returnBtn", canvas, typeof(Button), typeof(AudioSource), typeof(ReturnClick));
        returnBtn.GetComponent<AudioSource>().clip = new AudioClip { name = "click", length = 0.2f };
        var play = canvas.AddComponent<ClickHandler_Play>();
        play.returnBtn = returnBtn.GetComponent<Button>();
        play.Popup1 = Inactive(UI("Popup1", canvas));
        var test = canvas.AddComponent<Test>();
        test.button1 = AddButton("testBtn1", canvas);
        test.button2 = AddButton("testBtn2", canvas);

        var spawn = Obj("Spawn", null, 0, 4.5f, typeof(Spawn)).GetComponent<Spawn>();
        var enemies = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // The cast (EnemyType)i ties each prefab to a kind, and Enemy.Start reads row
            // enemyListIndex + (int)type of the enemy table, so this order must match the table.
            // Collider size steps every two kinds through integer division: i of 0 and 1 gives
            // 0.4, 2 and 3 gives 0.7, 4 and 5 gives 1.0.
            enemies[i] = Host.Prefab(Obj("enemy" + i, null, 0, 0, typeof(SpriteRenderer), typeof(Collider2D), typeof(Enemy)));
            // Bullet only damages colliders tagged Enemy, so an untagged prefab could not be hit.
            enemies[i].tag = "Enemy";
            enemies[i].GetComponent<Enemy>().type = (EnemyType)i;
            enemies[i].GetComponent<Collider2D>().size = new Vector2(0.4f + 0.3f * (i / 2), 0.4f + 0.3f * (i / 2));
        }
        spawn.enemy0Prefab = enemies[0];
        spawn.enemy1Prefab = enemies[1];
        spawn.enemy2Prefab = enemies[2];
        spawn.enemy3Prefab = enemies[3];
        spawn.enemy4Prefab = enemies[4];
        spawn.enemy5Prefab = enemies[5];
        foreach (var award in new[] { "gold", "hp", "level" })
        {
            var prefab = Host.Prefab(Obj(award, null, 0, 0, typeof(SpriteRenderer), typeof(Collider2D), typeof(Award)), "prefab/award_type_" + award);
            prefab.tag = "Award";
            // Enum.Parse needs an AwardTypd member spelled exactly gold, hp or level; any other
            // string throws an ArgumentException while the scene is being built.
            prefab.GetComponent<Award>().awardType = (AwardTypd)Enum.Parse(typeof(AwardTypd), award);
            prefab.GetComponent<Collider2D>().size = new Vector2(0.4f, 0.4f);
        }

        // The plane starts at (0, -3), which is where Program reads its position to begin the
        // drag.
        var plane = Obj("Hero", null, 0, -3, typeof(SpriteRenderer), typeof(PolygonCollider2D), typeof(Hero));
        plane.tag = "Player";
        // The size matters only because the stub's polygon collider is a plain box.
        plane.GetComponent<PolygonCollider2D>().size = new Vector2(0.6f, 0.6f);
        var hero = plane.GetComponent<Hero>();
        hero.allPlaneSprites = new Sprite[5];
        for (int i = 0; i < 5; i++) hero.allPlaneSprites[i] = Art("plane_" + (i + 1));
        hero.planeExplosionSprites = new[] { Art("plane_explosion_1"), Art("plane_explosion_2") };
        // The shield starts inactive and its collider, at 1.2, is twice the plane's.
        Inactive(Obj("shield", plane, 0, 0, typeof(Collider2D), typeof(PlaneShield))).GetComponent<Collider2D>().size = new Vector2(1.2f, 1.2f);
        hero.planeTail = Obj("planeTail", plane, 0, -0.4f);
        hero.gunTop = Obj("Gun", plane, 0, 0.4f, typeof(Gun)).GetComponent<Gun>();
        // The laser starts inactive; Gun.openFire switches it on only when DataInfo.bulletType is
        // 2. Its 0.3 by 16 collider reaches far up the screen.
        hero.gunTop.laser = Inactive(Obj("Laser", hero.gunTop.gameObject, 0, 0, typeof(Collider2D), typeof(Laser))).GetComponent<Laser>();
        hero.gunTop.laser.GetComponent<Collider2D>().size = new Vector2(0.3f, 16);
        Obj("beam", hero.gunTop.laser.gameObject, 0, 0, typeof(ParticleSystem));
        guide.hero = plane.transform;

        // Program finds this object by the name DataInfo and sends it the enemy table and the
        // settings.
        var dataInfo = Obj("DataInfo", null, 0, 0, typeof(DataInfo)).GetComponent<DataInfo>();
        dataInfo.hero = hero;
        dataInfo.guid = guide;
        var gameManager = Obj("GameManager", null, 0, 0, typeof(AudioSource), typeof(GameManager)).GetComponent<GameManager>();
        gameManager.lifeText = UI("lifeText", canvas, typeof(Text)).GetComponent<Text>();
        Obj("DownLoadImage", null, 0, 0, typeof(DownLoadImage));

        var pool = Obj("PrefabPool", null, 0, 0, typeof(PrefabPool));
        var bullet = Host.Prefab(Obj(Constant.BULLET, null, 0, 0, typeof(SpriteRenderer), typeof(Collider2D), typeof(Bullet)));
        bullet.GetComponent<Collider2D>().size = new Vector2(0.1f, 0.3f);
        var explosion = Host.Prefab(Obj(Constant.BAOZHA, null, 0, 0, typeof(SpriteRenderer)));
        var coin = Host.Prefab(UI(Constant.COLLECTGOLD, null, typeof(Image)), "prefab/collectGold");
        // Preload counts are 10 bullets, 5 explosions and 10 coins.
        pool.GetComponent<PrefabPool>().ArrItems = new[] { PoolItem(pool, bullet, 10), PoolItem(pool, explosion, 5), PoolItem(pool, coin, 10) };
    }

    static PrefabPoolItem PoolItem(GameObject pool, GameObject prefab, int preload)
    {
        var item = pool.AddComponent<PrefabPoolItem>();
        // The item is named after its prefab, which is named by the Constant value, so PrefabPool
        // lookups by Constant.BULLET, BAOZHA or COLLECTGOLD match these entries.
        item.Name = prefab.name;
        item.Prefab = prefab;
        item.PreloadCount = preload;
        return item;
    }
}
