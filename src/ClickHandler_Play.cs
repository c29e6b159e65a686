using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class ClickHandler_Play : MonoBehaviour {

    public Button returnBtn;
    public GameObject Popup1;

    // Use this for initialization
    void Start () {
        // This only shows the popup. Nothing is paused here.
        returnBtn.onClick.AddListener(() =>
        {
            ReturnPopUp();
        });
    }
    void ReturnPopUp()
    {
        Popup1.SetActive(true);
    }

    // Update is called once per frame
    void Update () {
		
	}
}
