using UnityEngine;

public class DoorKeeperCharacter : CharacterBase
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void InitCharacter(UserCharacter data)
    {
        userdata=data;
    }
}
