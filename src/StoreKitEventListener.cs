/*
 * Empty MonoBehaviour with no members; it only serves as an attachable component.
 */
using UnityEngine;

public class StoreKitEventListener : MonoBehaviour
{
}
