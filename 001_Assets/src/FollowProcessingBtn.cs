/*
 * Keeps a button 120 units above a processing model on the GUI canvas each frame, destroying
 * itself when the model or its GameObject is gone.
 */
using Hotfix;
using UnityEngine;
using UnityEngine.UI;

public partial class FollowProcessingBtn : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        InitBtn();
    }

    // Update is called once per frame
    void Update()
    {
        if (processingmodel!=null)
        {
            if (processingmodel.gameObject == null)
            {
                Destroy(gameObject);
                return;
            }

            Vector2 moveBtn;
            moveBtn = Camera.main.WorldToScreenPoint(processingmodel.gameObject.transform.position);
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(
                Model.IO.gui.transform as RectTransform, moveBtn
                , null, out moveBtn))
            {
                moveBtn.y+=120;
                (transform as RectTransform).localPosition = moveBtn;
            }
        }
        else
        {
            Destroy(gameObject);
        }

        // Moving to first sibling makes the canvas draw it before, and so beneath, the other UI
        // under the same parent.
        transform.SetAsFirstSibling();
    }
}
