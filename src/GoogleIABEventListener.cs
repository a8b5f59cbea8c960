/*
 * Empty MonoBehaviour with no fields or event handlers.
 */
using UnityEngine;

public class GoogleIABEventListener : MonoBehaviour
{
}
