/*
 * Starts the icon rotation whenever these icons are shown and stops it when they are hidden.
 * RandomIconsHandling.Awake assigns random_icons.
 */
using UnityEngine;

public class Icons : MonoBehaviour
{
    [HideInInspector]
    public RandomIconsHandling random_icons;
    void Start()
    {
        
    }
    void OnEnable()
    {
        random_icons.StartUpdateIcon();
    }
    void OnDisable()
    {
        random_icons.StopUpdateIcon();
    }
}
