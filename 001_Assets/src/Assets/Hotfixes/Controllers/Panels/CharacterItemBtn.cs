/*
 * Routes a tap on a character button to one of three panels by level and stored state, handing the
 * opened panel this button's type, level and itself.
 */
using Hotfix;
using Model;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Hotfix.IO;
public partial class CharacterItemBtn : MonoBehaviour
{
    public void OnUnlock()
    {
        // The stored value holds one comma-separated integer per type index and needs an entry at
        // index type; e.g. "0,3,1" with type 1 and level 3 matches, so the work panel opens.
        if (int.Parse(UserData.store.UseCharacterLevel.Split(',')[type]) == level && level > 0)
        {
            var result = panelManager.OpenPanel(PanelType.WorkCharacterPanel);
            result.container.GetComponent<WorkCharacterPanel>().InitPanel(type, level, this);
        }
        else
        {
            if (level > 0)
            {
                var result = panelManager.OpenPanel(PanelType.PayCharacterPanel);
                result.container.GetComponent<PayCharacterPanel>().InitPanel(type, level, this);
            }
            else
            {
                // Reached only when level is zero or below.
                var result = panelManager.OpenPanel(PanelType.UnLockCharacterPanel);
                result.container.GetComponent<UnLockCharacterPanel>().InitPanel(type, level, this);
            }
        }
    }
}
