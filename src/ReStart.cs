/*
 * Clicking this object's collider reloads the scene at build index 0.
 */
using UnityEngine;

public class ReStart : MonoBehaviour
{
    void OnMouseUpAsButton()
    {
        Application.LoadLevel(0);
    }
}
