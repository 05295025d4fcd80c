using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test: a new game in a folder of its own, no ad network ready.
public class GameTests {
    /// <summary>
    /// xUnit makes a new instance per test, so this runs before each one; clearing Utilz.ins makes
    /// the next read come from the new, empty folder.
    /// </summary>
    public GameTests() {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Application.onLoadLevel = Host.Build;
        Utilz.ins = null;
        Ads.shown.Clear();
        Advertisement.ready = admob.Admob.Instance().ready = AppLovin.ready = Heyzap.HZInterstitialAd.ready = false;
    }

    static void Frames(int count) {
        while (count-- > 0) {
            Scene.Step(0.02f);
        }
    }

    static Game_Controller Level(int level) {
        Utilz.ins.CurrentLevel = level;
        Application.LoadLevel(1);
        Frames(1);
        return Game_Controller.insta;
    }

    static endscreen End(bool cleared) {
        Utilz.ins.isCurrLevelCleared = cleared;
        Application.LoadLevel(2);
        Frames(1);
        return Object.FindObjectsOfType<endscreen>()[0];
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(2, 3)]
    [InlineData(5, 1)]
    [InlineData(3, 2)]
    [InlineData(14, 4)]
    public void LevelStartSpawnsTheLevelAndKeepsItsHospital(int level, int kept) {
        // A near-zero scale first, so the next check shows that starting a level sets it back to
        // 1.
        Time.timeScale = 0.0000001f;
        var game = Level(level);
        Assert.Equal(1, Time.timeScale);
        Assert.True(GameObject.Find("Terrain(Clone)") && GameObject.Find("Level" + level + "(Clone)"));
        for (int i = 0; i < 5; i++) {
            // With kept 3, hospitals 0 and 3 survive and only 3 is active; with kept 0 all five
            // survive and none is active.
            Assert.Equal(i == 0 || kept == 0 || i == kept, (bool)game.Hospitals[i]);
            Assert.Equal(i == kept && i > 0, game.Hospitals[i].activeSelf);
        }
    }

    [Fact]
    public void DrivingControlsHideAndShow() {
        Level(0);
        Assert.DoesNotContain("UiControl", Host.Do("GameController hideUI"));
        Assert.Contains("UiControl", Host.Do("GameController shwUI"));
    }

    [Fact]
    public void HornPlays() {
        var horn = Level(0).GetComponent<AudioSource>();
        Host.Do("GameController playHorn");
        Assert.True(horn.isPlaying);
    }

