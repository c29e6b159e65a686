/*
 * Wires the menu buttons in Start: the store button activates the store object, and the play
 * button loads the scene at build index 1.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ClickHandler : MonoBehaviour {
    public Button compositeBtn;
    public Button storeBtn;
    public Button PlayGameBtn;
    public GameObject store;

    // Use this for initialization
    void Start()
    {
        storeBtn.onClick.AddListener(() =>
        {
            OpenStore();
            });
        PlayGameBtn.onClick.AddListener(() =>
        {
            PlayGame();
        });
    }
    void OpenStore()
    {
        store.SetActive(true);
    }
    void PlayGame()
    {
        // The scene is chosen by build index, so which scene opens depends on the scene order in
        // the build settings.
        SceneManager.LoadScene(1);

    }

    // Update is called once per frame
    void Update () {
		
	}
}
