/*
 * Component on the cleaned-rubbish effect object; PlayAudio passes a clip name and this object's
 * AudioSource to the audio manager.
 */
using UnityEngine;
using UnityEngine.Networking;
using TencentMap.CoordinateSystem;
using DG.Tweening;
using UnityEngine.UI;
using Newtonsoft.Json;
using TencentMap;
using UnityEngine.EventSystems;
using Hotfix;

public class RubbishedModel : MonoBehaviour
{
    public void PlayAudio(string name)
    {
        IO.audioManager.PlayAudio(name, true, GetComponent<AudioSource>());
    }
}
