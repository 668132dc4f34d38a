/*
 * Resets the shared static game state and builds the smallest game objects that tests need. Make
 * and Box give a named, tagged and positioned object a trigger box. Nigel, Item, LoveArea and
 * PauseCanvas then add and fill the components each game script reads. Load points SceneManager at
 * a build list and a callback that creates each scene's objects, then runs one frame. Press,
 * PressBetweenSteps and Hold set Input before advancing Engine, and Log captures the Console
 * output written during an action.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the few objects a test needs, as a scene would, on a fresh stand-in engine.</summary>
static class World
{
    /// <summary>
    /// The engine is cleared first, then every static the game scripts keep, so each test starts at
    /// match count 0 with no time of day, puzzle, ending, pause or matching flag set.
    /// </summary>
    public static void Reset()
    {
        Engine.Reset();
        GameControl.matchAmount = 0;
        GameControl.isMorning = GameControl.isAfternoon = GameControl.isNight = false;
        GameControl.penguinPuzzleDone = GameControl.sheepPuzzleDone = false;
        PostProcessingController.hasChangedTime = PostProcessingController.startLoveSequence = false;
        PauseMenuManager.EndGame1 = PauseMenuManager.EndGame2 = PauseMenuManager.EndGame3 = false;
        PauseMenuManager.isPaused = false;
        AudioManager.isMatching = false;
    }

    public static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Extension method that returns the same object so calls chain; the defaults give a 1 by 1
    /// trigger.
    /// </summary>
    public static GameObject Box(this GameObject go, float width = 1, float height = 1, bool trigger = true)
    {
        var box = go.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return go;
    }

    /// <summary>Nigel on the island, past his 23 s stand when ready is true.</summary>
    public static EmptyMovement Nigel(float x = 0, float y = 0, bool ready = true)
    {
        var nigel = Make("Nigel", x, y, "Player").Box();
        nigel.AddComponent<Rigidbody2D>();
        nigel.AddComponent<AudioSource>();
        var movement = nigel.AddComponent<EmptyMovement>();
        // 23.1 s is just past the 23 s stand, so a ready Nigel can move at once; ready false
        // leaves the clock at 0 for tests that time from the scene's start.
        if (ready == true)
        {
            Engine.Run(23.1f);
        }
        return movement;
    }

    public static Interactables Item(string name, float x, float y, int matchID, bool matchable = false)
    {
        // The Interactable tag and the trigger box are what a love area's overlap sees;
        // IsMatchable is false unless the caller asks for it.
        var item = Make(name, x, y, "Interactable").Box().AddComponent<Interactables>();
        item.matchID = matchID;
        item.IsMatchable = matchable;
        return item;
    }

    public static LoveAreaManager LoveArea(int pairID, float x, float y, bool creature = true)
    {
        // The area is tagged Lover and gets a 2 by 2 trigger and its own AudioSource; the heart
        // and particle objects are fresh objects for the area to toggle.
        var area = Make("LoveArea", x, y, "Lover").Box(2, 2);
        area.AddComponent<AudioSource>();
        var love = area.AddComponent<LoveAreaManager>();
        love.PairID = pairID;
        love.isCreature = creature;
        love.heart = Make("Heart");
        love.heartParticles = Make("HeartParticles");
        return love;
    }

    public static PauseMenuManager PauseCanvas()
    {
        var menu = Make("PauseCanvas").AddComponent<PauseMenuManager>();
        menu.pauseMenu = Make("PauseMenu");
        menu.optionsMenu = Make("OptionsMenu");
        menu.resDrop = Make("Resolution").AddComponent<UnityEngine.UI.Dropdown>();
        menu.endGameUI = Make("EndGameUI");
        menu.endingPic1 = Make("EndingPicture1");
        menu.endingPic2 = Make("EndingPicture2");
        menu.endingPic3 = Make("EndingPicture3");
        menu.master = new AudioMixer();
        menu.master.exposed["MasterVolume"] = 0;
        menu.master.exposed["SoundEffectsMaster"] = 0;
        return menu;
    }

    /// <summary>Loads a scene of the given build list, whose objects the build action makes.</summary>
    public static void Load(string scene, Action<string> build, params string[] buildList)
    {
        // With no list given, the loaded scene is the only build scene; the ending test passes
        // WorldScene and Ending1 so the game can move on to the ending.
        SceneManager.buildScenes = buildList.Length > 0 ? buildList : new[] { scene };
        SceneManager.buildScene = build;
        SceneManager.LoadScene(scene);
        // One frame after loading lets the scene's objects start before the test runs its own
        // time.
        Engine.Frame();
    }

    public static void Press(KeyCode key)
    {
        Input.PressKey(key);
        Engine.Frame();
    }

    /// <summary>Presses the key on a frame half a step long, which has no physics step, then ends the step.</summary>
    public static void PressBetweenSteps(KeyCode key)
    {
        Input.PressKey(key);
        // Two half-step frames add up to exactly one Engine.Step.
        Engine.Frame(Engine.Step / 2);
        Engine.Frame(Engine.Step / 2);
    }

    public static void Hold(float horizontal, float vertical, float seconds)
    {
        Input.horizontal = horizontal;
        Input.vertical = vertical;
        Engine.Run(seconds);
        // The axes are zeroed afterwards so that later frames get no input.
        Input.horizontal = Input.vertical = 0;
    }

    /// <summary>What the game logs while the action runs.</summary>
    public static string Log(Action action)
    {
        // Console output is redirected only while the action runs and is restored afterwards, so
        // assertions see just that action's log lines.
        var before = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        action();
        Console.SetOut(before);
        return log.ToString();
    }
}
