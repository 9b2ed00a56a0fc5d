/*
 * Lights the win panel's stars for a raw star count, unlike the level icons, which read the stored
 * value offset by one.
 */
using UnityEngine;

public class StarDisplay : MonoBehaviour
{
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


    //  отображает количество звёзд на панели победы
    public void ShowStars(int stars)
    {
        // Each threshold only turns a star on; stars above the count keep whatever state the scene
        // gave them.
        if (stars >= 1)
        {
            star1Dark.SetActive(false);
            star1Light.SetActive(true);
        }
            
        if (stars >= 2)
        {
            star2Dark.SetActive(false);
            star2Light.SetActive(true);
        }

        if (stars >= 3)
        {
            star3Dark.SetActive(false);
            star3Light.SetActive(true);
        }
    }
}
