/*
 * Plays named sound effects and background music on one AudioSource, honoring the music and sound
 * settings in PlayerPrefs, both on by default.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    public AudioClip jump;
    public AudioClip button;
    public AudioClip[] activation;
    public AudioClip star;
    public AudioClip death;
    public AudioClip win;
    
    private AudioSource aSource;

    private void Start() 
    {
        aSource = GetComponent<AudioSource>();
        if (PlayerPrefs.GetInt("music", 1) == 1)
            aSource.Play();
    }

    public void PlaySound(string name)
    {
        if (name == "music")
        {
            // A music request only restarts or stops the music according to the saved setting; no
            // effect name below matches it.
            if (PlayerPrefs.GetInt("music", 1) == 1)
                aSource.Play();
            else
                aSource.Stop();
        }

        // A sound setting of 0 mutes every effect, and unknown names play nothing.
        if (PlayerPrefs.GetInt("sound", 1) == 0)
            return;
        if (name == "button")
            aSource.PlayOneShot(button);
        
        if (name == "jump")
            aSource.PlayOneShot(jump);


        if (name == "figure")
        {
            // The integer Range excludes its upper bound, giving an index from 0 to Length - 1.
            int i = Random.Range(0, activation.Length);
            aSource.PlayOneShot(activation[i]);
        }

        if (name == "star")
            aSource.PlayOneShot(star);

        if (name == "death")
            aSource.PlayOneShot(death);

        if (name == "win")
            aSource.PlayOneShot(win);

    }
    
}
