/*
 * Loads a scene by name, first resolving the aliases last, this and next.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{
    public void LoadLevel(string name)
    {
        // Falls back to lv1 when no level has been saved.
        if (name == "last")
            name = PlayerPrefs.GetString("last", "lv1");
        
        if (name == "this")
            name = GameManager.instance.thisLevel;

        if (name == "next")
            name = GameManager.instance.nextLevel;

        SceneManager.LoadScene(name);
    }
}