    [Fact]
    public void PauseShowsLoadingThenAnAdAndThePanel() {
        var game = Level(0);
        game.GetComponent<AudioSource>().Play();
        game.gameObject.SendMessage("PauseGameNow");
        Assert.True(game.Ui_Loading.activeSelf && !game.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(RigidbodyConstraints.FreezeAll, game.cam.GetComponent<Rigidbody>().constraints);
        // Twelve frames, 0.24 s, bring no ad; the thirteenth brings StartApp's interstitial, as no
        // network is ready, plus the banner.
        Frames(12);
        Assert.Empty(Ads.shown);
        Frames(1);
        Assert.Equal(new[] { "StartApp interstitial", "AdMob banner MediumRectangle BOTTOM_RIGHT" }, Ads.shown);
        Assert.True(game.Ui_PauseGame.activeSelf && !game.Ui_Loading.activeSelf && Time.timeScale < 0.001f);
    }

    [Fact]
    public void ResumePlaysOn() {
        var game = Level(0);
        game.GetComponent<AudioSource>().Play();
        Host.Do("GameController PauseGameNow");
        // Build creates Ui_Loading and Ui_PauseGame between Camera and UiControl, so this prefix
        // shows both panels hidden and the scale back at 1.
        Assert.Contains("timeScale 1, active: GameController Camera UiControl ", Host.Do("GameController ResumeGameNow"));
        Assert.True(game.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(RigidbodyConstraints.None, game.cam.GetComponent<Rigidbody>().constraints);
    }

    [Theory]
    [InlineData("GameController ReTryGameNow", 1)]
    [InlineData("GameController GotoMainMenu", 0)]
    [InlineData("EndScreen GotoMainMenu", 0)]
    [InlineData("EndScreen replayCurrLvl", 1)]
    [InlineData("EndScreen GotoNextLevel", 0)]
    public void LeavingButtonsLoadTheirScene(string button, int scene) {
        var loading = button.StartsWith("End") ? End(true).Loading : Level(0).Ui_Loading;
        Frames(50);
        Host.Do(button);
        // The load destroyed the old scene, but the kept reference still tells whether the button
        // showed the loading panel before leaving.
        Assert.False(loading);
        Assert.Equal(scene, Application.loadedLevel);
        Assert.Equal(button.StartsWith("End"), loading.activeSelf);
        // Clearing the cache makes the value come from the saved file, so this proves isFromNext
        // was written.
        Utilz.ins = null;
        Assert.Equal(button.EndsWith("NextLevel"), Utilz.ins.isFromNext);
    }

    [Theory]
    [InlineData("hit Cargo Ground", true)]
    [InlineData("enter Cargo Water", true)]
    [InlineData("hit Cargo Truck", false)]
    [InlineData("enter Cargo Truck", false)]
    public void LosingTheCargoFailsTheLevel(string contact, bool fails) {
        Level(0);
        Utilz.ins.isCurrLevelCleared = true;
        // The cleared flag is set true first, so LvlFail alone showing in scene 2 means the
        // contact itself marked the level failed.
        Assert.Equal(fails, Host.Do(contact) == "scene 2, timeScale 1, active: EndScreen LvlFail");
    }

    [Theory]
    [InlineData(true, 3, 4, 5)]
    [InlineData(true, 3, 5, 5)]
    [InlineData(true, 2, 5, 5)]
    [InlineData(false, 3, 4, 4)]
    public void EndScreenShowsTheOutcomeAndUnlocks(bool cleared, int level, int open, int opened) {
        // Written to the file that the cleared cache reads. Level 3 with 4 open unlocks a fifth
        // when cleared; 5 open stays 5; failing leaves 4.
        Utilz.SerializeObject(new Utilz { CurrentLevel = level, totalLvlUnlocked = open });
        var end = End(cleared);
        Assert.Contains("AdMob banner MediumRectangle BOTTOM_LEFT", Ads.shown);
        Assert.True(end.LvlComp.activeSelf == cleared && end.LvlFail.activeSelf != cleared);
        // With End's frame this makes 42 frames, 0.84 s, with the loading panel shown; two more,
        // 0.88 s, hide it.
        Frames(41);
        Assert.True(end.Loading.activeSelf);
        Frames(2);
        Assert.False(end.Loading.activeSelf);
        Utilz.ins = null;
        Assert.Equal(opened, Utilz.ins.totalLvlUnlocked);
    }

    [Fact]
    public void StoreLinksOpenTheirGames() {
        End(true);
        foreach (var link in new[] { "army armytruck", "counter sniper", "Fire firerescue", "Bus citybus" }) {
            Host.Do("EndScreen goto_" + link.Split(' ')[0]);
            Assert.Equal("market://details?id=com.example." + link.Split(' ')[1], Application.lastURL);
        }
    }

    // The networks from "first" on, in the place's own order, are ready.
    [Theory]
    [InlineData("pause", "UnityAds AdMob AppLovin Heyzap")]
    [InlineData("cleared", "UnityAds AdMob AppLovin Heyzap")]
    [InlineData("failed", "Heyzap UnityAds AdMob AppLovin")]
    public void AdWaterfallShowsTheFirstReadyNetwork(string place, string order) {
        // StartApp has no ready flag and ends every order. With first 0 all are ready and the
        // first named wins; with first 4 none are, so StartApp shows; in the failed row Heyzap is
        // tried first.
        var networks = (order + " StartApp").Split(' ');
        for (int first = 0; first < 5; first++) {
            var ready = networks[first..];
            Advertisement.ready = ready.Contains("UnityAds");
            admob.Admob.Instance().ready = ready.Contains("AdMob");
            AppLovin.ready = ready.Contains("AppLovin");
            Heyzap.HZInterstitialAd.ready = ready.Contains("Heyzap");
            Ads.shown.Clear();
            if (place == "pause") {
                Level(0).gameObject.SendMessage("PauseGameNow");
            } else {
                End(place == "cleared");
            }
            Frames(13);
            Assert.Equal(networks[first] + " interstitial", Assert.Single(Ads.shown, ad => ad.EndsWith("interstitial")));
        }
    }

    static Touch Finger(int id, float dx) => new Touch { fingerId = id, phase = dx == 0 ? TouchPhase.Stationary : TouchPhase.Moved, deltaPosition = new Vector2 { x = dx } };

    [Fact]
    public void OrbitCameraTurnsByEachMovingFingerOffTheUI() {
        var cam = Level(0).cam.transform;
        Host.Do("touch 4 0");
        // One frame of a 4-unit move turns the camera 20 degrees round a 10-unit orbit: 10·sin 20°
        // ≈ 3.42 and 10·cos 20° ≈ 9.40.
        Assert.Equal("(-3.42, 0.00, -9.40) (0.00, 20.00, 0.00)", $"{cam.position} {cam.eulerAngles}");
        Host.Do("touch 4 0 ui");
        EventSystem.current.overUI.Add(0);
        Input.touches = new[] { Finger(0, 4), Finger(1, -1) };
        Frames(1);
        EventSystem.current.overUI.Clear();
        Input.touches = new[] { Finger(0, 4), Finger(1, 0) };
        Frames(1);
        Input.touches = new Touch[0];
        // From 20: the ui touch adds nothing, finger 1's -1 turns -5 while finger 0 is over the
        // UI, then finger 0's 4 turns +20 while finger 1 rests, giving 35.
        Assert.Equal(35, cam.eulerAngles.y, 3);
    }
}
