using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the few objects a test needs, as a scene would, on a fresh stand-in engine.</summary>
static class World
{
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

    public static Collider2D Box(this GameObject go, float size = 1, bool trigger = true)
    {
        var box = go.AddComponent<Collider2D>();
        box.size = new Vector2(size, size);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>Nigel on the island, past his 23 s stand when ready is true.</summary>
    public static EmptyMovement Nigel(float x = 0, float y = 0, bool ready = true)
    {
        var nigel = Make("Nigel", x, y, "Player");
        nigel.AddComponent<Rigidbody2D>();
        nigel.AddComponent<AudioSource>();
        nigel.Box();
        var movement = nigel.AddComponent<EmptyMovement>();
        if (ready == true)
        {
            Engine.Run(23.1f);
        }
        return movement;
    }

    public static void Press(KeyCode key)
    {
        Input.PressKey(key);
        Engine.Frame();
    }
}
