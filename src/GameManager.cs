/*
 * Holds one level's state as a singleton: it counts the Figure objects at start, tracks score and
 * stars, and wins once every figure has been activated. Figures decrement the count and add score,
 * and Update turns that into the progress bar and starts the win sequence. A fall into the death
 * zone calls TryToLose, which shows the second-chance panel for three seconds before Lose runs,
 * unless SecondChance cancels it and respawns the cat. Results go to PlayerPrefs: a best score per
 * level, a running total, and stars through GameData.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{

    public static GameManager instance;

    [Header("UI")]
    public GameObject wonPanel;
    public GameObject loseAdsPanel;
    public GameObject losePanel;
    public GameObject gamePanel;
    public Slider progress;
    [Space]
    public Text scoreText1;
    public Text scoreText2;
    public Text bestScoreText1;
    public Text bestScoreText2;
    public Text levelCompleteText;
    public StarDisplay starBar;
    [Header("Level Data")]
    public int score;
    public int stars;
    public string thisLevel;
    public string nextLevel;
    public float maxScore;
    public bool playerWon;
    [HideInInspector]
    public int figures;

    private int totalScore;
    private Figure[] level;
    private GameData gameData;


    void Awake() 
    {
        // A second GameManager destroys only its own component, not its GameObject.
        if (instance == null)   
            instance = this;
        else if (instance != this)
            Destroy (this);
        gameData = GetComponent<GameData>();
        level = FindObjectsOfType<Figure>();
        figures = level.Length;  
        // Assumes 15 points per figure; for example, 10 figures give 150.
        maxScore = figures * 15;   

        // Ads initialize unless "noAds" has been set to a nonzero value.
        if (ServicesManager.instance != null && PlayerPrefs.GetInt("noAds") == 0)
        {
            ServicesManager.instance.InitializeAdmob();
            ServicesManager.instance.InitializeUnityAds();
        }
    }

    private void Update() 
    {
        // score is converted to float here, so a score of 75 out of 150 fills the bar halfway.
        progress.normalizedValue = score / maxScore;
        if (figures <= 0 && playerWon == false)
            StartCoroutine(WinSteps());
    }

    private IEnumerator WinSteps() 
    {
        // Set before the first yield so the next frame's Update does not start the sequence again.
        playerWon = true;
        FindObjectOfType<SoundPlayer>().PlaySound("win");
        scoreText1.text = score.ToString();
        // GameData keeps the higher stored value, and the next level is saved with zero stars only
        // while still locked, so the resume point moves only on its first unlock.
        gameData.Save(thisLevel, stars); 

        if (ServicesManager.instance != null && PlayerPrefs.GetInt("noAds") == 0)
        {
            ServicesManager.instance.ShowInterstitialAdmob();
            ServicesManager.instance.ShowInterstitialUnityAds();
        }

        if (score > PlayerPrefs.GetInt(thisLevel + "Score", 0))
            PlayerPrefs.SetInt(thisLevel + "Score", score);
        // The running total grows by every win's score, not just by improvements.
        PlayerPrefs.SetInt("totalScore", PlayerPrefs.GetInt("totalScore", 0) + score);
        bestScoreText1.text = PlayerPrefs.GetInt(thisLevel + "Score", 0).ToString();

        //  выдача звёзд
        starBar.ShowStars(stars);

        //  разлокирование след. уровня
        if (PlayerPrefs.GetInt(nextLevel, 0) == 0)
            gameData.Save(nextLevel, 0);

        levelCompleteText.text = "LEVEL " + SceneManager.GetActiveScene().buildIndex + " COMPLETED!";

        yield return new WaitForSeconds(1);

        //  выдача панели победы
        wonPanel.SetActive(true);
        gamePanel.SetActive(false);
    }

    private void Lose() 
    {
        //  реклама при поражении
        if (ServicesManager.instance != null && PlayerPrefs.GetInt("noAds") == 0)
        {
            ServicesManager.instance.ShowInterstitialAdmob();
            ServicesManager.instance.ShowInterstitialUnityAds();
        }
        

        //  выдача панели поражения
        if (score > PlayerPrefs.GetInt(thisLevel + "Score", 0))
            PlayerPrefs.SetInt(thisLevel + "Score", score);
        scoreText2.text = score.ToString();
        bestScoreText2.text = PlayerPrefs.GetInt(thisLevel + "Score", 0).ToString();
        loseAdsPanel.SetActive(false);
        losePanel.SetActive(true);
        gamePanel.SetActive(false);
    }

    public void TryToLose()
    {
        loseAdsPanel.SetActive(true);
        StartCoroutine(AdsCount());
    }

    public void SecondChance()
    {
        loseAdsPanel.SetActive(false);
        // Cancels the pending AdsCount, along with any other coroutine this component is running.
        StopAllCoroutines();
        FindObjectOfType<Cat>().Respawn();
    }

    public void WatchAd()
    {
        if (ServicesManager.instance != null && PlayerPrefs.GetInt("noAds") == 0)
        {
            ServicesManager.instance.ShowRewardedVideoAdAdmob();
        }
    }

    private IEnumerator AdsCount()
    {
        yield return new WaitForSeconds(3);
        Lose();
    }

    
}
