/*
 * Pinch zoom for the main camera. When a second touch begins it records the distance between the
 * fingers. On each frame while two fingers stay down, it lowers the orthographic size as they
 * spread and raises it as they pinch, clamped to the range 16 to 30. The gesture ends when the
 * second finger lifts.
 */
using UnityEngine;

public class TouchTest : MonoBehaviour
{
    private Camera mainCamera;
    private float lastDistance = 0;
    private float twoTouchDistance = 0;
    private Vector2 firstTouch = Vector3.zero;
    private Vector2 secondTouch = Vector3.zero;
    private bool isTwoTouch = false;
    public float changeScaleDistance;

    void Start()
    {
        mainCamera = Camera.main;
    }

    void Update()
    {
        if (Input.touchCount > 1)
        {
            // The baseline distance is taken as the second finger lands, so the first zoom step
            // compares against that distance and not a stale one.
            if (Input.GetTouch(1).phase == TouchPhase.Began)
            {
                isTwoTouch = true;
                firstTouch = Input.touches[0].position;
                secondTouch = Input.touches[1].position;
                lastDistance = Vector2.Distance(firstTouch, secondTouch);

            }

            if (isTwoTouch)
            {
                firstTouch = Input.touches[0].position;
                secondTouch = Input.touches[1].position;
                twoTouchDistance = Vector2.Distance(firstTouch, secondTouch);

                // The change in distance is scaled by deltaTime; fingers moving 120 px further
                // apart during a 1/60 s frame give 2, so a size of 20 becomes 18.
                changeScaleDistance = (twoTouchDistance - lastDistance) * Time.deltaTime;
                float newOrthographicalSize = mainCamera.orthographicSize - changeScaleDistance;
                mainCamera.orthographicSize = Mathf.Clamp(newOrthographicalSize, 16, 30);
                // The current distance becomes the baseline for the next frame, so each frame
                // zooms only by that frame's change.
                lastDistance = twoTouchDistance;
            }
            if (Input.GetTouch(1).phase == TouchPhase.Ended)
            {
                isTwoTouch = false;
                firstTouch = Vector3.zero;
                secondTouch = Vector3.zero;
            }
        }
    }
}
