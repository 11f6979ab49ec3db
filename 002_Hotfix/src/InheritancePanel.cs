/*
 * Declares a MonoBehaviour that only exposes a public operatingbtn button field.
 */
using Model;
using UnityEngine;
using UnityEngine.UI;

public partial class InheritancePanel : MonoBehaviour
{
    public Button operatingbtn;
}
