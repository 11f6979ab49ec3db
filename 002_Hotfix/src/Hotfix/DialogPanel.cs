/*
 * Declares an empty MonoBehaviour that adds no fields or methods.
 */
using Model;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Hotfix
{
    public class DialogPanel : MonoBehaviour
    {

    }
}
