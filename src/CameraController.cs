/*
 * The farm map's camera. A drag scrolls the map (Scrolling while the finger moves, isMoving while
 * the camera still glides after it), kept inside the map's bounds; while an item is being placed
 * (MapEngine's STATE_BUY) a drag moves the item instead and the map stays. moveCameraToDest glides the
 * camera to an object over frames (moveCamera meanwhile) and then hands the tap on to the item
 * view that was clicked, and the first deal's seller help on to its page. It also holds the map's
 * water sound and loading screen.
 */
using System.Collections;
using IsoTools;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraController : Singleton<CameraController>
{
    public static bool Scrolling;
    public static bool isMoving;
    public static bool moveCamera;
    public static bool moveCameraTouchEnabled;
    // The item view whose tap waits for the camera to arrive.
    public static MapItemView clickedItemView;

    public GameObject loadingGame;
    public AudioSource waterAudio;
    // The zoom the map is seen at normally.
    public float normalSize = 6f;
    public float moveSpeed = 12f;
    // Screen pixels a press must move before it counts as a drag.
    public float dragThreshold = 10f;

    private Vector3 lastMousePosition;
    private Vector3 pressPosition;
    private Vector3 velocity;
    private bool dragging;
    private Coroutine moveRoutine;

    public static Camera mainCamera
    {
        get { return Instance != null ? Instance.GetComponent<Camera>() : null; }
    }

    // The map's bounds in world space: the corners of its iso tiles.
    public static float MapMinX
    {
        get { return IsoWorld.Instance.IsoToScreen(new Vector3(0f, MapInfo.MAP_SIZE, 0f)).x; }
    }

    public static float MapMaxX
    {
        get { return IsoWorld.Instance.IsoToScreen(new Vector3(MapInfo.MAP_SIZE, 0f, 0f)).x; }
    }

    public static float MapMinY
    {
        get { return IsoWorld.Instance.IsoToScreen(Vector3.zero).y; }
    }

    public static float MapMaxY
    {
        get { return IsoWorld.Instance.IsoToScreen(new Vector3(MapInfo.MAP_SIZE, MapInfo.MAP_SIZE, 0f)).y; }
    }

    void Update()
    {
        Vector3 mouse = Input.mousePosition;
        if (Input.GetMouseButtonDown(0) && !UIManager.isUIActive && !moveCamera && MapEngine.Instance.MapMode != MapEngine.MAP_MODE.STATE_BUY)
        {
            dragging = true;
            pressPosition = mouse;
            lastMousePosition = mouse;
            velocity = Vector3.zero;
        }
        else if (dragging && Input.GetMouseButton(0))
        {
            if (!Scrolling && Vector3.Distance(mouse, pressPosition) > dragThreshold)
            {
                Scrolling = true;
            }
            if (Scrolling)
            {
                // The map follows the finger: world units per screen pixel from the zoom.
                float unitsPerPixel = 2f * mainCamera.orthographicSize / Screen.height;
                Vector3 delta = (lastMousePosition - mouse) * unitsPerPixel;
                delta.z = 0f;
                setPosition(transform.position + delta);
                velocity = Time.deltaTime > 0f ? delta / Time.deltaTime : Vector3.zero;
            }
            lastMousePosition = mouse;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // Scrolling stays set for the release frame, so the release does not count as a tap.
            dragging = false;
        }
        else
        {
            dragging = false;
            Scrolling = false;
        }

        if (!dragging && !moveCamera && velocity.sqrMagnitude > 0.01f)
        {
            setPosition(transform.position + velocity * Time.deltaTime);
            velocity = Vector3.Lerp(velocity, Vector3.zero, 5f * Time.deltaTime);
            isMoving = true;
        }
        else
        {
            isMoving = false;
        }
    }

    private void setPosition(Vector3 position)
    {
        position.x = Mathf.Clamp(position.x, MapMinX, MapMaxX);
        position.y = Mathf.Clamp(position.y, MapMinY, MapMaxY);
        transform.position = position;
    }

    public static void moveCameraToDest(GameObject dest)
    {
        moveCameraToDest(dest, false);
    }

    // Glides the camera to dest; with zoomOut it also returns to the normal zoom on the way.
    public static void moveCameraToDest(GameObject dest, bool zoomOut)
    {
        if (Instance.moveRoutine != null)
        {
            Instance.StopCoroutine(Instance.moveRoutine);
        }
        Instance.moveRoutine = Instance.StartCoroutine(Instance.moveTo(dest.transform.position, zoomOut));
    }

    private IEnumerator moveTo(Vector3 target, bool zoomOut)
    {
        moveCamera = true;
        velocity = Vector3.zero;
        if (zoomOut)
        {
            StartCoroutine(zoomOutCam());
        }
        target.z = transform.position.z;
        do
        {
            transform.position = Vector3.MoveTowards(transform.position, target, moveSpeed * Time.deltaTime);
            yield return null;
        }
        while (transform.position != target);
        moveCamera = false;
        moveRoutine = null;

        MapItemView view = clickedItemView;
        clickedItemView = null;
        if (view != null)
        {
            view.CustomMouseUp();
        }
        // The first deal's seller, now in view, introduces himself.
        if (SellerManagement.isShowingSellerHelp)
        {
            UIManager.ShowPage(UI_PAGES_ID.SellerHelp);
        }
    }

    // Zooms the camera back out to the normal zoom over half a second.
    public IEnumerator zoomOutCam()
    {
        Camera cam = mainCamera;
        float startSize = cam.orthographicSize;
        float elapsed = 0f;
        while (elapsed < 0.5f)
        {
            elapsed += Time.deltaTime;
            cam.orthographicSize = Mathf.Lerp(startSize, normalSize, elapsed / 0.5f);
            yield return null;
        }
    }

    // The water plays with the music: muted when the music is off.
    public void muteWaterAudio(bool musicOn)
    {
        waterAudio.mute = !musicOn;
    }
}
