/*
 * Exercises game rules in scene 1, loaded through Play.Game with the enemy table from enemy.json:
 * spawn timing and flags, award drops, the gold counter's unit format, the prefab pool and the
 * scheduler's timers. Host.Run advances simulated seconds, and Play.Active counts the live clones
 * by name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using fps;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RulesTests
{
    /// <summary>
    /// Reads the private enemyVariable dictionary of the Spawn singleton through reflection, keyed
    /// by enemy kind; a kind that is missing throws.
    /// </summary>
    static float Interval(int kind) => ((Dictionary<int, float>)typeof(Spawn)
        .GetField("enemyVariable", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Spawn.Instance))[kind];

    [Fact]
    public void EnemiesSpawnOnTheirRowsIntervalThatShrinksEveryGrowTime()
    {
        Play.Game(Play.Settings);
        // Within 2.1 seconds exactly one enemy0 should appear, placed inside x ±1.88 and y 4 to
        // 4.5.
        Host.Run(2.1f);
        var enemy = Assert.Single(Play.Active("enemy0(Clone)"));
        Assert.InRange(enemy.transform.position.x, -1.88f, 1.88f);
        Assert.InRange(enemy.transform.position.y, 4f, 4.5f);
        Host.Run(8);
        // After eight more seconds, the interval for kind 1 must have shrunk to 1.8, compared to
        // three decimals.
        Assert.Equal(1.8f, Interval(1), 3);
    }

    [Fact]
    public void SpawnWaitsForItsFlagsFloorsTheIntervalAndDropsAwardsByChance()
    {
        Play.Game(Play.Settings);
        // Both flags gate spawning: for three seconds with isSpawnEnemy off, then three more with
        // isStopSpawn on, no enemy may appear.
        GameManager._instance.isSpawnEnemy = false;
        Host.Run(3);
        GameManager._instance.isSpawnEnemy = true;
        GameManager._instance.isStopSpawn = true;
        Host.Run(3);
        Assert.Empty(Play.Active("enemy0(Clone)"));
        // The table's grow values are strings; setting 0.99 makes the interval shrink fast enough
        // to hit its floor of exactly 0.1 within 10.1 seconds.
        DataInfo.Instance.enemyList[12].grow = "0.99";
        GameManager._instance.isStopSpawn = false;
        Host.Run(10.1f);
        Assert.Equal(0.1f, Interval(1));

        var spawn = Spawn.Instance;
        // With gold and upgrade odds at zero and hp at 100, a dead enemy must always drop an hp
        // award; with all three at zero the type returned is 3.
        spawn.goldProbability = 0;
        spawn.upProbability = 0;
        spawn.hpProbability = 100;
        spawn.EnemyDeadCreateAward(new Vector3(5, 0, 0));
        Assert.Single(Play.Active("hp(Clone)"));
        spawn.hpProbability = 0;
        Assert.Equal(3, spawn.GetRandAwardType());
    }

    [Fact]
    public void GoldCounterShowsPickupsTimesLevelGoldInUnits()
    {
        Play.Game();
        Host.Frame();
        var text = GameObject.Find("score").GetComponent<Text>();
        var units = new List<string>();
        // The expected texts equal n × levelGold on the nth call, for example 2 × 1500000 as "3M"
        // and 6 × 100 as "600". Units step by a thousand: K, M, B, then AA and BB. Values under a
        // thousand have no unit, and 1234 appears as "1.24K", not "1.23K".
        foreach (var levelGold in new[] { 1234L, 1500000L, 1000000000L, 1000000000000L, 1000000000000000L, 100L })
        {
            DataInfo.Instance.levelGold = levelGold;
            UIManager.Instance.BoombToCollectCurrency(6, Vector3.zero, Vector3.zero);
            units.Add(text.text);
        }
        Assert.Equal(new[] { "1.24K", "3M", "3B", "4AA", "5BB", "600" }, units);
    }

    [Fact]
    public void PoolReusesTheLastReturnedObjectAndExplodesWithBack()
    {
        Play.Game();
        var pool = PrefabPool.Instance;
        Assert.Null(pool.Get("nothing"));
        var bullet = pool.Get(Constant.BULLET);
        Assert.True(bullet.activeSelf);
        bullet.transform.eulerAngles = new Vector3(0, 0, 90);
        bullet.transform.SetParent(null);
        // Back must deactivate the object, reparent it under the pool and zero its rotation, and
        // the next Get hands back that same object.
        pool.Back(Constant.BULLET, bullet);
        Assert.False(bullet.activeSelf);
        Assert.Same(pool.transform, bullet.transform.parent);
        Assert.Equal(Vector3.zero, bullet.transform.eulerAngles);
        Assert.Same(bullet, pool.Get(Constant.BULLET));

        var sprite = new Sprite();
        // The new sprite should not touch the bullet already handed out; only the next one taken
        // from the pool carries it.
        pool.UpdateBulletSprite(Constant.BULLET, sprite);
        Assert.NotSame(sprite, bullet.GetComponent<SpriteRenderer>().sprite);
        var pooled = pool.Get(Constant.BULLET);
        Assert.Same(sprite, pooled.GetComponent<SpriteRenderer>().sprite);
        for (int i = 0; i < 9; i++) pool.Get(Constant.BULLET);
        var made = pool.Get(Constant.BULLET);
        // The eleventh bullet taken after the update is still parented to the pool but has no
        // sprite, and Back with an unknown name still deactivates it.
        Assert.Same(pool.transform, made.transform.parent);
        Assert.Null(made.GetComponent<SpriteRenderer>().sprite);
        pool.Back("nothing", made);
        Assert.False(made.activeSelf);

        // Each effect appears at the given position and must be gone within 1.6 seconds.
        pool.CreateWithBack(Constant.BAOZHA, new Vector3(1, 2, 0));
        pool.CreateWithBack(Constant.COLLECTGOLD, new Vector3(3, 3, 0));
        Assert.Equal(new Vector3(1, 2, 0), Assert.Single(Play.Active("baozha001(Clone)")).transform.position);
        Assert.Equal(new Vector3(3, 3, 0), Assert.Single(Play.Active("collectGold(Clone)")).transform.position);
        Host.Run(1.6f);
        Assert.Empty(Play.Active("baozha001(Clone)"));
        Assert.Empty(Play.Active("collectGold(Clone)"));
    }

    [Fact]
    public void SchedulerRunsOnceRepeatsLoopsAndUnregisters()
    {
        Play.Game();
        var scheduler = Singleton<Scheduler>.Instance;
        int once = 0, thrice = 0, loops = 0, beats = 0;
        Action loop = () => loops++;
        Action beat = () => beats++;
        // Over 3.05 seconds, the single timer fires once, the counted one three times and the
        // looping one five or six times at 0.5 seconds. The heartbeat fires two or three times;
        // the ranges allow for frame timing.
        scheduler.AddTimer(() => once++, 0.5f);
        scheduler.AddTimer(() => thrice++, 0.5f, false, 3);
        scheduler.AddTimer(loop, 0.5f, true);
        scheduler.InitheartbeatSeconds(beat);
        Host.Run(3.05f);
        Assert.Equal(1, once);
        Assert.Equal(3, thrice);
        Assert.InRange(loops, 5, 6);
        Assert.InRange(beats, 2, 3);
        // Unregistering by the same delegate must stop both the loop and the heartbeat, so their
        // counts stay put for two more seconds.
        scheduler.UnRegTimer(loop);
        scheduler.UnRegTimer(beat);
        Host.Run(2);
        Assert.InRange(loops, 5, 6);
        Assert.InRange(beats, 2, 3);
    }
}
