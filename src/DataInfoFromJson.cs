/*
 * Plain serializable record types. Enemy and bullet entries hold every value as a string, so
 * callers must parse any numbers themselves. Info and BulletInfo each wrap one list of these
 * entries in a named field.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EnemyItem
{
    public string group;//组合
    public string level;
    public string grow;
    public string hp;
    public string interval;//攻击间隔
    public string shape;//形状
    public string speed;
    public string growtime;//生长时间
}

[System.Serializable]
public class Info
{
    public List<EnemyItem> ememyInforList;
}



[System.Serializable]
public class BulletItem
{
    public string grade;
    public string type;
    public string resource;//资源
}
[System.Serializable]
public class BulletInfo
{
    public List<BulletItem> bulletInforList;
}
