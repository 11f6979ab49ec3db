using UnityEngine;
using UnityEngine.UI;

using Hotfix;
using Model;

public class ServiceRatingPanel : MonoBehaviour {


	// Use this for initialization
	void Awake () {
		
	}
	
	/// <summary>
	/// Invoke finds Destroy by name, so renaming that method stops the three-second auto close.
	/// </summary>
	void Start () {
		Invoke("Destroy", 3);
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void Destroy(){
		Hotfix.IO.panelManager.ClearPanel(PanelType.ServiceRatingPanel);
	}
}
