/*
 * Runs when the end-of-level screen opens. It shows an interstitial ad and a banner, then shows
 * the complete or fail panel depending on whether the level was cleared. A cleared level may also
 * unlock the next one and saves progress through Utilz. The loading overlay is switched on in
 * Awake and hidden shortly after Start, and each button handler loads a scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Advertisements;

public class endscreen : MonoBehaviour {
    public GameObject LvlComp;
    public GameObject LvlFail;
    public GameObject Loading;


    void Awake() {
        // WaitForSeconds in hideLoad runs on scaled time, so a paused timeScale of 0 carried over
        // would leave the loading overlay up forever.
        Time.timeScale = 1;
        Loading.SetActive(true);
    }

    // Use this for initialization
    void Start() {
        // Each branch tries the ad networks in a fixed order and shows only the first one that is
        // ready. StartApp is the fallback and is loaded and shown without a readiness check.
        if (Utilz.ins.isCurrLevelCleared) {

            if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }
            else if (admob.Admob.Instance().isInterstitialReady() == true)
            {
                admob.Admob.Instance().showInterstitial();
                admob.Admob.Instance().loadInterstitial();
            }

            else if (AppLovin.IsIncentInterstitialReady() == true)
            {
                AppLovin.ShowInterstitial();
                AppLovin.PreloadInterstitial();
            }
            else if (Heyzap.HZInterstitialAd.IsAvailable())
            {
                Heyzap.HZInterstitialAd.fetch();
                Heyzap.HZInterstitialAd.show();
            }
            else
            {
                StartApp.StartAppWrapper.loadAd();
                StartApp.StartAppWrapper.showAd();
            }

            admob.Admob.Instance().showBannerRelative(admob.AdSize.MediumRectangle, admob.AdPosition.BOTTOM_LEFT, 0, "defaultBanner");
            StartCoroutine(hideLoad());
            LvlComp.SetActive(true);
            // Unlocks one more level only when the count is behind. For example, CurrentLevel 2
            // with totalLvlUnlocked 3 gives 4 > 3, so the count becomes 4. If the count is already
            // 4, 4 > 4 is false and nothing changes.
            if (Utilz.ins.CurrentLevel + 2 > Utilz.ins.totalLvlUnlocked) {
                Utilz.ins.totalLvlUnlocked++;
            }
            Utilz.SerializeObject(Utilz.ins);
        } else {


            // Failure tries Heyzap first, while success tries Unity Ads first.
            if (Heyzap.HZInterstitialAd.IsAvailable())
            {
                Heyzap.HZInterstitialAd.fetch();
                Heyzap.HZInterstitialAd.show();
            }
            else if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }
            else if (admob.Admob.Instance().isInterstitialReady() == true)
            {
                admob.Admob.Instance().showInterstitial();
                admob.Admob.Instance().loadInterstitial();
            }
            else if (AppLovin.IsIncentInterstitialReady() == true)
            {
                AppLovin.ShowInterstitial();
                AppLovin.PreloadInterstitial();
            }
            else
            {
                StartApp.StartAppWrapper.loadAd();
                StartApp.StartAppWrapper.showAd();
            }

            admob.Admob.Instance().showBannerRelative(admob.AdSize.MediumRectangle, admob.AdPosition.BOTTOM_LEFT, 0, "defaultBanner");
            StartCoroutine(hideLoad());
            LvlFail.SetActive(true);
        }
    }

    IEnumerator hideLoad() {
        yield return new WaitForSeconds(0.85f);
        Loading.SetActive(false);
    }

    public void GotoNextLevel() {
        // Scene 0 is also what GotoMainMenu loads, so this saved flag is the only thing that tells
        // them apart.
        Utilz.ins.isFromNext = true;
        Utilz.SerializeObject(Utilz.ins);
        Application.LoadLevel(0);
        Loading.SetActive(true);
    }

    public void goto_army() {
        Application.OpenURL("market://details?id=com.example.armytruck");
    }
    public void goto_counter() {
        Application.OpenURL("market://details?id=com.example.sniper");
    }
    public void goto_Fire() {
        Application.OpenURL("market://details?id=com.example.firerescue");
    }
    public void goto_Bus() {
        Application.OpenURL("market://details?id=com.example.citybus");
    }

    public void GotoMainMenu() {
        Loading.SetActive(true);
        Application.LoadLevel(0);

    }

    public void replayCurrLvl() {
        Loading.SetActive(true);
        // Scene 1 is reloaded to replay, so no progress is saved here.
        Application.LoadLevel(1);
    }

}
