using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a new game in a folder of its own, with no ad network ready.
public class GameTests {
    public GameTests() {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Application.onLoadLevel = Host.Build;
        Utilz.ins = null;
        Ads.shown.Clear();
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
        Time.timeScale = 0.0000001f;
        var game = Level(level);
        Assert.Equal(1, Time.timeScale);
        Assert.True(GameObject.Find("Terrain(Clone)") && GameObject.Find("Level" + level + "(Clone)"));
        for (int i = 0; i < 5; i++) {
            Assert.Equal(i == 0 || kept == 0 || i == kept, (bool)game.Hospitals[i]);
            Assert.Equal(i == kept && i > 0, game.Hospitals[i].activeSelf);
        }
    }

    static Touch Finger(int id, float dx, TouchPhase phase) => new Touch { fingerId = id, phase = phase, deltaPosition = new Vector2 { x = dx } };

    [Fact]
    public void OrbitCameraTurnsByEachMovingFingerOffTheUI() {
        var cam = Level(0).cam.transform;
        Host.Do("touch 4 0");
        Assert.Equal("(-3.42, 0.00, -9.40) (0.00, 20.00, 0.00)", $"{cam.position} {cam.eulerAngles}");
        Host.Do("touch 4 0 ui");
        EventSystem.current.overUI.Add(0);
        Input.touches = new[] { Finger(0, 4, TouchPhase.Moved), Finger(1, -1, TouchPhase.Moved) };
        Frames(1);
        Input.touches = new[] { Finger(0, 0, TouchPhase.Stationary), Finger(1, -1, TouchPhase.Moved) };
        Frames(1);
        EventSystem.current.overUI.Clear();
        Input.touches = new[] { Finger(0, 4, TouchPhase.Moved), Finger(1, 0, TouchPhase.Stationary) };
        Frames(1);
        Input.touches = new Touch[0];
        Assert.Equal(30, cam.eulerAngles.y, 3);
    }
}
