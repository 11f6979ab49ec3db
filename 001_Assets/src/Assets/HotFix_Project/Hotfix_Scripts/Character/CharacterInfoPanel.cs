using MELNOTIX.FWW.Tools;
using Model;
using Common;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Hotfix;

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
