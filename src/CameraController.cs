/*
 * Routes left-mouse presses and releases to any Click component under the pointer, found with a 2D
 * point raycast, and sets the main camera's orthographic size from the screen aspect on wake. A
 * press calls ClickDown. A release calls DoubleClick when the same Click was last released 0.3
 * seconds or less earlier, and ClickUp otherwise. The last released item and its time persist
 * across frames.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{

    // Components
    private Camera camera;

    //double click
    private Vector2 worldPoint;
    private RaycastHit2D hit;
    private Click clickItem;
    private Click previusClick;
    private float lastClick;

    //Default Camera Properties
    [SerializeField]
    private float defaultOrthographicSize;
    private float height;
    private float width;
    private float targetZoom;
    private float defaultZoomOut;
    [SerializeField]
    private float defaultAspect9_16;
    [SerializeField]
    private float defaultAspect9_18;
    void Awake()
    {
        camera =Camera.main;
        SetDefaultCameraZoom();
    }
    private void LateUpdate()
    {
        ChekMouse();
    }
    private void ChekMouse()
    {
        if (Input.GetMouseButtonDown(0))
        {
            worldPoint = camera.ScreenToWorldPoint(Input.mousePosition);
            // A zero direction makes the raycast test only the colliders at the point itself.
            hit = Physics2D.Raycast(worldPoint, Vector2.zero);
            if (hit.collider != null)
            {
                clickItem = hit.transform.GetComponent<Click>();
                if (clickItem != null)
                    clickItem.ClickDown(true);
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            worldPoint = camera.ScreenToWorldPoint(Input.mousePosition);
            hit = Physics2D.Raycast(worldPoint, Vector2.zero);
            if (hit.collider != null)
            {
                clickItem = hit.transform.GetComponent<Click>();
                if (clickItem != null)
                {
                    // Example: releases at 1.00 and 1.25 seconds on one item give DoubleClick, and
                    // a release on it at 1.70 gives ClickUp.
                    if (previusClick == clickItem && Time.time - lastClick <= .3f)
                        clickItem.DoubleClick();
                    else
                        clickItem.ClickUp();
                    previusClick = clickItem;
                    lastClick = Time.time;
                }
            }
        }
    }
   
    void SetDefaultCameraZoom()
    {
        float aspect = ((float)Screen.height / Screen.width);
        // Uses whichever ratio is nearer to height over width; 1080 by 2160 gives 2.0, so the 18:9
        // size is used.
        if (Mathf.Abs(aspect - (16f / 9f)) < Mathf.Abs(aspect - (18f / 9f)))
            Camera.main.orthographicSize = defaultAspect9_16;
        else
            Camera.main.orthographicSize = defaultAspect9_18;
    }

    public interface Click
    {
        void ClickDown(bool _click = false);
        void ClickUp();
        void DoubleClick();
    }
}
