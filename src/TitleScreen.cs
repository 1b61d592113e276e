/*
 * Handles title-menu buttons: each one loads the scene named for a player count, or quits the
 * application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleScreen : MonoBehaviour
{
    public string twoPlayers;
    public string threePlayers;
    public string fourPlayers;

    public void Quit()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }
    public void TwoPlayers()
    {
        SceneManager.LoadScene(twoPlayers);
    }
    public void ThreePlayers()
    {
        SceneManager.LoadScene(threePlayers);
    }
    public void FourPlayers()
    {
        SceneManager.LoadScene(fourPlayers);
    }
}
