/*
 * Scene tests build through World.Load with a builder that acts only for its starting scene name,
 * so the target scene loads empty and only its name shows the switch. The other tests build
 * objects directly and read the static Time, Screen, Cursor and QualitySettings state, mixer
 * values or Animator parameters.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The pause menu and settings, flying between islands, the title screen and the birds.</summary>
public class MenuTests
{
    public MenuTests() => World.Reset();

    [Fact]
    public void Escape_pauses_and_resumes_and_the_menu_buttons_switch_menus_and_quit()
    {
        var menu = World.PauseCanvas();
        Engine.Frame();
        Assert.False(Cursor.visible);

        World.Press(KeyCode.Escape);
        Assert.True(menu.pauseMenu.activeSelf && Cursor.visible);
        Assert.Equal(0f, Time.timeScale);
        // With timeScale 0 the frame of the second Escape adds no time, so Time.time equals the
        // paused value.
        float paused = Time.time;
        World.Press(KeyCode.Escape);
        Assert.False(menu.pauseMenu.activeSelf || Cursor.visible);
        Assert.Equal(paused, Time.time);
        Assert.Equal(1f, Time.timeScale);

        World.Press(KeyCode.Escape);
        menu.OpenOptions();
        Assert.True(menu.optionsMenu.activeSelf && !menu.pauseMenu.activeSelf);
        menu.Return();
        Assert.True(menu.pauseMenu.activeSelf && !menu.optionsMenu.activeSelf);
        menu.OpenOptions();
        // Escape from the options menu closes both menus and resumes play, not only stepping back
        // to the pause menu.
        World.Press(KeyCode.Escape);
        Assert.False(menu.optionsMenu.activeSelf || menu.pauseMenu.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        menu.QuitGame();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void The_settings_set_the_mixer_quality_full_screen_and_resolution()
    {
        Screen.resolutions = new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };
        Screen.currentResolution = Screen.resolutions[1];
        Screen.fullScreen = true;
        var menu = World.PauseCanvas();
        Engine.Frame();
        // Options are written width x height in Screen.resolutions order, and value selects the
        // entry matching currentResolution, here index 1.
        Assert.Equal(new[] { "1280x720", "1920x1080" }, menu.resDrop.options);
        Assert.Equal(1, menu.resDrop.value);

        menu.Volume(-20);
        menu.SoundEffects(-5);
        menu.QualityLevel(2);
        menu.FullScreenMode(false);
        menu.updateResolution(0);
        // Indexing exposed throws KeyNotFoundException for an absent name, and the stub mixer's
        // SetFloat stores only names already exposed, so these checks need the exact names
        // MasterVolume and SoundEffectsMaster.
        Assert.Equal(-20f, menu.master.exposed["MasterVolume"]);
        Assert.Equal(-5f, menu.master.exposed["SoundEffectsMaster"]);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.False(Screen.fullScreen);
        Assert.Equal(1280, Screen.currentResolution.width);
    }

    /// <summary>
    /// Adds a 1 by 1 box, Rigidbody2D and Animator before the controller T, and returns the object
    /// so tests reach T through GetComponent.
    /// </summary>
    static GameObject Bird<T>() where T : MonoBehaviour, new()
    {
        var nigel = World.Make("Nigel").Box(1, 1, false);
        nigel.AddComponent<Rigidbody2D>();
        nigel.AddComponent<Animator>();
        nigel.AddComponent<T>();
        return nigel;
    }

    [Fact]
    public void Nigel_glides_forward_flaps_up_dives_tilting_hovers_with_Jump_and_lands_on_Ground()
    {
        var nigel = Bird<NigelFinalMovement>();
        var flight = nigel.GetComponent<NigelFinalMovement>();
        flight.speed = 5;
        flight.gravity = 1;
        flight.constantHorizontalSpeed = 2;
        flight.rotationSpeed = 2;
        flight.maxDivingSpeed = 10;
        var anim = nigel.GetComponent<Animator>();
        World.Make("Ground", 0, -10, "Ground").Box(100, 2, false);
        var place = nigel.transform;

        // With constantHorizontalSpeed 2 and gravity 1, one second of gliding gives x 2 and y -1.
        Engine.Run(1f);
        Assert.Equal(2f, place.position.x, 1);
        Assert.Equal(-1f, place.position.y, 1);
        // Holding up for 1 s lifts him from -1 to 2, a climb of 3 units.
        World.Hold(0, 1, 1f);
        Assert.Equal(2f, place.position.y, 1);
        Assert.Equal(true, anim.parameters["IsFlapping"]);

        float x = place.position.x;
        // Diving stops forward motion, so x must match to one decimal, while the tilt passes -40
        // degrees within half a second.
        World.Hold(0, -1, 0.5f);
        Assert.Equal(x, place.position.x, 1);
        Assert.True(place.position.y < 1.5f);
        Assert.True(place.rotation.eulerAngles.z < -40f);
        Assert.Equal(true, anim.parameters["IsDiving"]);

        Input.jump = true;
        float y = place.position.y;
        Engine.Run(0.5f);
        Assert.Equal(y, place.position.y);
        Input.jump = false;

        // 12 s is long enough to come down onto the Ground box, 2 high at y -10; the same y a
        // second later shows he rests on it.
        Engine.Run(12f);
        float landed = place.position.y;
        Engine.Run(1f);
        Assert.Equal(landed, place.position.y);
        Assert.True(landed < -8f);

        // Walking off the end of the ground, he falls again.
        World.Hold(1, 0, 7f);
        Assert.True(place.position.y < landed - 0.5f);
    }

    [Fact]
    public void Flying_into_an_exit_fades_and_then_loads_its_scene()
    {
        string[] exits = { "KapitiSM", "Mana1SM", "Mana2SM", "FlyingScene" };
        string[] scenes = { "Kapiti", "Mana1", "Mana2", "Scene1" };
        for (int i = 0; i < exits.Length; i++)
        {
            World.Reset();
            // overlay is set inside the builder when Start is built, so the closure hands it back
            // to the test; the reset above runs each pass because the constructor resets only once
            // per test.
            Image overlay = null;
            World.Load("Start", scene =>
            {
                if (scene != "Start") return;
                var flight = Bird<NigelFinalMovement>().GetComponent<NigelFinalMovement>();
                flight.speed = 5;
                flight.constantHorizontalSpeed = 2;
                var camera = World.Make("Main Camera", 0, 0, "MainCamera");
                overlay = World.Make("Fade").AddComponent<Image>();
                camera.AddComponent<FadeInFadeOut>().fadeImage = overlay;
                World.Make(exits[i], 4, 0).Box();
            }, "Start", scenes[i]);
            // The first second's glide at 2 units a second puts him at x 2; the short hold then
            // brings him into the exit at x 4, which must start the fade while Start is still the
            // active scene.
            Engine.Run(1f);
            World.Hold(1, 0, 0.2f);
            Assert.True(overlay.color.a > 0f);
            Assert.Equal("Start", SceneManager.GetActiveScene().name);
            // Another second lets the fade end and the load, which the scene manager runs at the
            // end of a frame, take place.
            Engine.Run(1f);
            Assert.Equal(scenes[i], SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void The_older_controller_dives_with_Jump_and_loads_an_island_at_once()
    {
        World.Load("Start", scene =>
        {
            if (scene != "Start") return;
            var nigel = Bird<NigelMovement>();
            nigel.GetComponent<NigelMovement>().speed = 5;
            nigel.GetComponent<NigelMovement>().rotationSpeed = 2;
            World.Make("Mana1SM", 4, -4).Box(2, 2);
        }, "Start", "Mana1");
        var place = GameObject.Find("Nigel").transform;

        // Jump makes this controller dive down and right at once; after 0.3 s both coordinates
        // have moved 2.4 units.
        Input.jump = true;
        Engine.Run(0.3f);
        Assert.Equal(-2.4f, place.position.y, 1);
        Assert.Equal(2.4f, place.position.x, 1);
        Assert.True(place.rotation.eulerAngles.z < 0f);
        // The exit box at (4, -4) is reached within the next 0.3 s, and the scene changes with no
        // fade object present.
        Engine.Run(0.3f);
        Assert.Equal("Mana1", SceneManager.GetActiveScene().name);
    }

    static Image Title()
    {
        Image overlay = null;
        World.Load("Title", scene =>
        {
            if (scene != "Title") return;
            var bird = World.Make("TitleNigel");
            bird.AddComponent<UINigelManager>().anim = bird.AddComponent<Animator>();
            overlay = World.Make("Overlay").AddComponent<Image>();
            World.Make("Start", 5, 0).Box(2, 2).AddComponent<UISceneManager>().FadeInImage = overlay;
        }, "Title", "WorldScene");
        return overlay;
    }

    [Fact]
    public void The_title_bird_flies_in_after_10_seconds_and_rests_Play_sends_it_off_and_Start_fades_into_the_next_scene()
    {
        var overlay = Title();
        var anim = GameObject.Find("TitleNigel").GetComponent<Animator>();
        // No parameter is set before 10 s; then AnimState is 3 while the bird flies in and 1 once
        // it rests a second later.
        Engine.Run(9.9f);
        Assert.Empty(anim.parameters);
        Engine.Run(0.2f);
        Assert.Equal(3, anim.parameters["AnimState"]);
        Engine.Run(1f);
        Assert.Equal(1, anim.parameters["AnimState"]);
        GameObject.Find("TitleNigel").GetComponent<UINigelManager>().PlayerPressedPlay();
        Engine.Run(1f);
        Assert.Equal(2, anim.parameters["AnimState"]);

        // The overlay object stays inactive until Start is pressed; 0.5 s in, alpha is about 0.5,
        // so the fade lasts about a second before WorldScene loads.
        Assert.False(overlay.gameObject.activeSelf);
        GameObject.Find("Start").GetComponent<UISceneManager>().PressedStart();
        Engine.Run(0.5f);
        Assert.True(overlay.gameObject.activeSelf);
        Assert.Equal(0.5f, overlay.color.a, 1);
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
        Engine.Run(0.6f);
        Assert.Equal("WorldScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void The_player_reaching_the_title_trigger_also_fades_into_the_next_scene()
    {
        Title();
        // The Player waits at x 10, outside the Start box at 5, for a second, so nothing fades
        // until it is moved onto the box.
        var player = World.Make("Player", 10, 0, "Player").Box();
        Engine.Run(1f);
        player.transform.position = new Vector3(5, 0, 0);
        Engine.Run(1.1f);
        Assert.Equal("WorldScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void The_birds_swing_and_turn_bob_or_drift_by_noise_around_their_start()
    {
        var birds = new RandomBirdFlights[3];
        for (int pattern = 0; pattern < 3; pattern++)
        {
            // All three birds start at (10, 20) with speed 2 and range 4; only flightPatternID
            // differs.
            birds[pattern] = World.Make("Bird", 10, 20).AddComponent<RandomBirdFlights>();
            birds[pattern].flightPatternID = pattern;
            birds[pattern].isBird = true;
            birds[pattern].speed = 2;
            birds[pattern].range = 4;
        }

        // Half a swing at speed 2 takes π/2 s.
        Engine.Run(0.1f);
        // After 0.1 s pattern 0 is moving left and faces -1; at 1.6 s, just past π/2 ≈ 1.571, it
        // has reached 10 - 4 = 6 and turned back to face 1.
        Assert.Equal(-1f, birds[0].transform.localScale.x);
        Engine.Run(1.5f);
        Assert.Equal(6f, birds[0].transform.position.x, 1);
        Assert.Equal(1f, birds[0].transform.localScale.x);
        Assert.Equal(20f, birds[0].transform.position.y);

        Assert.Equal(10f, birds[1].transform.position.x);
        Assert.Equal(20f + 4 * Mathf.Sin(Time.time * 2), birds[1].transform.position.y, 3);

        // Pattern 2 drifts on x only, so its offset stays between 0 and 1 and changes after 0.5 s,
        // while y stays at 20.
        float drift = birds[2].transform.position.x - 10;
        Assert.True(drift > 0f && drift < 1f);
        Engine.Run(0.5f);
        Assert.NotEqual(drift, birds[2].transform.position.x - 10, 2);
        Assert.Equal(20f, birds[2].transform.position.y);
    }
}
