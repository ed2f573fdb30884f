/*
 * Sets the main camera's orthographic size and clip planes once, in Start.
 */
using UnityEngine;

public class IngGameCameraController : MonoBehaviour
{
    void Start()
    {
        Camera.main.orthographicSize = 4.5f;
        Camera.main.nearClipPlane = 0.3f;
        Camera.main.farClipPlane = 1000;
    }
}
