/*
 * Keeps one Ads_Control alive as a singleton. Instance returns the scene's existing component or
 * creates a GameObject named "AdsControl" to hold one. Awake keeps the first instance and
 * deactivates the GameObject of any later one, and it stamps lastFreeModeAds with unscaled time
 * since startup. Start reads countWinLose from PlayerPrefs, which defaults to 0.
 */
using UnityEngine;

public class Ads_Control : MonoBehaviour
{
    int countPauses = 0;
    int countUpgrades = 0;
    int countWinLose = 0;

    private static Ads_Control _instance;
    public static Ads_Control Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType<Ads_Control>();
                if(_instance == null)
                {
                    _instance = new GameObject("AdsControl", typeof(Ads_Control)).GetComponent<Ads_Control>();
                }
            }
            return _instance;
        }
    }

    void Awake()
    {
        if(_instance == null)
        {
            _instance = this;
        }
        else if(_instance != this)
        {
            // A duplicate is deactivated, not destroyed, so its GameObject stays in the scene.
            gameObject.SetActive(false);
        }
        lastFreeModeAds = Time.realtimeSinceStartup;
    }

    void Start()
    {
        countWinLose = PlayerPrefs.GetInt("countWinLose", 0);
    }

    private static float lastAds;

    /// <summary>
    /// Static and set in Awake from Time.realtimeSinceStartup, so it ignores Time.timeScale.
    /// </summary>
    public static float lastFreeModeAds;

    public void Update()
    {
    }
}
