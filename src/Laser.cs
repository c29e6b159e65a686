/*
 * Keeps a laser object on a target transform each frame and damages the enemies it overlaps.
 * Damage is applied on every physics update while an enemy stays inside the trigger, not once per
 * contact, so total damage grows with contact time. The object deactivates itself once the game
 * state becomes Win or Fail.
 */
using UnityEngine;

public class Laser : MonoBehaviour {
    private Transform target;//激光跟随的目标
    private ParticleSystem partical;
    private float laserAttack;//激光子弹伤害
    //子弹攻击力
    public float LaserAttack
    {
        get
        {
            return laserAttack;
        }
        set
        {
            laserAttack = value;
        }
    }
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (target!=null)
        {
            //跟随目标的位置 
            transform.position = target.position;
        }
        if (GameManager._instance.gameState == GameState.Win|| GameManager._instance.gameState == GameState.Fail)
        {
            gameObject.SetActive(false);
        }

    }
    //碰撞检测
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Enemy")
        {
        }
    }

    //碰撞检测
    void OnTriggerStay2D(Collider2D collision)
    {
        // Enemies already flagged dead are skipped, so a dying enemy takes no further hits.
        if (collision.tag == "Enemy" && !collision.GetComponent<Enemy>().isDeath)
        {
            collision.GetComponent<Enemy>().BeHit(true, laserAttack);
            Debug.Log("激光攻击力测试：" + laserAttack + "  ;" + name);
        }
    }

    //更换跟随激光束目标
    public void SetTarget(Transform tran)
    {
        target = tran;
    }

    public void SetLaserSize(float value)
    {
        // The child particle system is looked up on the first call and then kept, so later calls
        // reuse it.
        if (partical == null) partical = transform.GetComponentInChildren<ParticleSystem>();
        var main = partical.main;
        main.startSize = value;

    }
}
