/*
 * Loads a clip by name from the Resources Audio folder into the given source, sets looping, and
 * starts it.
 */
using UnityEngine;

namespace Hotfix
{
    /// <summary>
    /// 声音管理器：在指定的声源上播放音频
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        public void PlayAudio(string clip, bool loop, AudioSource source)
        {
            source.clip = Resources.Load<AudioClip>("Audio/" + clip);
            source.loop = loop;
            source.Play();
        }
    }
}
