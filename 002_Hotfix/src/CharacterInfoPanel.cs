using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Both Unity callbacks below have empty bodies, so this component runs no logic.
/// </summary>
public class CharacterInfoPanel : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
