using UnityEngine;

public class BuildingBase : MonoBehaviour
{
}
