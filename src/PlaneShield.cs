/*
 * On a trigger touch, kills any object tagged Enemy that is not already dead.
 */
using UnityEngine;

public class PlaneShield : MonoBehaviour
{

    void Start()
    {
    }


    void Update()
    {
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Enemy")
        {
            if (!other.GetComponent<Enemy>().isDeath)
            {
                other.GetComponent<Enemy>().toDie();
            }

        }
    }
}
