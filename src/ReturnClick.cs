using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On button click, plays the click sound if sound is on, pauses the game, and passes the results
/// to the current Android activity's startGainSpeedDialog. The results are key:value pairs joined
/// by '-', the same form DataInfo reads. It then reports the play time through GameManager.
/// </summary>
public class ReturnClick : MonoBehaviour
{
    bool isPlayClickAudio = true;

    void Start() 
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            ReturnBtn();
        });
    }

    void ReturnBtn()
    {
        if (isPlayClickAudio)
        {
            if (DataInfo.Instance.isSound)
            {
                GetComponent<AudioSource>().Play();
            }
        }
        else 
        {
            isPlayClickAudio = true;
        }
        // The game is paused before the results are sent.
        GameManager._instance.transfromGameState((int)GameState.Pause);
        // Keys 1-6 carry score, gold, diamonds and the small, middle and big counts, for example
        // "1:120-2:30-3:0-4:5-5:2-6:1".
        string score = "1:" + GameManager._instance.score + "-2:" + GameManager._instance.awardGold + "-3:" + 
            GameManager._instance.awardDiamond + "-4:" + GameManager._instance.smallCount + "-5:" + GameManager._instance.middleCount +
            "-6:" + GameManager._instance.bigCount;
        AndroidJavaClass  jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("startGainSpeedDialog", score);

        GameManager._instance.SendToAndroid_U2A("recordPlayGameTimes", GameManager._instance.gameTime);


    }
}
