using Model;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine.Networking;
using Hotfix;

public partial class BuyPanel : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {

    }
}
