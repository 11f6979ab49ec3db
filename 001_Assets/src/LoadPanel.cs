using DG.Tweening;
using Hotfix;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class LoadPanel : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        // Moved to last sibling every frame, so it stays drawn above panels opened after it.
        gameObject.transform.SetAsLastSibling();
    }
}
