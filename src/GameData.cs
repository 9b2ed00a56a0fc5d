/*
 * Stores a level's best progress as one plus its stars; 0 means locked, and 1 means unlocked with
 * no stars.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class GameData : MonoBehaviour
{
    

    public void Save(string level, int stars)
    {
        int score = 1 + stars;

        if (PlayerPrefs.GetInt(level, 0) < score)
        {
            PlayerPrefs.SetInt(level, score);
        }

        if (score == 1)
        {
            // A zero-star save, such as unlocking the next level, becomes the resume point.
            PlayerPrefs.SetString("last", level);
        }

        PlayerPrefs.Save();
    }
    

    
}
