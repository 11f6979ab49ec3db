/*
 * Empty MonoBehaviour base that StoreModel derives from; it adds no behaviour.
 */
using UnityEngine;

public class StoreBase : MonoBehaviour
{
}
