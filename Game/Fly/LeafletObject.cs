/*
 * Moves a leaflet that starts at the main camera's position toward a target transform at a fixed
 * speed, and destroys it on arrival or as soon as the target is gone.
 */
using UnityEngine;

namespace Assets.Hotfix.Fly
{
    /// <summary>
    /// 发出去的传单：从画面中间飞向顾客，到了就消失
    /// </summary>
    public class LeafletObject : MonoBehaviour
    {
        private Transform target;

        private const float speed = 20f;

        public void Fly(Transform target)
        {
            this.target = target;
            transform.position = Camera.main.transform.position;
        }

        private void Update()
        {
            if (target == null)
            {
                Destroy(gameObject);
                return;
            }
            transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
            // MoveTowards never overshoots, so the leaflet reaches the target and the flight ends
            // here.
            if (Vector3.Distance(transform.position, target.position) < 0.01f)
            {
                Destroy(gameObject);
            }
        }
    }
}
