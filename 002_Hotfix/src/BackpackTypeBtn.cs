using Hotfix;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class BackpackTypeBtn : MonoBehaviour
{
    public ViewBag data;
    /// <summary>
    /// Each call replaces whatever data an earlier call stored here.
    /// </summary>
    public void InitBtn(ViewBag data)
    {
        this.data = data;
    }
}
