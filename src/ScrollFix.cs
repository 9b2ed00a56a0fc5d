/*
 * Each frame copies the slider's position into the scroll view, so the slider drives scrolling.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollFix : MonoBehaviour
{
    public ScrollRect content;
    public Slider slider;

    private void Update() 
    {
        content.verticalNormalizedPosition = slider.normalizedValue;
    }

    public void ScrollWithFinger()
    {
        print("Scrolling" + Time.time);   
    }
}
