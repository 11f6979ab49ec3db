using UnityEngine;

/// <summary>
/// 金币脚本
/// </summary>
public class Gold : MonoBehaviour
{
    /// <summary>
    /// Amount this pickup holds. Nothing here reads or changes it.
    /// </summary>
    public int gold;
    // Start is called before the first frame update
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
