/*
 * Store panel with two tabs: each tab button shows its own list and hides the other, and the close
 * button deactivates the whole panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Store : MonoBehaviour
{
    public Button buildAircraftBtn;
    public Button vipBtn;
    public Button CloseBtn;

    public GameObject vipList;
    public GameObject buildAircraftList;

    // Use this for initialization
    void Start()
    {
        // Listeners are added in Start, so each button works once this object has started.
        buildAircraftBtn.onClick.AddListener(() =>
        {
            OpenbuildAircraft();
        });

        vipBtn.onClick.AddListener(() =>
        {
            OpenVip();
        });

        CloseBtn.onClick.AddListener(() =>
        {
            CloseStore();
        });

    }

    /// <summary>
    /// Only one list is shown at a time; the other is turned off.
    /// </summary>
    void OpenbuildAircraft()
    {
        buildAircraftList.SetActive(true);
        vipList.SetActive(false);
    }

    void OpenVip()
    {
        buildAircraftList.SetActive(false);
        vipList.SetActive(true);
    }

    /// <summary>
    /// Deactivating the panel's object hides the whole store, including its buttons.
    /// </summary>
    void CloseStore()
    {
        this.gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
