using UnityEngine;

/// <summary>
/// A dropped award. It falls slowly and the plane picks it up (Hero.OnTriggerEnter2D).
/// </summary>
public class Award : MonoBehaviour
{
    public AwardTypd awardType;
    public float speed = 1;

    void Update()
    {
        transform.Translate(Vector3.down * speed * Time.deltaTime);
        if (transform.position.y < -5f)
        {
            Destroy(gameObject);
        }
    }
}
