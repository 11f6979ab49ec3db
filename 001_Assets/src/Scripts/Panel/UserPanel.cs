/*
 * Unity component that holds Inspector-assigned references to seven buttons, two text labels and
 * four panel objects; its Start and Update methods are empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using Hotfix;
using Model;
using DG.Tweening;

public partial class UserPanel : MonoBehaviour
{
    /// <summary>
    /// Public fields on a MonoBehaviour are serialized by Unity, so these are filled in the
    /// Inspector.
    /// </summary>
    public Button informationbtn;
    public Button backpackbtn;
    public Button bookbtn;
    public Button setbtn;
    public Button backbtn;
    public Button logoutbtn;
    public Button quitbtn;

    public Text nametext;
    public Text infotext;

    public GameObject panel1;
    public GameObject panel2;
    public GameObject panel3;
    public GameObject panel4;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
