using UnityEngine;

public class SwitchScene : MonoBehaviour
{

    /// <summary>
    /// Level to load as soon as the GUI button is pressed.
    /// </summary>
    public int levelToLoad;

    void OnGUI()
    {
        // The button is 250×100, placed 10 px from the right and bottom edges.
        if (GUI.Button(new Rect(Screen.width - 260, Screen.height - 110, 250, 100), "Switch scene"))
        {
            Application.LoadLevel(levelToLoad);
        }
    }
}
