using MELNOTIX.FWW.Tools;
using Model;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Common;
using UnityEngine.Networking;
using LitJson;
using Hotfix;
using Hotfix.BackpackPanel;
using Hotfix.CharacterPanel;
using Hotfix.FloorPanel;
using Hotfix.GuidePanel;
using Hotfix.MainPanel;
using Hotfix.PanelBuying;
using Hotfix.PopupPanel;

public partial class BuyPanel : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {

    }
}
