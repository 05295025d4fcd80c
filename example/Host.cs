// The start: plays Unity's part. It loads scene 1, then for each input line passes on what the
// player or the physics does, runs one second of frames and prints the state.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Host {
    public static void Main(string[] args) {
        // Set before the first load, because LoadLevel builds each scene only through this
        // callback.
        Application.onLoadLevel = Build;
        if (args.Length > 0) {
            // An optional first argument sets the level index in the saved progress before scene 1
            // is built; a non-numeric argument makes int.Parse throw.
            Utilz.ins.CurrentLevel = int.Parse(args[0]);
        }
        Application.LoadLevel(1);
        for (string line; (line = Console.ReadLine()) != null;) {
            Console.WriteLine(Do(line));
        }
    }

    // Prefabs are inactive so that only their clones act.
    public static void Build(int scene) {
        if (scene == 1) {
            var game = new GameObject("GameController").AddComponent<Game_Controller>();
            game.gameObject.AddComponent<AudioSource>();
            game.cam = new GameObject("Camera") { tag = "MainCamera" };
            game.cam.AddComponent<Rigidbody>();
            game.cam.AddComponent<MMCarCam>().isGamePlay = true;
            game.Ui_Loading = Inactive("Ui_Loading");
            game.Ui_PauseGame = Inactive("Ui_PauseGame");
            game.UiControl = new GameObject("UiControl");
            game.terrain = Inactive("Terrain");
            // Sixteen level prefabs, Level0 to Level15, and five hospitals, Hospital0 to
            // Hospital4.
            game.Levels = Enumerable.Range(0, 16).Select(i => Inactive("Level" + i)).ToArray();
            game.Hospitals = Enumerable.Range(0, 5).Select(i => Inactive("Hospital" + i)).ToArray();
            new GameObject("Cargo").AddComponent<CargoCheck>();
            // The tags and Colliders let contact lines name these objects: a hit passes the
            // object, an enter passes its Collider.
            new GameObject("Truck") { tag = "Player" }.AddComponent<Collider>();
            new GameObject("Ground") { tag = "ground" }.AddComponent<Collider>();
            new GameObject("Water") { tag = "paani" }.AddComponent<Collider>();
        } else if (scene == 2) {
            var end = Inactive("EndScreen").AddComponent<endscreen>();
            end.LvlComp = Inactive("LvlComp");
            end.LvlFail = Inactive("LvlFail");
            end.Loading = Inactive("Loading");
            // Activated only after its panels are assigned, since SetActive is what runs Awake;
            // activating earlier would run it with those fields still null.
            end.gameObject.SetActive(true);
        } else {
            Console.WriteLine("scene 0, the main menu, is not part of this code");
        }
    }

    static GameObject Inactive(string name) {
        var o = new GameObject(name);
        o.SetActive(false);
        return o;
    }

    public static string Do(string line) {
        // One empty word is appended so a touch line's optional fourth word, or a missing third
        // word, reads as "" instead of failing; an empty name then finds no object.
        var words = line.Split(' ').Append("").ToArray();
        bool contact = words[0] == "hit" || words[0] == "enter";
        var o = GameObject.Find(words[contact ? 1 : 0]);
        var other = contact ? GameObject.Find(words[2]) : o;
        if (words[0] == "touch") {
            // The touch has finger id 0, and the ui word marks pointer 0 as over a UI control.
            Input.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2 { x = float.Parse(words[1]), y = float.Parse(words[2]) } } };
            if (words[3] == "ui") {
                EventSystem.current.overUI.Add(0);
            }
        } else if (!o || !other) {
            return "no such object in the scene: " + line;
        } else if (words[0] == "hit") {
            o.SendMessage("OnCollisionEnter", new Collision { gameObject = other });
        } else if (contact) {
            o.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
        } else {
            // A line such as "GameController playHorn" sends its second word, with no argument, to
            // every script on the named object.
            o.SendMessage(words[1]);
        }
        // Fifty steps of 0.02 s make one second at time scale 1; touches and UI marks are cleared
        // after the first step, so input lasts one frame.
        for (int i = 0; i < 50; i++) {
            Scene.Step(0.02f);
            Input.touches = new Touch[0];
            EventSystem.current.overUI.Clear();
        }
        var cam = GameObject.FindGameObjectWithTag("MainCamera");
        // Active objects are listed in creation order, which the tests compare as exact text.
        return $"scene {Application.loadedLevel}, timeScale {Time.timeScale}, active: {string.Join(" ", Scene.objects.Where(o => o.activeSelf).Select(o => o.name))}"
            + (cam ? $", camera at {cam.transform.position} angles {cam.transform.eulerAngles}" : "");
    }
}
