using Model;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Hotfix;



public partial class BackpackItemBtn : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{

	}
	// Update is called once per frame
	void Update()
	{

	}

}
