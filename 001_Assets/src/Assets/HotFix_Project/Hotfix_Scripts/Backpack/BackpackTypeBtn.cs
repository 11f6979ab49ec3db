using Common;
using Model;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using MELNOTIX.FWW.Tools;
using Hotfix;
using Hotfix.BackpackPanel;
using Hotfix.CharacterPanel;
using LitJson;

public class BackpackTypeBtn : MonoBehaviour
{

    public ViewBag data;

    public void InitBtn(ViewBag data)
    {
        this.data = data;

    }
   
}
