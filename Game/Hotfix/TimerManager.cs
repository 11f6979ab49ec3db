/*
 * Runs a callback once after a delay, using a coroutine on this component. The wait uses scaled
 * time, and destroying or deactivating the object cancels any callbacks still pending.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Hotfix
{
    /// <summary>
    /// 定时器：过几秒后执行回调
    /// </summary>
    public class TimerManager : MonoBehaviour
    {
        public void TimerStart(float seconds, Action callback)
        {
            StartCoroutine(Timer(seconds, callback));
        }

        private IEnumerator Timer(float seconds, Action callback)
        {
            yield return new WaitForSeconds(seconds);
            callback();
        }
    }
}
