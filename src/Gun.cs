using fps;
using UnityEngine;

/// <summary>
/// The plane's gun: planeAttackSpeed shots a second, FireLevel bullets side by side a shot. With
/// bulletType 2 it drives its Laser instead of bullets.
/// </summary>
public class Gun : MonoBehaviour
{
    public int FireLevel = 1;//火力等级
    public Laser laser;
    private bool isFire;
    private float timer;

    void Update()
    {
        if (!isFire)
        {
            return;
        }
        if (DataInfo.Instance.bulletType == 2)
        {
            // The laser is resized every frame, so a FireLevel change applies while it is on.
            laser.SetLaserSize(FireLevel);
            return;
        }
        timer += Time.deltaTime;
        if (timer >= 1 / DataInfo.Instance.planeAttackSpeed)
        {
            // The timer is reset to zero rather than reduced, so time past the interval is
            // dropped.
            timer = 0;
            for (int i = 0; i < FireLevel; i++)
            {
                GameObject bullet = PrefabPool.Instance.Get(Constant.BULLET);
                // Bullets are 0.2 apart and centred on the gun. FireLevel 3 gives offsets -0.2, 0
                // and 0.2; FireLevel 2 gives -0.1 and 0.1.
                bullet.transform.position = transform.position + new Vector3((i - (FireLevel - 1) / 2f) * 0.2f, 0, 0);
            }
        }
    }

    public void openFire()
    {
        isFire = true;
        timer = 0;
        if (DataInfo.Instance.bulletType == 2)
        {
            laser.gameObject.SetActive(true);
            laser.SetTarget(transform);
            laser.SetLaserSize(FireLevel);
            laser.LaserAttack = DataInfo.Instance.planeAttack;
        }
    }

    public void stopFire()
    {
        isFire = false;
        laser.gameObject.SetActive(false);
    }
}
