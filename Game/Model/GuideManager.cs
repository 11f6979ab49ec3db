/*
 * Shows the mask at the target's position and moves it last among its siblings, so it draws above
 * them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Model
{
    /// <summary>
    /// 新手引导的遮罩：把遮罩移到要点的目标上
    /// </summary>
    public class GuideManager : MonoBehaviour
    {
        public void SetTarget(Image target, Image mask)
        {
            mask.gameObject.SetActive(true);
            mask.rectTransform.position = target.rectTransform.position;
            mask.transform.SetAsLastSibling();
        }
    }
}
