/*
 * Ranking list panel: Awake runs InitPanel, and Start runs OnRank afterwards, because Unity calls
 * Start after Awake on the same object.
 */
using Hotfix;
using Model;
using Newtonsoft.Json;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// 排行列表
/// </summary>
public partial class RankingPanel : MonoBehaviour
{
    public Button backbtn;
    public GameObject Content;

    private void Awake()
    {
        InitPanel();
    }

    private void Start()
    {
        OnRank();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
