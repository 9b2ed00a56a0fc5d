/*
 * Zooms the orthographic main camera between two sizes and scales the background to match; holding
 * the mouse button keeps the target size at 16, and four seconds without it switches the target to
 * 25.
 */
using UnityEngine;

public class CameraResize : MonoBehaviour
{
    public Transform bg;
    public float normalSize = 16;
    [HideInInspector]
    public float originalSize = 16;
    public float resizetime = 2;

    private float timer = 4;
    private bool resize = false;
    
    void Awake()
    {
        // Background scale tracks camera size: size 16 with normalSize 16 gives 2, and size 25
        // gives 3.125.
        float scaleFactor = Camera.main.orthographicSize / normalSize * 2;
        bg.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
    }

    void Update()
    {
        if (timer <= 0)
            originalSize = 25f;
        else
            originalSize = 16;
        

        if (Input.GetMouseButton(0))
        {
            resize = true;
            GetComponent<CameraFollow>().enabled = true;
            // Restarting the countdown keeps the zoomed-in size while input continues.
            timer = 4;
        }

        if (resize)
        {
            // Nothing changes before the first press. Each frame the size eases a step of
            // resizetime * deltaTime toward originalSize.
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, originalSize, resizetime * Time.deltaTime);
            float scaleFactor = Camera.main.orthographicSize / normalSize * 2;
            bg.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
        }
        timer -= Time.deltaTime;
    }
    
}
