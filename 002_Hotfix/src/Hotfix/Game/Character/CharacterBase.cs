/*
 * Shared MonoBehaviour base holding a character's follow UI buttons and data records.
 */
using UnityEngine;

public class CharacterBase : MonoBehaviour
{
    //追尾UI按钮
    //角色跟随UI
    public FollowShopBtn followShopBtn;
    public FollowBtn follow;
    //角色
    public Report reportData;
    public Customer data;
    public UserCharacter userdata;

}
