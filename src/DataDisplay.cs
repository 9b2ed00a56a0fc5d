/*
 * Shows saved progress on two UI labels: on wake it reads the stored total score and last level
 * key from PlayerPrefs and writes them as text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataDisplay : MonoBehaviour
{
    
    /// <summary>
    /// Both labels must be assigned in the Inspector, since Awake writes to them without a null
    /// check.
    /// </summary>
    public Text totalScore;
    public Text currentLevel;

    GameManager gameManager;

    void Awake()
    {
        // With no saved score the default 0 is shown, so a first run displays "0".
        totalScore.text = PlayerPrefs.GetInt("totalScore", 0).ToString();
        // A missing "last" key falls back to lv1, which displays as LEVEL 1.
        currentLevel.text = ConvertFromData(PlayerPrefs.GetString("last", "lv1"));
    }

    void Start()
    {
        
    }

    /// <summary>
    /// Matches only the exact keys lv1 through lv30, so lv7 gives LEVEL 7, while lv31 or another
    /// casing falls to the default message.
    /// </summary>
    string ConvertFromData(string name)
    {
        switch (name)
        {
            case "lv1": return "LEVEL 1";
            case "lv2": return "LEVEL 2";
            case "lv3": return "LEVEL 3";
            case "lv4": return "LEVEL 4";
            case "lv5": return "LEVEL 5";
            case "lv6": return "LEVEL 6";
            case "lv7": return "LEVEL 7";
            case "lv8": return "LEVEL 8";
            case "lv9": return "LEVEL 9";
            case "lv10": return "LEVEL 10";
            case "lv11": return "LEVEL 11";
            case "lv12": return "LEVEL 12";
            case "lv13": return "LEVEL 13";
            case "lv14": return "LEVEL 14";
            case "lv15": return "LEVEL 15";
            case "lv16": return "LEVEL 16";
            case "lv17": return "LEVEL 17";
            case "lv18": return "LEVEL 18";
            case "lv19": return "LEVEL 19";
            case "lv20": return "LEVEL 20";
            case "lv21": return "LEVEL 21";
            case "lv22": return "LEVEL 22";
            case "lv23": return "LEVEL 23";
            case "lv24": return "LEVEL 24";
            case "lv25": return "LEVEL 25";
            case "lv26": return "LEVEL 26";
            case "lv27": return "LEVEL 27";
            case "lv28": return "LEVEL 28";
            case "lv29": return "LEVEL 29";
            case "lv30": return "LEVEL 30";
            default: return "NO MORE LEVELS =(";
        }
    }
}
