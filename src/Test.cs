/*
 * Two buttons feed DataInfo the same sample settings message, the same way a real message arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour
{

    public Button button1;
    public Button button2;   // Use this for initialization
    void Start()
    {
        button1.onClick.AddListener(() =>
        {
            TestStart1();
        });
        button2.onClick.AddListener(() =>
        {
            TestStart2();
        });
    }

    void TestStart2()
    {
        // The message sets group 11 to 6 and level 12 to 2, so the level lookup and levelGold use
        // group 6, level 2.
        DataInfo.Instance.AndroidToU3dCallBack(@"1:1-2:1-3:300-4:6-5:1-6:6-7:1-8:1-9:1-10:11-11:6-12:2-13:10-14:20-15:20");
    }
    void TestStart1()
    {
        DataInfo.Instance.AndroidToU3dCallBack(@"1:1-2:1-3:300-4:6-5:1-6:6-7:1-8:1-9:1-10:11-11:6-12:2-13:10-14:20-15:20");

    }
    // Update is called once per frame
    void Update()
    {

    }


}
