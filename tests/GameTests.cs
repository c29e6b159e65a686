using System.IO;
using System.Net;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    /// <summary>
    /// String.Replace silently does nothing when Play.Settings lacks the exact substring, so keys
    /// 13 to 15 only drop to 0 while the settings keep that form; the laser test chains a second
    /// Replace on this string the same way.
    /// </summary>
    static readonly string NoAwards = Play.Settings.Replace("13:10-14:20-15:20", "13:0-14:0-15:0");
    static GameManager Manager => GameManager._instance;

    [Fact]
    public void FirstHostMessageSetsUpTheGame()
    {
        // The asserts tie some keys to visible values: key 1 gives FireLevel 2 and the plane_2
        // sprite, key 6 gives 4 lives on both the slider and the text, and key 15 gives
        // hpProbability 30.
        Play.Game("1:2-2:1-3:300-4:6-5:2-6:4-7:1-8:0-9:1-10:11-11:2-12:3-13:10-14:20-15:30", newPlayer: true);
        Assert.Equal(2, Play.Find<Hero>("Hero").gunTop.FireLevel);
        Assert.Equal(4, Play.Find<Slider>("PlayerHpSlider").maxValue);
        Assert.Equal(4, Play.Find<Slider>("PlayerHpSlider").value);
        Assert.Equal("4", Play.Find<Text>("lifeText").text);
        Assert.Equal("redaiyulin", Play.Find<SpriteRenderer>("background1").sprite.name);
        Assert.NotNull(GameObject.Find("cloud"));
        Assert.Equal("plane_2", Play.Find<SpriteRenderer>("Hero").sprite.name);
        Assert.False(Play.Find<AudioSource>("GameManager").enabled);
        Assert.NotNull(GameObject.Find("PlayerGuid"));
        Assert.Equal(6, DataInfo.Instance.enemyListIndex);
        Assert.Equal(30, Spawn.Instance.hpProbability);
        Assert.Equal(3500, DataInfo.Instance.levelGold);
        Assert.Equal(GameState.Runing, Manager.gameState);
    }

    [Fact]
    public void LaterMessagesSetTheStateAndAMissingKeyKeepsTheKeysBeforeIt()
    {
        Play.Game(Play.Settings);
        // Here 6:2 sets lifeNum to 2, yet lifeText still shows "6", so this later message updates
        // the data without refreshing the life display; 7:3 pauses the game and sets timeScale to
        // 0.
        Play.Send(Play.Settings.Replace("6:6", "6:2").Replace("7:1", "7:3"));
        Assert.Equal(GameState.Pause, Manager.gameState);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(2, DataInfo.Instance.lifeNum);
        Assert.Equal("6", Play.Find<Text>("lifeText").text);
        // This message skips keys 3 to 6. Keys 1 and 2 still change bulletLevel and bulletType,
        // planeAttack keeps 300, and 7:1 does not resume the game.
        Play.Send("1:3-2:2-7:1");
        Assert.Equal(3, DataInfo.Instance.bulletLevel);
        Assert.Equal(2, DataInfo.Instance.bulletType);
        Assert.Equal(300, DataInfo.Instance.planeAttack);
        Assert.Equal(GameState.Pause, Manager.gameState);

        // Two messages before one frame: the older first, each once.
        GameObject.Find("DataInfo").SendMessage("AndroidToU3dCallBack", Play.Settings.Replace("7:1", "7:3"));
        Play.Send(Play.Settings);
        Assert.Equal(GameState.Pause, Manager.gameState);
        Host.Frame();
        Assert.Equal(GameState.Runing, Manager.gameState);
        Manager.transfromGameState(3);
        Host.Frame();
        Assert.Equal(GameState.Pause, Manager.gameState);

        Play.Game(Play.Settings.Replace("11:6", "11:7").Replace("12:2", "12:1"));
        // With 11:7 and 12:1 the level gold is 3000000000000, which overflows int, so levelGold
        // must stay a long.
        Assert.Equal(3000000000000L, DataInfo.Instance.levelGold);
    }

    [Fact]
    public void GuideIsSkippedForAReturningPlayerAndForState2()
    {
        Play.Game(Play.Settings);
        Assert.Null(GameObject.Find("PlayerGuid"));
        Assert.True(Manager.isSpawnEnemy);
        Assert.Equal("readyGo", Play.Find<AudioSource>("SoundManager").clip.name);
        // Key 7 set to 2 suppresses the guide even for a new player, and the NewPlayer preference
        // is cleared to 0.
        Play.Game(Play.Settings.Replace("7:1", "7:2"), newPlayer: true);
        Assert.Null(GameObject.Find("PlayerGuid"));
        Assert.Equal(0, PlayerPrefs.GetInt("NewPlayer"));
    }

    [Fact]
    public void EnemyTableIsReplacedAndTheBulletTableLoadedAtStart()
    {
        // Building scene 1 without Play.Game still loads the bullet table. A later null enemy
        // message leaves the single-entry enemy table in place.
        Play.Scene(1);
        Assert.Equal("bullet2", DataInfo.Instance.bulletList[1].resource);
        var dataInfo = GameObject.Find("DataInfo");
        dataInfo.SendMessage("EnemyInformation", "{\"ememyInforList\":[{\"group\":\"1\",\"hp\":\"5\"}]}");
        Assert.Equal("5", Assert.Single(DataInfo.Instance.enemyList).hp);
        dataInfo.SendMessage("EnemyInformation", null);
        Assert.Single(DataInfo.Instance.enemyList);
    }

    [Fact]
    public void TestButtonsSendTheFixedSettings()
    {
        Play.Game();
        // The click's effect is asserted only after Host.Frame. Setting groupID back to 0 in
        // between proves that testBtn2 sets it again on its own.
        Play.Click("testBtn1");
        Host.Frame();
        Assert.Equal(6, DataInfo.Instance.groupID);
        DataInfo.Instance.groupID = 0;
        Play.Click("testBtn2");
        Host.Frame();
        Assert.Equal(6, DataInfo.Instance.groupID);
        Assert.Equal(2, DataInfo.Instance.levelID);
    }

    [Fact]
    public void PlaneFiresPooledBulletsThatKillEnemies()
    {
        Play.Game(NoAwards);
        Manager.isStopSpawn = true;
        // Two seconds are 120 frames at 1/60 s. Between 4 and 5 pooled bullet clones are active,
        // all at x 0 to three decimals, which is the plane's starting column.
        Host.Run(2);
        var bullets = Play.Active("bullet1(Clone)");
        Assert.InRange(bullets.Length, 4, 5);
        Assert.All(bullets, b => Assert.Equal(0, b.transform.position.x, 3));
        Play.Spawn("enemy0", new Vector3(0, 1, 0));
        Host.Run(0.3f);
        Assert.Equal(1, Manager.smallCount);
    }

    [Fact]
    public void LaserFollowsTheGunHitsEveryStepAndHidesOnWin()
    {
        // Keys 1:3 and 2:2 select the laser, and the assertion below shows a particle start size
        // of 3 with no pooled bullets active.
        var laserSettings = NoAwards.Replace("1:1-2:1", "1:3-2:2");
        Play.Game(laserSettings);
        Manager.isStopSpawn = true;
        Host.Frame();
        var laser = GameObject.Find("Laser");
        // The laser is moved to the origin first, so the next frame has to move it back onto the
        // Gun for the assertion to pass.
        laser.transform.position = Vector3.zero;
        Host.Frame();
        Assert.Equal(GameObject.Find("Gun").transform.position, laser.transform.position);
        Assert.Equal(3, laser.GetComponentInChildren<ParticleSystem>().main.startSize);
        Assert.Empty(Play.Active("bullet1(Clone)"));
        Play.Spawn("enemy4", new Vector3(0, 2, 0));
        // The enemy4 is still alive after 1 s and dead by 1.2 s, so the laser keeps damaging it
        // frame after frame rather than on contact only.
        Host.Run(1);
        Assert.Equal(0, Manager.bigCount);
        Host.Run(0.2f);
        Assert.Equal(1, Manager.bigCount);
        // Key 7 set to 5 removes the laser within one frame.
        Play.Send(laserSettings.Replace("7:1", "7:5"));
        Host.Frame();
        Assert.Null(GameObject.Find("Laser"));
    }

    [Fact]
    public void EnemyMovesDiesOnceAndDropsItsAward()
    {
        Play.Game(Play.Settings.Replace("13:10", "13:100"));
        Manager.isStopSpawn = true;
        var enemy = Play.Spawn("enemy0", new Vector3(1.5f, 4, 0)).GetComponent<Enemy>();
        // Starting at y 4, the enemy reaches about 0.8 after 1.6 s, which is 3.2 units down at
        // roughly 2 units per second.
        Host.Run(1.6f);
        Assert.Equal(0.8, enemy.transform.position.y, 1);
        // A 299 hit leaves the enemy alive and 1 more kills it. The explicit toDie call afterwards
        // must not count a second kill: smallCount stays 1 and the score 300.
        enemy.BeHit(false, 299);
        Assert.False(enemy.isDeath);
        enemy.BeHit(false, 1);
        enemy.toDie();
        Assert.Equal(1, Manager.smallCount);
        Assert.Equal(300, Manager.score);
        Assert.Equal("dead", Play.Find<AudioSource>("SoundManager").clip.name);
        Assert.Equal(enemy.transform.position, Assert.Single(Play.Active("baozha001(Clone)")).transform.position);
        Assert.Single(Play.Active("gold(Clone)"));
        // Host destroys queued objects at the end of the frame, so the enemy compares equal to
        // null only after this frame.
        Host.Frame();
        Assert.True(enemy == null);
        Host.Run(1.5f);
        Assert.Empty(Play.Active("baozha001(Clone)"));
    }

    [Fact]
    public void DragMovesThePlaneInsideItsLimitsWithTheHpSlider()
    {
        Play.Game(Play.Settings);
        Manager.isStopSpawn = true;
        var hero = GameObject.Find("Hero").transform;
        // The hero starts at (0, -3), so a drag of (1, 1) puts it at (1, -2). The two larger drags
        // then land on the clamps at x ±1.89, y -3.6 and y 3.4.
        Play.Drag(hero.position, hero.position + new Vector3(1, 1, 0));
        Assert.Equal(1, hero.position.x, 3);
        Assert.Equal(-2, hero.position.y, 3);
        Play.Drag(hero.position, hero.position + new Vector3(-5, -5, 0));
        Assert.Equal(new Vector3(-1.89f, -3.6f, 0), hero.position);
        Play.Drag(hero.position, hero.position + new Vector3(5, 9, 0));
        Assert.Equal(new Vector3(1.89f, 3.4f, 0), hero.position);
        var slider = GameObject.Find("PlayerHpSlider").transform.position;
        // The overlay canvas places UI at screen points, so the HP slider tracks the hero's screen
        // position.
        Assert.Equal(Camera.main.WorldToScreenPoint(hero.position).x, slider.x, 2);
        Assert.Equal(Camera.main.WorldToScreenPoint(hero.position).y, slider.y, 2);
    }

    [Fact]
    public void EnemyHitsCostHpAndTheLastOneEndsTheGame()
    {
        // With 6:2 the first hit leaves 1 HP and makes the plane translucent (alpha 0.3). A hit
        // while the plane is translucent costs nothing. After 3 s the alpha is back to 1, and the
        // next hit ends the game.
        Play.Game(NoAwards.Replace("6:6", "6:2"));
        Manager.isStopSpawn = true;
        var hero = GameObject.Find("Hero");
        var enemy = Play.Spawn("enemy2", hero.transform.position).GetComponent<Enemy>();
        Host.Frame();
        Assert.Equal(1, Play.Find<Slider>("PlayerHpSlider").value);
        Assert.Equal("1", Play.Find<Text>("lifeText").text);
        Assert.True(Play.Sent("record(plane_fight-plane_beat-2)"));
        Assert.Equal("attack_dead", Play.Find<AudioSource>("SoundManager").clip.name);
        Assert.True(enemy.isDeath);
        // The camera no longer sits at (0, 0, -10) right after the hit, which the test takes as
        // the screen shake.
        Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position);
        Assert.Equal(0.3f, hero.GetComponent<SpriteRenderer>().color.a);
        Play.Spawn("enemy0", hero.transform.position);
        Host.Frame();
        Assert.Equal(1, Play.Find<Slider>("PlayerHpSlider").value);
        Host.Run(3);
        Assert.Equal(1, hero.GetComponent<SpriteRenderer>().color.a);

        Play.Spawn("enemy0", hero.transform.position);
        Host.Frame();
        Assert.Equal(GameState.Fail, Manager.gameState);
        Assert.Null(GameObject.Find("planeTail"));
        Host.Run(0.9f);
        Assert.Equal(0, Time.timeScale);
        // The game-over message is checked 0.9 s later, when timeScale has also reached 0.
        Assert.True(Play.Sent("gameOver(1:3300-2:0-3:0-4:1-5:1-6:0-7:0)"));
        Assert.Contains(AndroidJavaObject.Sent, line => line.StartsWith("currentActivity.recordPlayGameTimes("));
    }

    [Fact]
    public void AwardsGiveGoldDiamondShieldHpAndFireLevel()
    {
        Play.Game(NoAwards);
        Manager.isStopSpawn = true;
        var at = GameObject.Find("Hero").transform.position;
        void Take(AwardTypd type)
        {
            // The award type is overwritten before Host.Frame, when the award's trigger with the
            // hero fires. The level type is logged as "level_up" and every other type under its
            // own name.
            Play.Spawn("prefab/award_type_gold", at).GetComponent<Award>().awardType = type;
            Host.Frame();
            Assert.True(Play.Sent("record(event, " + (type == AwardTypd.level ? "level_up" : type.ToString()) + "_get)"));
        }
        Take(AwardTypd.gold);
        Assert.Equal(1, Manager.awardGold);
        Assert.Equal("60B", Play.Find<Text>("score").text);
        Assert.Equal(3, Play.Active("collectGold(Clone)").Length);
        Host.Run(1.2f);
        Assert.Empty(Play.Active("collectGold(Clone)"));
        Take(AwardTypd.gold);
        // StopAni clears the gold-collect effects at once, and the next gold award spawns three of
        // them again.
        UIManager.Instance.StopAni();
        Assert.Empty(Play.Active("collectGold(Clone)"));
        Take(AwardTypd.gold);
        Assert.Equal(3, Play.Active("collectGold(Clone)").Length);
        Take(AwardTypd.diamond);
        Assert.Equal(1, Manager.awardDiamond);

        // Under the shield an enemy dies on contact and HP stays at 6. After 5 s the shield is
        // gone, so the next enemy costs 1 HP. One hp award restores 6, and a second hp award does
        // not exceed 6.
        Take(AwardTypd.shield);
        Play.Spawn("enemy0", at);
        Host.Frame();
        Assert.Equal(1, Manager.smallCount);
        Assert.Equal(6, Play.Find<Slider>("PlayerHpSlider").value);
        Host.Run(5);
        Assert.Null(GameObject.Find("shield"));
        Play.Spawn("enemy0", at);
        Host.Frame();
        Take(AwardTypd.hp);
        Assert.Equal(6, Play.Find<Slider>("PlayerHpSlider").value);
        Take(AwardTypd.hp);
        Assert.Equal(6, Play.Find<Slider>("PlayerHpSlider").value);

        // A level award raises FireLevel from 1 to 2 and shows LevelTimerBg. After 10.1 s both are
        // undone.
        Take(AwardTypd.level);
        Assert.Equal(2, Play.Find<Gun>("Gun").FireLevel);
        Assert.NotNull(GameObject.Find("LevelTimerBg"));
        Host.Run(10.1f);
        Assert.Equal(1, Play.Find<Gun>("Gun").FireLevel);
        Assert.Null(GameObject.Find("LevelTimerBg"));
    }

    [Fact]
    public void ProgressFollowsPlayTimeThatPausesAndWinFliesThePlaneUp()
    {
        Play.Game(Play.Settings);
        Manager.isStopSpawn = true;
        // Halfway after 28.5 s of play, and the text rounds to 49% or 50%.
        Host.Run(28.5f);
        Assert.Equal(0.5f, Play.Find<Slider>("ProgressBar").value, 1);
        Assert.Matches("^(49|50)%$", Play.Find<Text>("progressText").text);
        // While key 7 is 3 the game time stands still, and it grows again once 7:1 is sent.
        Play.Send(Play.Settings.Replace("7:1", "7:3"));
        var time = Manager.gameTime;
        Host.Run(5);
        Assert.Equal(time, Manager.gameTime);
        Play.Send(Play.Settings);
        Host.Run(1);
        Assert.True(Manager.gameTime > time);

        // After the win message the plane holds its height for 0.9 s and has risen by 1.4 s.
        Play.Send(Play.Settings.Replace("7:1", "7:5"));
        var hero = GameObject.Find("Hero").transform;
        var y = hero.position.y;
        Host.Run(0.9f);
        Assert.Equal(y, hero.position.y);
        Host.Run(0.5f);
        Assert.True(hero.position.y > y);
    }

    [Fact]
    public void ReturnButtonPausesAndSendsTheScore()
    {
        Play.Game(Play.Settings);
        // The return button opens Popup1, pauses the game, plays its own sound and reports a zero
        // score.
        Play.Click("returnBtn");
        Assert.NotNull(GameObject.Find("Popup1"));
        Assert.Equal(GameState.Pause, Manager.gameState);
        Assert.True(Play.Find<AudioSource>("returnBtn").isPlaying);
        Assert.True(Play.Sent("startGainSpeedDialog(1:0-2:0-3:0-4:0-5:0-6:0)"));
        Assert.Contains(AndroidJavaObject.Sent, line => line.StartsWith("currentActivity.recordPlayGameTimes("));
    }

    [Fact]
    public void ReBornBringsThePlaneBackInvincible()
    {
        // With only 1 HP a single enemy ends the game, and timeScale is 0 within 1 s.
        Play.Game(NoAwards.Replace("6:6", "6:1"));
        Manager.isStopSpawn = true;
        var hero = GameObject.Find("Hero");
        Play.Spawn("enemy0", hero.transform.position);
        Host.Run(1);
        Assert.Equal(0, Time.timeScale);
        // ReBorn resumes play with the plane_1 sprite that key 1:1 selects, restores the tail and
        // grants 2 s of translucent invincibility.
        hero.SendMessage("ReBorn");
        Assert.Equal(GameState.Runing, Manager.gameState);
        Assert.Equal("plane_1", hero.GetComponent<SpriteRenderer>().sprite.name);
        Assert.NotNull(GameObject.Find("planeTail"));
        Assert.Equal(0.3f, hero.GetComponent<SpriteRenderer>().color.a);
        Play.Spawn("enemy0", hero.transform.position);
        Host.Frame();
        Assert.Equal(GameState.Runing, Manager.gameState);
        Host.Run(2.1f);
        Assert.Equal(1, hero.GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void NewPlayerGuideWaitsForTheMoveThenEndsOnTheSecondCall()
    {
        // During the guide the return button is disabled and no enemy0 appears for 3 s. A drag of
        // the hero ends the first step and starts spawning.
        Play.Game(Play.Settings, newPlayer: true);
        Host.Frame();
        Assert.True(Play.Sent("record(path_intro-key_move_plane_intro-1)"));
        Assert.False(Play.Find<Button>("returnBtn").interactable);
        Host.Run(3);
        Assert.Empty(Play.Active("enemy0(Clone)"));
        var hero = GameObject.Find("Hero").transform;
        var start = hero.position;
        Play.Drag(start, start + new Vector3(0.5f, 0, 0));
        Assert.Null(GameObject.Find("tip_girl"));
        Assert.True(Manager.isSpawnEnemy);
        Assert.Equal("readyGo", Play.Find<AudioSource>("SoundManager").clip.name);
        // Losing focus pauses the game and regaining focus resumes it.
        Host.Focus(false);
        Assert.Equal(GameState.Pause, Manager.gameState);
        Host.Focus(true);
        Assert.Equal(GameState.Runing, Manager.gameState);

        var guide = GameObject.Find("PlayerGuid");
        // The first SecondGuid call shows the luck tip and puts the hero back at its start
        // position. The second call removes the guide, re-enables the return button and reports
        // gameOverGuide(0).
        guide.SendMessage("SecondGuid");
        Assert.NotNull(GameObject.Find("tip_girl_luck"));
        Assert.Equal(start, hero.position);
        guide.SendMessage("SecondGuid");
        Assert.Null(GameObject.Find("PlayerGuid"));
        Assert.True(Play.Find<Button>("returnBtn").interactable);
        Assert.True(Play.Sent("gameOverGuide(0)"));
    }

    [Fact]
    public void SoundEffectsWaitForThePlayingClipWhilePlayAudioInterrupts()
    {
        Play.Game(Play.Settings);
        Manager.isStopSpawn = true;
        var sound = Play.Find<SoundManager>("SoundManager");
        var source = Play.Find<AudioSource>("SoundManager");
        // SetAudio does not cut off the readyGo clip that is still playing; after 1.6 s it plays
        // attack. PlayAudio switches to dead at once. With isSound off, neither call plays
        // anything.
        sound.SetAudio(1);
        Assert.Equal("readyGo", source.clip.name);
        Host.Run(1.6f);
        sound.SetAudio(1);
        Assert.Equal("attack", source.clip.name);
        sound.PlayAudio(sound.dead);
        Assert.Equal("dead", source.clip.name);
        Host.Run(1);
        DataInfo.Instance.isSound = false;
        sound.SetAudio(3);
        sound.PlayAudio(sound.attack);
        Assert.Equal("dead", source.clip.name);
        Assert.False(source.isPlaying);
    }

    [Fact]
    public void BackgroundsFollowTheGroupAndLoadBackgroundCutsAFile()
    {
        Play.Game();
        Host.Frame();
        var bg = Play.Find<bgController>("background");
        // For group 3 both background halves use xueyuan and snow replaces cloud. Every renderer
        // after the first two shows bulletSprits[2]. Group 9 adds stone and line and removes snow.
        bg.ChangeBg(3);
        Assert.Equal("xueyuan", Play.Find<SpriteRenderer>("background1").sprite.name);
        Assert.Equal("xueyuan", Play.Find<SpriteRenderer>("background2").sprite.name);
        Assert.NotNull(GameObject.Find("snow"));
        Assert.Null(GameObject.Find("cloud"));
        // After the two halves come the bullets' renderers.
        Assert.All(bg.GetComponentsInChildren<SpriteRenderer>()[2..], bullet => Assert.Same(bg.bulletSprits[2], bullet.sprite));
        bg.ChangeBg(9);
        Assert.NotNull(GameObject.Find("stone"));
        Assert.NotNull(GameObject.Find("line"));
        Assert.Null(GameObject.Find("snow"));

        var file = Path.GetTempFileName();
        // A 1080 by 3533 PNG keeps its full texture height, but the sprite uses only a
        // 160-pixel-high rect of it.
        File.WriteAllBytes(file, Play.Png(1080, 3533));
        GameObject.Find("background").SendMessage("LoadBackground", file);
        var sprite = Play.Find<SpriteRenderer>("background2").sprite;
        Assert.Equal(3533, sprite.texture.height);
        Assert.Equal(160, sprite.textureRect.height);
        File.Delete(file);
    }

    [Fact]
    public void DownloadedImageBecomesBackground2()
    {
        Play.Game();
        Host.Frame();
        Assert.Equal("xiagu", Play.Find<SpriteRenderer>("background2").sprite.name);
        // Before any server is listening, background2 shows xiagu. The listener answers exactly
        // one request with a 300 by 400 PNG, and the second Play.Game then shows that image. Port
        // 8080 must be free for Start to succeed.
        using var listener = new HttpListener();
        listener.Prefixes.Add("http://localhost:8080/my_pic/");
        listener.Start();
        listener.GetContextAsync().ContinueWith(request =>
        {
            request.Result.Response.OutputStream.Write(Play.Png(300, 400));
            request.Result.Response.Close();
        });
        Play.Game();
        Host.Frame();
        var sprite = Play.Find<SpriteRenderer>("background2").sprite;
        Assert.Equal(300, sprite.rect.width);
        Assert.Equal(400, sprite.texture.height);
    }
}
