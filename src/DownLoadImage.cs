/*
 * Downloads a PNG in a coroutine, decodes it into a texture and shows it as a centre-pivoted
 * sprite on the object named background2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DownLoadImage : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(DownLoad());

    }

    IEnumerator DownLoad()
    {
        WWW wLoader = new WWW("http://localhost:8080/my_pic/1.png");
        yield return wLoader;
        // A failed download leaves the background as it is.
        if (!string.IsNullOrEmpty(wLoader.error)) yield break;
        // LoadImage resizes the 1 by 1 texture to the image's real size. Apply uploads the result
        // before the sprite is cut from the whole texture.
        Texture2D t2d = new Texture2D(1, 1);
        t2d.LoadImage(wLoader.bytes);
        t2d.Apply();
        Sprite sprite = Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), new Vector2(0.5f, 0.5f));
        GameObject.Find("background2").GetComponent<SpriteRenderer>().sprite = sprite;
    }

    void Update()
    {
        
    }
}
