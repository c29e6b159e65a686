using fps;
using UnityEngine;

/// <summary>
/// An enemy of one kind. Its row in DataInfo's enemy table is enemyListIndex + (int)type, the row
/// Spawn reads for that kind: it gives the hp, the speed and the score of a kill.
/// </summary>
public class Enemy : MonoBehaviour
{
    public EnemyType type;
    [HideInInspector]
    public bool isDeath;
    private float hp;
    private float maxHp;
    private float speed;

    void Start()
    {
        EnemyItem item = DataInfo.Instance.enemyList[DataInfo.Instance.enemyListIndex + (int)type];
        maxHp = System.Convert.ToSingle(item.hp);
        hp = maxHp;
        speed = System.Convert.ToSingle(item.speed);
    }

    void Update()
    {
        transform.Translate(Vector3.down * speed * Time.deltaTime);
        //飞出屏幕
        if (transform.position.y < -5f)
        {
            Destroy(gameObject);
        }
    }

    public void BeHit(bool isLaser, float attack)
    {
        hp -= attack;
        if (hp <= 0)
        {
            toDie();
        }
    }

    public void toDie()
    {
        if (isDeath)
        {
            return;
        }
        isDeath = true;
        if (type == EnemyType.smallEnemy1 || type == EnemyType.smallEnemy2)
        {
            GameManager._instance.smallCount++;
        }
        else if (type == EnemyType.middleEnemy1 || type == EnemyType.middleEnemy2)
        {
            GameManager._instance.middleCount++;
        }
        else
        {
            GameManager._instance.bigCount++;
        }
        GameManager._instance.score += (int)maxHp;
        GameObject.Find("SoundManager").GetComponent<SoundManager>().SetAudio(2);
        PrefabPool.Instance.CreateWithBack(Constant.BAOZHA, transform.position);
        Spawn.Instance.EnemyDeadCreateAward(transform.position);
        Destroy(gameObject);
    }
}
