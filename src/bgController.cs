/*
 * Changes the scene look for each enemy group. Start loads five background sprites and collects
 * the bullet renderers. ChangeBg then picks one background and the bullet sprite at the same
 * index, applies them, and enables only the effect objects tied to that background. LoadBackground
 * instead reads an image file from disk into the second background.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
public class bgController : MonoBehaviour {
    public Transform background1;
    public Transform background2;
    public GameObject snow;
    public GameObject cloud;
    public GameObject stone;
    public GameObject line;
    public GameObject bullet1;
    public GameObject bullet2;
    public GameObject bullet4;
    public List<Sprite> bulletSprits;
    private SpriteRenderer spr1;
    private SpriteRenderer spr2;
    /// <summary>
    /// Filled in the fixed order of the name array in Start, so an index here also selects the
    /// bulletSprits entry at the same position.
    /// </summary>
    private List<Sprite> bgSprites = new List<Sprite>();
    private List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();
    // Use this for initialization
    void Start () {
        spr1 = background1.GetComponent<SpriteRenderer>();
        spr2 = background2.GetComponent<SpriteRenderer>();
        // Only the first renderer under bullet1 is taken, while every renderer under bullet2 and
        // bullet4 is added.
        SpriteRenderer spd = bullet1.GetComponentInChildren<SpriteRenderer>();
        spriteRenderers.Add(spd);
        SpriteRenderer[] spdCls2 = bullet2.GetComponentsInChildren<SpriteRenderer>();
        SpriteRenderer[] spdCls4 = bullet4.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < spdCls2.Length; i++)
        {
            spriteRenderers.Add(spdCls2[i]);
        }
        for (int i = 0; i < spdCls4.Length; i++)
        {
            spriteRenderers.Add(spdCls4[i]);
        }
        string[] str = new string[] { "xiagu", "redaiyulin", "xueyuan", "xingkong", "moku" };
        for (int i = 0; i < str.Length; i++)
        {
            bgSprites.Add(Resources.Load<Sprite>(str[i]));
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ChangeBg(int groupID)//改变背景
    {
        // The count is five once Start has run, so before Start this method does nothing.
        if (bgSprites.Count > 4)
        {
                // Groups cycle every five: group 1 gives index 0, group 5 gives index 4, and group
                // 6 wraps back to 0.
                int index = (groupID - 1) % 5;
                ReplaceSprite(bgSprites[index], bulletSprits[index]);

            // Each call switches off the last background's effects before switching on its own.
            cloud.SetActive(false);
            snow.SetActive(false);
            stone.SetActive(false);
            line.SetActive(false);
            if (bgSprites[index].name == "xiagu" || bgSprites[index].name == "redaiyulin"|| bgSprites[index].name == "moku")
            {
                cloud.SetActive(true);
            }else if (bgSprites[index].name == "xueyuan")
            {
                snow.SetActive(true);
            }
            else if (bgSprites[index].name == "xingkong")
            {
                stone.SetActive(true);
                line.SetActive(true);
            }
        }
      
    }


    private void ReplaceSprite(Sprite sp1,Sprite sp2)
    {
        //上下两块背景
        spr1.sprite = sp1;
        spr2.sprite = sp1;
        //子弹
        for (int i = 0; i < spriteRenderers.Count; i++)
        {
            spriteRenderers[i].sprite = sp2;
        }
    }
public void LoadBackground(string str)
    {
        LoadBgImage( str);
    }
    private void LoadBgImage(string str)
    {
        byte[] bytes = File.ReadAllBytes(str);
        // LoadImage resizes the texture to the decoded image, so this starting size is replaced.
        Texture2D  t2d = new Texture2D(1080, 3533);
        t2d.LoadImage(bytes);
        t2d.Apply();

        // Uses background1's current texture rect, so the region cut from the loaded image matches
        // that sprite's size rather than the file's.
        Sprite spd = Sprite.Create(t2d, spr1.sprite.textureRect, new Vector2(0.5f, 0.5f));
        GameObject.Find("background2").GetComponent<SpriteRenderer>().sprite = spd;
        
    }


    
}
