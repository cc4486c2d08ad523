/*
 * Shows a consent panel until an answer is stored, then starts the ad SDK with that answer and
 * loads scene 1. Ok and No store the choice in PlayerPrefs, start the SDK and hide the panel, and
 * hiding schedules the scene load.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public enum StudioPrivacyPolicy
{
    Zenbetec        =  0, 
    NordaVio=  1,
    Prism         =  2,
    Valmefen      =  3 
};

public class UserConsent : MonoBehaviour
{
	public StudioPrivacyPolicy Policy;
    [Range(0, 10)]
    public float LoadingWaitTime = 5.0f;

    private void OnEnable()
    {
        // GetInt returns 0 for a missing key, so the panel shows on first run.
        if (PlayerPrefs.GetInt("UserConsent") == 0)
            gameObject.SetActive(true);
        else
        {
            gameObject.SetActive(false);
            // NoAdsAllow is 1 after No and 0 after Ok, so initialize gets false or true to match.
            if(PlayerPrefs.GetInt("NoAdsAllow") == 1)
                ConsoliAds.Instance.initialize(false);
            else
                ConsoliAds.Instance.initialize(true);
        }
    }

    private void OnDisable()
    {
        // Also runs on the hide in OnEnable, so returning users reach scene 1 after
        // LoadingWaitTime.
        Invoke("LoadMainScene", LoadingWaitTime);
    }

	void LoadMainScene()
    {
        SceneManager.LoadScene(1);
    }

    void OpenLinks(StudioPrivacyPolicy _policy)
    {
        string link = string.Empty;
        switch (_policy)
        {
            case StudioPrivacyPolicy.Zenbetec:
				link = @"http://www.studio-one.example/privacypolicy.html";
                break;
            case StudioPrivacyPolicy.NordaVio:
				link = @"http://www.studio-two.example/privacypolicy.html";
                break;
            case StudioPrivacyPolicy.Prism:
				link = @"http://www.studio-three.example/privacypolicy.html";
                break;
            case StudioPrivacyPolicy.Valmefen:
				link = @"http://www.studio-four.example/privacypolicy.html";
                break;
        }
        Application.OpenURL(link);
    }


    public void PrivacyPolicy()
    {
        OpenLinks(Policy);
    }

    public void Ok()
    { 
        PluginsInitialization.isConsent = true;
		ConsoliAds.Instance.initialize(true);
		gameObject.SetActive(false);
        PlayerPrefs.SetInt("UserConsent", 1);
        PlayerPrefs.SetInt("NoAdsAllow", 0);
    }

    public void No()
    {
        // Both handlers set UserConsent to 1, so later OnEnable calls skip the panel.
        PluginsInitialization.isConsent = true;
        ConsoliAds.Instance.initialize(false);
        gameObject.SetActive(false);
        PlayerPrefs.SetInt("NoAdsAllow", 1);
        PlayerPrefs.SetInt("UserConsent", 1);
    }
}
