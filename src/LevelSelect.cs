/*
 * Switches scenes from a level menu: each public handler loads its own inspector-set scene name,
 * and Update watches for a back input.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelect : MonoBehaviour 
{
    public string level1;
    public string level2;
    public string level3;
    public string exit;

    public void Level1()
    {
        SceneManager.LoadScene(level1);
    }
    public void Level2()
    {
        SceneManager.LoadScene(level2);
    }
    public void Level3()
    {
        SceneManager.LoadScene(level3);
    }

    void Update()
    {
        // GetKeyDown is true only on the frame the key goes down, so holding it does not repeat
        // the load.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1))
        {
            SceneManager.LoadScene(exit);
        }
    }
}
