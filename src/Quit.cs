/*
 * Clicking this object's collider quits the application.
 */
using UnityEngine;

public class Quit : MonoBehaviour
{
    void OnMouseUpAsButton()
    {
        Application.Quit();
    }
}
