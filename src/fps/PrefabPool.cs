/*
 * Keeps pools of inactive GameObjects per name, filled in Start from the ArrItems entries, each
 * preloading PreloadCount copies of its prefab. Get hands out the most recently returned object or
 * instantiates a new one when the list is empty. Back deactivates an object, reparents it and
 * stores it again. CreateWithBack pairs the two through a 1.5 second Scheduler timer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fps
{
    // 对象池
    public class PrefabPool : MonoBehaviour
    {
        public PrefabPoolItem[] ArrItems;
        private Dictionary<string, GameObject> mDicPrefab = new Dictionary<string, GameObject>();
        private Dictionary<string, List<GameObject>> mDicPool = new Dictionary<string, List<GameObject>>();


        static PrefabPool _instance;

        void Awake()
        {
            _instance = this;
        }

        void Start()
        {
            // The pool is filled in Start while Instance is set in Awake, so Get before Start
            // returns null.
            Init();
        }


        void Init()
        {
            for (int i = 0; i < ArrItems.Length; i++)
            {
                PrefabPoolItem item = ArrItems[i];
                // Dictionary.Add throws if two items share a Name.
                mDicPrefab.Add(item.Name, item.Prefab);

                List<GameObject> list = new List<GameObject>();
                mDicPool.Add(item.Name, list);

                for (int j = 0; j < item.PreloadCount; j++)
                {
                    GameObject go = GameObject.Instantiate(item.Prefab);
                    go.SetActive(false);
                    go.transform.SetParent(transform);
                    list.Add(go);
                }
            }
        }

        public GameObject Get(string name)
        {
            List<GameObject> list;
            if (mDicPool.TryGetValue(name, out list))
            {
                if (list.Count > 0)
                {
                    // Takes from the end, so the last object returned is the first reused.
                    int count = list.Count - 1;
                    GameObject item = list[count];
                    list.RemoveAt(count);
                    item.SetActive(true);
                    return item;
                }
                else
                {
                    GameObject item = mDicPrefab[name];
                    // A fresh copy keeps the prefab's own active state and is not added to the
                    // list until Back is called.
                    GameObject go = GameObject.Instantiate(item);
                    go.transform.SetParent(transform);
                    return go;
                }
            }
            // Unknown names give null.
            return null;
        }

        public void Back(string name, GameObject obj)
        {
            obj.SetActive(false);
            obj.transform.SetParent(transform);
            // Rotation is reset here; position and scale are left to the caller.
            obj.transform.eulerAngles = Vector3.zero;

            List<GameObject> list;
            if (mDicPool.TryGetValue(name, out list))
            {
                list.Add(obj);
                return;
            }
            else
            {
                // For an unknown name the object stays deactivated under the pool but is not
                // stored.
                Debug.LogWarning("PrefabPool Find " + name + " Pool Failed!");
            }
        }

        public void UpdateBulletSprite(string name, Sprite sp)
        {
            List<GameObject> list;
            // Only idle pooled objects get the sprite, not ones handed out; each must have a
            // SpriteRenderer.
            if (mDicPool.TryGetValue(name, out list) && list.Count > 0)
            {
                foreach (var go in list)
                {
                    go.GetComponent<SpriteRenderer>().sprite = sp;
                }
            }
        }

        public static PrefabPool Instance { 
            get { return _instance; }
        }

        public void CreateWithBack(string name,Vector3 pos)
        {
            var go = Get(name);
            go.transform.position = pos;
            // A non-looping timer with repeat 0 runs once, so the object returns after 1.5
            // seconds.
            Singleton<Scheduler>.Instance.AddTimer(() => Back(name, go), 1.5f);
        }
    }

    // 预制体池-数据结构
    public class PrefabPoolItem : MonoBehaviour
    {
        public string Name;
        public int PreloadCount;
        public GameObject Prefab;
    }
}
