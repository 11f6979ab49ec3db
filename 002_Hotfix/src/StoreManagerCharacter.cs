/*
 * Character component that only stores the given UserCharacter record in the inherited userdata
 * field; its frame callbacks do nothing.
 */
using UnityEngine;
using UnityEngine.Networking;
using TencentMap.CoordinateSystem;
using DG.Tweening;

using UnityEngine.UI;
using Newtonsoft.Json;
using TencentMap;
public class StoreManagerCharacter : CharacterBase
{
    void Start()
    {
    }


    void Update()
    {

    }

    public void InitCharacter(UserCharacter data)
    {
        userdata = data;
    }
}
