/// <summary>
/// 游戏状态
/// </summary>
public enum GameState
{
    /// <summary>
    /// Numbering starts at 1, so the default value 0 is not a named state.
    /// </summary>
    Runing=1,  // 正常运行
    Quit,  // 退出游戏
    Pause, // 游戏暂停
    Restart, // 重新开始
    Win,    // 胜利
    Fail   // 失败
}

/// <summary>
/// 敌人类型
/// </summary>
public enum EnemyType
{
    /// <summary>
    /// Values are positional; inserting a member renumbers every member after it.
    /// </summary>
    smallEnemy1 = 0,
    smallEnemy2,
    middleEnemy1,
    middleEnemy2,
    bigEnemy1,
    bigEnemy2
}

/// <summary>
/// 奖励类型
/// </summary>
public enum AwardTypd
{
    gold = 0,
    diamond = 1,
    shield = 2,
    hp = 3,
    level = 4
}
