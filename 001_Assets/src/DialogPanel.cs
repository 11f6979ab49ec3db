/*
 * Declares an empty MonoBehaviour with no fields or methods of its own.
 */
using Hotfix;
using UnityEngine;

public class DialogPanel : MonoBehaviour
{
}
