using UnityEngine;

public class CharacterBase : MonoBehaviour
{
    public FollowShopBtn followShopBtn;
    public FollowBtn follow;
    public Report reportData;
    public Customer data;
    public UserCharacter userdata;

}
