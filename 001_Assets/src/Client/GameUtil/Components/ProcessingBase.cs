using UnityEngine;

public class ProcessingBase : MonoBehaviour
{
    public FollowProcessingBtn follow;
}
