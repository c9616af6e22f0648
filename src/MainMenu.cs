/*
 * Menu button handlers that load scenes or quit, plus an Escape shortcut back to the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public void PlayGame()
    {
        Application.LoadLevel("Game");
    }

    public void QuitGame()
    {
        Debug.Log("Game Closing");
        Application.Quit();
    }

    public void GoToMenu()
    {
        Application.LoadLevel("Menu");
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Cleared first so the next game's ProgressBars can register without tripping the
            // duplicate-type check in ProgressBar.Start.
            Card.bars = new System.Collections.Generic.Dictionary<Criteria, ProgressBar>();
            Application.LoadLevel("Menu");
        }
    }
}
