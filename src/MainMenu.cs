/*
 * Drives the main menu: volume toggling, store links, and two ways of reaching VehicleSelection.
 * One loads after a fixed 1 s delay; the other loads in the background while a slider shows
 * progress. The sysVolume value set here is read by LevelSelection when it restores paused sound.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MainMenu : MonoBehaviour
{
    public GameObject volume;
    public AudioSource audio;

   
    public GameObject loadingPanel;
    public GameObject splash;
    AsyncOperation async;
    public Slider slide;

    void Awake()
    {
        
    }

    public void splashCall()
    {
        splash.SetActive(false);
    }
    // Use this for initialization
    void Start()
    {
        // Each visit forces sound on and resets sysVolume to 1, so a previous VolumeOff does not
        // carry over into a new menu visit.
        audio = GetComponent<AudioSource>();
        Time.timeScale = 1f;
        AudioListener.volume = 1;
        ConsoliAds.Instance.ShowBanner(0);
        PlayerPrefs.SetInt("sysVolume", 1);

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void playLoading()
    {

        loadingPanel.SetActive(true);
        Invoke("Play", 1f);
    }
    public void Play()
    {
        SceneManager.LoadScene("VehicleSelection");
    }
    public void VehicleSelection()
    {
      
        SceneManager.LoadScene("VehicleSelection");

    }
    public void VolumeOff()
    {
        // Child 0 of the volume object is the indicator shown while muted; VolumeOn hides it
        // again.
        volume.transform.GetChild(0).gameObject.SetActive(true);
        AudioListener.volume = 0;
        PlayerPrefs.SetInt("sysVolume", 0);
    }
    public void VolumeOn()
    {
        volume.transform.GetChild(0).gameObject.SetActive(false);
        AudioListener.volume = 1;
        PlayerPrefs.SetInt("sysVolume", 1);
    }
    public void Exit()
    {
        Application.Quit();
    }
    public void More()
    {
    Application.OpenURL(ConsoliAds.Instance.MoreFunURL());
    }
    public void RateUs()
    {
        Application.OpenURL(ConsoliAds.Instance.RateUsURL());
    }
    public void loadingScreenExample()
    {
        StartCoroutine(loadingScreen());
    }
    IEnumerator loadingScreen()
    {
        loadingPanel.SetActive(true);
        async = SceneManager.LoadSceneAsync("VehicleSelection");
        // With activation held back, Unity reports progress only up to 0.9, so the loop waits for
        // that value. It then fills the slider and lets the scene switch, which ends the loop.
        async.allowSceneActivation = false;

        while (!async.isDone)
        {
            slide.value = async.progress;
            if (async.progress == 0.9f)
            {
                slide.value = 1;
                async.allowSceneActivation = true;
            }

            yield return null;
        }
    }

}
