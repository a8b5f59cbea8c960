/*
 * Defines a popup type that adds nothing beyond PopupMessageScreen.
 */
using UnityEngine;

public class CompareSyncPopup : PopupMessageScreen {

}
