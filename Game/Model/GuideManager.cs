using UnityEngine;
using UnityEngine.UI;

namespace Model
{
    /// <summary>
    /// 新手引导的遮罩：把遮罩移到要点的目标上
    /// </summary>
    public class GuideManager : MonoBehaviour
    {
        /// <summary>
        /// 当前高亮的目标
        /// </summary>
        public Image target;

        public void SetTarget(Image target, Image mask)
        {
            this.target = target;
            mask.gameObject.SetActive(true);
            mask.rectTransform.position = target.rectTransform.position;
            mask.transform.SetAsLastSibling();
        }
    }
}
