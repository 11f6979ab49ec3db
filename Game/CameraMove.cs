/*
 * Drags the view: while the left button is held, the camera shifts by the world distance the
 * pointer moved since the last frame, unless isMove is off.
 */
using UnityEngine;

/// <summary>
/// 拖动画面移动摄像机；界面弹出时关掉（isMove = false）
/// </summary>
public class CameraMove : MonoBehaviour
{
    public bool isMove = true;

    private Vector3 last;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            last = Input.mousePosition;
        }
        else if (isMove && Input.GetMouseButton(0))
        {
            Vector3 from = Camera.main.ScreenToWorldPoint(last);
            Vector3 to = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Subtracting keeps the grabbed world point under the pointer.
            transform.position -= to - from;
            last = Input.mousePosition;
        }
    }
}
