/*
 * Shows a level button as locked or unlocked from the value GameData stored under its name,
 * lighting one star per earned star.
 */
using UnityEngine;

public class LevelIco : MonoBehaviour
{
    [SerializeField]
    private string levelName;
    [SerializeField]
    private GameObject infoObj;
    [SerializeField]
    private GameObject lockObj;
    [SerializeField]
    private GameObject star1Light;
    [SerializeField]
    private GameObject star1Dark;
    [SerializeField]
    private GameObject star2Light;
    [SerializeField]
    private GameObject star2Dark;
    [SerializeField]
    private GameObject star3Light;
    [SerializeField]
    private GameObject star3Dark;

    private SoundPlayer soundPlayer;
    
    void Awake()
    {
        soundPlayer = FindObjectOfType<SoundPlayer>();
        // Reads 0 when the level was never saved, which means locked.
        int stars = PlayerPrefs.GetInt(levelName, 0);
        
        if (stars == 0)
            Locked();
        else
            Unlocked(stars);

    }

    private void Locked()
    {
        infoObj.SetActive(false);
        lockObj.SetActive(true);
    }

    private void Unlocked(int stars)
    {
        // Dark star objects stay active unless a threshold below switches them.
        infoObj.SetActive(true);
        lockObj.SetActive(false);
        // Stored values are offset by one, so 2 means one star; for example, a stored 3 lights the
        // first two stars.
        if (stars >= 2)
        {
            star1Dark.SetActive(false);
            star1Light.SetActive(true);
        }
            
        if (stars >= 3)
        {
            star2Dark.SetActive(false);
            star2Light.SetActive(true);
        }

        if (stars >= 4)
        {
            star3Dark.SetActive(false);
            star3Light.SetActive(true);
        }
    }

    /// <summary>
    /// Plays the button click sound through the scene's SoundPlayer.
    /// </summary>
    public void PlaySound()
    {
        soundPlayer.PlaySound("button");
    }
}
