/*
 * Sets up a play session and handles pause, resume, retry and return to menu. Start spawns the
 * terrain and the prefab for the current level. It keeps the one hospital that matches the level,
 * destroys the others, then caches every AudioSource present. PauseGameNow runs a coroutine that
 * pauses those sources, freezes the camera's rigidbody, flashes a loading panel, shows an ad and
 * opens the pause panel. ResumeGameNow reverses those steps.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class Game_Controller : MonoBehaviour
{
    public GameObject cam;
    public GameObject Ui_Loading;
    public GameObject Ui_PauseGame;
    public GameObject terrain;
    public GameObject[] Levels;
    public GameObject[] Hospitals;
    public GameObject UiControl;

    private AudioSource[] allAudioSources;
    public static Game_Controller insta;

    // Use this for initialization
    void Start()
    {

        // Time.timeScale is global and survives scene loads, so retrying from the pause panel
        // would otherwise start nearly frozen.
        Time.timeScale = 1;

        insta = this;

        Instantiate(terrain);
        // CurrentLevel indexes Levels directly, so it must be below Levels.Length.
        Instantiate(Levels[Utilz.ins.CurrentLevel]);

        //acive and inactive hopital with level
        if (Utilz.ins.CurrentLevel == 2
            || Utilz.ins.CurrentLevel == 7
            || Utilz.ins.CurrentLevel == 9
            || Utilz.ins.CurrentLevel == 12
            || Utilz.ins.CurrentLevel == 15)
        {
            // Hospitals indices 1 to 4 are used, and only the one listed for this level survives;
            // for example, level 7 keeps index 3. For a level in none of the lists, no hospital is
            // activated or destroyed.
            Hospitals[3].SetActive(true);
            Destroy(Hospitals[4]);
            Destroy(Hospitals[2]);
            Destroy(Hospitals[1]);
        }
        if (Utilz.ins.CurrentLevel == 6
            || Utilz.ins.CurrentLevel == 5
            || Utilz.ins.CurrentLevel == 8
            || Utilz.ins.CurrentLevel == 10)
        {
            Hospitals[1].SetActive(true);
            Destroy(Hospitals[4]);
            Destroy(Hospitals[2]);
            Destroy(Hospitals[3]);
        }
        if (Utilz.ins.CurrentLevel == 3
            || Utilz.ins.CurrentLevel == 4
            || Utilz.ins.CurrentLevel == 11
            || Utilz.ins.CurrentLevel == 13)
        {
            Hospitals[2].SetActive(true);
            Destroy(Hospitals[4]);
            Destroy(Hospitals[1]);
            Destroy(Hospitals[3]);
        }
        if (Utilz.ins.CurrentLevel == 1
            || Utilz.ins.CurrentLevel == 14)
        {
            Hospitals[4].SetActive(true);
            Destroy(Hospitals[2]);
            Destroy(Hospitals[1]);
            Destroy(Hospitals[3]);
        }




        // This runs after the level prefab is spawned, so the prefab's sources are included;
        // sources created later are not paused or resumed.
        allAudioSources = GameObject.FindObjectsOfType<AudioSource>();
    }

    public void hideUI()
    {
        UiControl.SetActive(false);
    }

    public void shwUI()
    {
        UiControl.SetActive(true);
    }

    public void playHorn()
    {
        gameObject.GetComponent<AudioSource>().Play();
    }

    IEnumerator showLoadndPause()
    {
         foreach(AudioSource a in allAudioSources)
        {
            a.Pause();
        }
        // This stops the camera's rigidbody from moving or rotating until ResumeGameNow clears the
        // constraints.
        cam.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;

        Ui_Loading.SetActive(true);
        // timeScale is still 1 here, so the loading panel stays up for a quarter second.
        yield return new WaitForSeconds(0.25f);

        

		// Only the first ready provider is shown, in the order Unity Ads, AdMob, AppLovin and
		// Heyzap, with StartApp as the fallback. AdMob and AppLovin are reloaded right after
		// showing so a later pause has one ready.
		if (Advertisement.IsReady())
		{
			Advertisement.Show();
		}
		else if (admob.Admob.Instance().isInterstitialReady())
        {
			            admob.Admob.Instance().showInterstitial();
						admob.Admob.Instance().loadInterstitial();
		}
					else if(AppLovin.IsIncentInterstitialReady()){
						AppLovin.ShowInterstitial();
						AppLovin.PreloadInterstitial();
					}else if(Heyzap.HZInterstitialAd.IsAvailable()){
						Heyzap.HZInterstitialAd.fetch();
						Heyzap.HZInterstitialAd.show();
					}
					else{
						StartApp.StartAppWrapper.loadAd();
						StartApp.StartAppWrapper.showAd();
					}
				

        admob.Admob.Instance().showBannerRelative(admob.AdSize.MediumRectangle, admob.AdPosition.BOTTOM_RIGHT, 0, "defaultBanner");


        Ui_PauseGame.SetActive(true);
        Ui_Loading.SetActive(false);

        // This leaves time almost stopped rather than at zero; ResumeGameNow sets it back to 1.
        Time.timeScale = 0.0000001f;
    }

    public void PauseGameNow()
    {
        StartCoroutine(showLoadndPause());
    }

    public void ResumeGameNow()
    {
        foreach (AudioSource a in allAudioSources)
        {
            a.UnPause();
        }
        cam.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        Ui_Loading.SetActive(false);
        Ui_PauseGame.SetActive(false);
        Time.timeScale = 1;
    }

    public void ReTryGameNow()
    {
        // Reloading reruns Start, which resets timeScale and respawns the level.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void GotoMainMenu()
    {
        Application.LoadLevel(0);
    }
}
