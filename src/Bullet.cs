using fps;
using UnityEngine;

/// <summary>
/// The plane's bullet, taken from the PrefabPool. It flies up at DataInfo.bulletSpeed and goes back
/// to the pool when it hits an enemy or leaves the screen.
/// </summary>
public class Bullet : MonoBehaviour
{
    void Update()
    {
        transform.Translate(Vector3.up * DataInfo.Instance.bulletSpeed * Time.deltaTime);
        if (transform.position.y > 5f)
        {
            PrefabPool.Instance.Back(Constant.BULLET, gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Enemy" && !collider.GetComponent<Enemy>().isDeath)
        {
            collider.GetComponent<Enemy>().BeHit(false, DataInfo.Instance.planeAttack);
            PrefabPool.Instance.Back(Constant.BULLET, gameObject);
        }
    }
}
