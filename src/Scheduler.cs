using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 调度器
/// </summary>
public class Scheduler : Singleton<Scheduler>
{
    List<TimerItem> allAction = new List<TimerItem>();

    /// <summary>
    /// A looping timer that fires every 1 second until unregistered.
    /// </summary>
    public void InitheartbeatSeconds(Action action)
    {
        AddTimer(action, 1, true);
    }

    #region 计时器
    /// <summary>
    /// 添加计时器
    /// </summary>
    /// <param name="action">执行方法</param>
    /// <param name="delay">执行此方法间隔</param>
    public void AddTimer(Action action, float delay, bool loop = false, int repeat = 0)
    {
        var obj = new TimerItem();
        obj.action = action;
        obj.loop = loop;
        obj.repeat = repeat;
        obj.timer = delay;
        obj.interval = delay;
        allAction.Add(obj);
    }

    /// <summary>
    /// 注销这个方法里面所有的action
    /// </summary>
    /// <param name="a"></param>
    public void UnRegTimer(Action a)
    {
        int len = allAction.Count;
        for (int i = len - 1; i >= 0; i--)
        {
            if (allAction[i].action == a)
            {
                allAction.RemoveAt(i);
            }
        }

    }

    /// <summary>
    /// Scheduler is created with new, not as a component, so this runs only when some caller
    /// invokes it each frame.
    /// </summary>
    public void Update()
    {
        int len = allAction.Count;
        if (len > 0)
        {
            // Walks backwards so removing this entry never shifts one not yet visited. Timers added
            // by a callback land at the end and are not run this frame.
            for (int i = len - 1; i >= 0; i--)
            {
                TimerItem item = allAction[i];

                item.timer -= Time.deltaTime;
                if (item.timer <= 0)
                {
                    // Resets to the full interval, so any overshoot past zero is dropped rather
                    // than carried over.
                    item.timer = item.interval;
                    if (item.loop) //默认一直执行,只要不停止脚本
                    {
                        if (item.action != null)
                            item.action.Invoke();
                    }
                    else
                    {
                        if (item.repeat > 0) //更具你传的参数判断执行次数
                        {
                            item.repeat--;
                            if (item.action != null)
                                item.action.Invoke();
                            if (item.repeat == 0)
                            {
                                // By entry, not index: the callback may have unregistered it already.
                                allAction.Remove(item);
                            }
                        }
                        else
                        {
                            // Removed before invoking, so the callback may add a new timer without
                            // this entry firing again.
                            allAction.Remove(item);
                            if (item.action != null)
                                item.action.Invoke();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 计时器的结构
    /// </summary>
    class TimerItem
    {
        public Action action;             //方法
        public float interval;            //时间间隔
        public float timer;               //计时器
        public bool loop;                 //是否一直执行
        public int repeat;                //次数
    }

    #endregion
}

/// <summary>
/// 创建一个单例模式
/// </summary>
/// <typeparam name="T"></typeparam>
public class Singleton<T> where T : class, new()
{
    private static T _instance;
    private static readonly object _lock = new object();

    /// <summary>
    /// 创建单例模式
    /// </summary>
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new T();
                    }
                }
            }
            return _instance;
        }
    }
}
