/*
 * Keeps one panel of the scene's UI showing at a time. On Start it finds panels among this
 * object's children by tag and stores each in a fixed slot. Each Open method then activates its
 * panel and deactivates every other found panel, except the one tagged as persisting, which keeps
 * its state. The settings panel also has a Close method that hides it alone. Open calls need Start
 * to have run first.
 */
using UnityEngine;


//this class will handle the opening and closing of panels within each scene
public class PanelSwitch : MonoBehaviour
{
    /// <summary>
    /// These are slot numbers in the panel array, and LIST_LENGTH must stay one more than the
    /// highest of them.
    /// </summary>
    private const int GAMEPLAY_PANEL_IDX = 0;
    private const int PAUSE_PANEL_IDX = 1;
    private const int WIN_PANEL_IDX = 2;
    private const int LOSE_PANEL_IDX = 3;
    private const int MAIN_MENU_PANEL_IDX = 4;
    private const int SETTINGS_PANEL_IDX = 5;
    private const int LEVEL_CONTINUE_PANEL_IDX = 6;
    private const int LEVEL_PERSIST_PANEL_IDX = 7;
    private const int LIST_LENGTH = 8;

    private Transform[] sortedPanelChildren;

    // Find all panels on first frame and add to index location based on name
    private void Start()
    {
        sortedPanelChildren = new Transform[LIST_LENGTH];
        // The true argument includes inactive children, so hidden panels are found too. The result
        // also holds this object itself and every deeper child, and any object without one of the
        // tags below is ignored.
        Transform[] children = GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < children.Length; i++)
        {
            // If two children share a tag, the later one in the list takes the slot.
            if(children[i].tag == "GameplayPanel")
            {
                sortedPanelChildren[GAMEPLAY_PANEL_IDX] = children[i];
            }
            else if (children[i].tag == "PausePanel")
            {
                sortedPanelChildren[PAUSE_PANEL_IDX] = children[i];
            }
            else if (children[i].tag == "LevelCompletedPanel")
            {
                sortedPanelChildren[WIN_PANEL_IDX] = children[i];
            }
            else if (children[i].tag == "LevelFailedPanel")
            {
                sortedPanelChildren[LOSE_PANEL_IDX] = children[i];
            }
            else if (children[i].tag == "MainMenuPanel")
            {
                sortedPanelChildren[MAIN_MENU_PANEL_IDX] = children[i];
            }
            else if (children[i].tag == "SettingsPanel")
            {
                sortedPanelChildren[SETTINGS_PANEL_IDX] = children[i];
            }
            else if (children[i].tag == "LevelContinuePanel")
            {
                sortedPanelChildren[LEVEL_CONTINUE_PANEL_IDX] = children[i];
            }
            else if (children[i].tag == "PersistingLevelPanel")
            {
                sortedPanelChildren[LEVEL_PERSIST_PANEL_IDX] = children[i];
            }
        }

    }

    //The following functions will handle what is to be shown on screen and what isnt
    public void OpenLevelPanel()
    {
        ActiveToggle(GAMEPLAY_PANEL_IDX);
    }
    public void OpenPausePanel()
    {
        ActiveToggle(PAUSE_PANEL_IDX);
    }
    public void OpenWinPanel()
    {
        ActiveToggle(WIN_PANEL_IDX);
    }
    public void OpenLosePanel()
    {
        ActiveToggle(LOSE_PANEL_IDX);
    }
    public void OpenSettingsPanel()
    {
        ActiveToggle(SETTINGS_PANEL_IDX);
    }
    /// <summary>
    /// Hides only the settings panel and leaves whatever panel is under it as it was.
    /// </summary>
    public void CloseSettingsPanel()
    {
        sortedPanelChildren[SETTINGS_PANEL_IDX].gameObject.SetActive(false);
    }
    public void OpenLevelContinuePanel()
    {
        ActiveToggle(LEVEL_CONTINUE_PANEL_IDX);
    }
    public void OpenMainMenuPanel()
    {
        ActiveToggle(MAIN_MENU_PANEL_IDX);
    }


    /// <summary>
    /// Activates the panel of choice while deactivating others.
    /// </summary>
    /// <param name="panelToggleIdx">Desired panel to access.</param>
    private void ActiveToggle(int panelToggleIdx)
    {

        for (int i = 0;i< sortedPanelChildren.Length; i++)
        {
            // The chosen slot is activated without a null check, so its panel must exist with the
            // matching tag.
            if(i == panelToggleIdx)
            {
                sortedPanelChildren[i].gameObject.SetActive(true);
            }
            else if(sortedPanelChildren[i] != null)
            {
                // No Open method here targets the persisting panel, and it is never turned off, so
                // it stays as the scene set it.
                if (!(sortedPanelChildren[i].tag == "PersistingLevelPanel"))
                {
                    sortedPanelChildren[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
