/*
 * The camera on a friend's map. A drag scrolls the map, kept inside the same map bounds as the
 * player's own map.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class FriendsCameraController : Singleton<FriendsCameraController>
{
    // Screen pixels a press must move before it counts as a drag.
    public float dragThreshold = 10f;

    private Vector3 lastMousePosition;
    private Vector3 pressPosition;
    private bool dragging;
    private bool scrolling;

    public static Camera mainCamera
    {
        get { return Instance != null ? Instance.GetComponent<Camera>() : null; }
    }

    void Update()
    {
        Vector3 mouse = Input.mousePosition;
        if (Input.GetMouseButtonDown(0) && !UIManager.isUIActive)
        {
            dragging = true;
            scrolling = false;
            pressPosition = mouse;
            lastMousePosition = mouse;
        }
        else if (dragging && Input.GetMouseButton(0))
        {
            if (!scrolling && Vector3.Distance(mouse, pressPosition) > dragThreshold)
            {
                scrolling = true;
            }
            if (scrolling)
            {
                float unitsPerPixel = 2f * mainCamera.orthographicSize / Screen.height;
                Vector3 position = transform.position + (lastMousePosition - mouse) * unitsPerPixel;
                position.x = Mathf.Clamp(position.x, CameraController.MapMinX, CameraController.MapMaxX);
                position.y = Mathf.Clamp(position.y, CameraController.MapMinY, CameraController.MapMaxY);
                position.z = transform.position.z;
                transform.position = position;
            }
            lastMousePosition = mouse;
        }
        else
        {
            dragging = false;
        }
    }
}
