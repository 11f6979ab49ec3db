/*
 * Each frame, while the character stored under type is working, sets the work bar's fill to
 * WorkTimer divided by WorkTime; for example, 30 of 60 gives 0.5.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Hotfix;
using Model;

public partial class WorkCharacterPanel : MonoBehaviour
{
    void Update()
    {
        if (UserData.userCharacterDict.Count == 0)
        {
            return;
        }
        if (UserData.userCharacterDict[type].Working)
        {
            work.fillAmount = (float)UserData.userCharacterDict[type].WorkTimer / (float)UserData.userCharacterDict[type].Character.WorkTime;
        }
    }
}
