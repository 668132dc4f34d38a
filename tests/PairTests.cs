/*
 * Drives game components through scripted frames and checks four areas: pairing at love areas, the
 * kaka's hint bubble, the day cycle and the ending sequence. Each test starts from World.Reset
 * through the constructor and builds only the objects it needs with World helpers. It then
 * advances time with Engine.Frame or Engine.Run and asserts on component state, static GameControl
 * values or logged text. PostProcessing and Control assemble shared fixtures, and Day creates them
 * inside a scene's build callback so they exist when that scene's first frame runs.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Pairs at the love areas, the kaka's hints, the day cycle and the end of the game.</summary>
public class PairTests
{
    /// <summary>
    /// Statics such as GameControl.matchAmount outlive a test, so each test instance clears them
    /// and the engine first; otherwise an earlier test's pair count would shift later assertions.
    /// </summary>
    public PairTests() => World.Reset();

    /// <summary>
    /// Fills every field the controller is given here with fresh values, and gives each time-of-day
    /// curve its own AnimationCurve instance so tests can tell them apart by reference.
    /// </summary>
    static PostProcessingController PostProcessing()
    {
        var post = World.Make("PostProcessing").AddComponent<PostProcessingController>();
        post.postProfile = new PostProcessingProfile();
        post.pinkColor = new Color(1, 0.4f, 0.7f, 1);
        post.dayCurve = new ColorGradingCurve { curve = new AnimationCurve() };
        post.afterNoonCurve = new ColorGradingCurve { curve = new AnimationCurve() };
        post.nightCurve = new ColorGradingCurve { curve = new AnimationCurve() };
        return post;
    }

    /// <summary>
    /// Reads the hue-versus-hue curve the controller last put into the profile's colour grading;
    /// tests compare it with Assert.Same against dayCurve, afterNoonCurve or nightCurve.
    /// </summary>
    static AnimationCurve Grading(PostProcessingController post) =>
        post.postProfile.colorGrading.settings.curves.hueVShue.curve;

    [Fact]
    public void An_item_with_the_pair_ID_shows_the_heart_mutes_the_music_turns_the_vignette_pink_and_counts_9_seconds_later()
    {
        var music = World.Make("Music").AddComponent<AudioSource>();
        music.gameObject.AddComponent<AudioManager>();
        var post = PostProcessing();
        var area = World.LoveArea(3, 0, 0);
        var bucket = World.Item("Bucket", 5, 0, 3);
        // One frame lets the new components start before the bucket moves.
        Engine.Frame();

        // The area's 2 by 2 box at the origin spans x from -1 to 1, so moving the bucket from x 5
        // to 0.5 makes it overlap, and its match ID 3 equals the area's PairID 3.
        bucket.transform.position = new Vector3(0.5f, 0, 0);
        Engine.Run(0.1f);
        Assert.True(area.heart.activeSelf);
        Assert.True(area.heartParticles.activeSelf);
        Assert.True(area.GetComponent<AudioSource>().isPlaying);
        Assert.True(music.isPlaying && music.mute);
        Assert.Equal(post.pinkColor, post.postProfile.vignette.settings.color);
        Assert.Equal(0, GameControl.matchAmount);

        // 0.1 s plus 9 s is past the end of the sequence, so the heart, the mute and the pink
        // vignette are undone and the count reaches 1.
        Engine.Run(9f);
        Assert.Equal(1, GameControl.matchAmount);
        Assert.False(area.heart.activeSelf);
        Assert.False(music.mute);
        Assert.Equal(Color.black, post.postProfile.vignette.settings.color);

        // The same item coming in again is not a second pair.
        bucket.transform.position = new Vector3(5, 0, 0);
        // A frame with the bucket outside the box lets its exit register before it enters again.
        Engine.Frame();
        bucket.transform.position = new Vector3(0.5f, 0, 0);
        // 9.1 s would cover a whole new sequence, so a count still at 1 shows the repeat entry was
        // not counted.
        Engine.Run(9.1f);
        Assert.Equal(1, GameControl.matchAmount);
    }

    [Fact]
    public void A_carried_animal_with_the_pair_ID_leaves_Nigel_for_its_ending_place_and_makes_the_heart()
    {
        var area = World.LoveArea(1, 3, 0);
        var penguin = World.Make("Penguin", 0.5f, 0, "AiLover").Box();
        penguin.AddComponent<Rigidbody2D>();
        var ai = penguin.AddComponent<AiMovement>();
        ai.matchID = 1;
        ai.myEndingPos = World.Make("PenguinEnd", 3, 1).transform;
        penguin.AddComponent<Interactables>();
        // Nigel stands at the origin, overlapping the penguin at x 0.5, so the Space press that
        // follows makes him carry it.
        World.Nigel();
        World.Press(KeyCode.Space);

        // Holding right for 0.3 s brings the carried penguin into the area's box, which spans x 2
        // to 4; on the match it is unparented and placed at its ending transform (3, 1).
        World.Hold(1, 0, 0.3f);
        Assert.True(area.heart.activeSelf);
        Assert.Null(penguin.transform.parent);
        Assert.Equal(3f, penguin.transform.position.x);
        Assert.Equal(1f, penguin.transform.position.y);
        // Three more seconds of walking right leave the penguin at x 3, so it no longer follows
        // Nigel.
        World.Hold(1, 0, 3f);
        Assert.Equal(3f, penguin.transform.position.x);
    }

    [Fact]
    public void A_wrong_pair_ID_logs_Has_Not_Matched_and_an_object_area_compares_the_first_two_IDs()
    {
        var creatures = World.LoveArea(3, 0, 0);
        var objects = World.LoveArea(0, 10, 0, false);
        var shells = new[] { World.Item("Shell", -5, 0, 8, true), World.Item("Shell", -5, 3, 8, true) };
        var stones = new[] { World.Item("Stone", -5, 6, 9, true), World.Item("Stone", -5, 9, 7, true) };
        Engine.Frame();

        // A shell with ID 8 in the creature area, whose PairID is 3, is a mismatch: it is logged
        // and no heart shows.
        shells[0].transform.position = new Vector3(0, 0, 0);
        Assert.Contains("Has Not Matched", World.Log(Engine.Frame));
        Assert.False(creatures.heart.activeSelf);

        // Two unequal IDs start the count afresh; the next two equal ones match.
        foreach (var item in new[] { stones[0], stones[1], shells[0] })
        {
            // In order the object area receives IDs 9, 7 and 8; 9 and 7 differ, and 8 begins a new
            // count, so no match is logged yet.
            item.transform.position = new Vector3(10, 0, 0);
            Assert.DoesNotContain("We have a match", World.Log(() => Engine.Run(0.1f)));
        }
        // The second shell's ID 8 equals the first shell's, so this pair matches.
        shells[1].transform.position = new Vector3(10, 0, 0);
        Assert.Contains("We have a match", World.Log(() => Engine.Run(0.1f)));
    }

    [Fact]
    public void The_kaka_shows_the_hint_for_the_match_count_and_closes_3_seconds_after_Nigel_leaves_unless_he_comes_back()
    {
        // The kaka's 2 by 2 box covers the origin, where Nigel steps in, but not x 5, where he
        // steps out.
        var bird = World.Make("Kaka").Box(2, 2);
        bird.AddComponent<AudioSource>();
        var kaka = bird.AddComponent<KaKaHelper>();
        kaka.Bubble = World.Make("Bubble");
        kaka.hintImage = World.Make("Hint");
        kaka.hintImage.AddComponent<SpriteRenderer>();
        kaka.sheepHint = new Sprite();
        kaka.KiwiHint = new Sprite();
        kaka.penguinHint = new Sprite();
        kaka.FishHint = new Sprite();
        kaka.hedgeHogHint = new Sprite();
        kaka.EndHeart = new Sprite();
        var nigel = World.Make("Nigel", 5, 0).Box();
        Engine.Frame();
        Assert.False(kaka.Bubble.activeSelf);
        // Expected sprite for match counts 0 to 6; a count of 6 shows the sheep hint again.
        var hints = new[] { kaka.sheepHint, kaka.KiwiHint, kaka.penguinHint, kaka.FishHint, kaka.hedgeHogHint, kaka.EndHeart, kaka.sheepHint };
        for (int count = 0; count < hints.Length; count++)
        {
            // The count is set before Nigel enters, so each entry shows which sprite that count
            // picks.
            GameControl.matchAmount = count;
            nigel.transform.position = new Vector3(0, 0, 0);
            Engine.Frame();
            Assert.True(kaka.Bubble.activeSelf);
            Assert.Same(hints[count], kaka.hintImage.GetComponent<SpriteRenderer>().sprite);
            nigel.transform.position = new Vector3(5, 0, 0);
            // Two seconds away is under the 3 s close delay, so the bubble is still open when the
            // next round checks it.
            Engine.Run(2f);
        }

        nigel.transform.position = new Vector3(0, 0, 0);
        Engine.Frame();
        nigel.transform.position = new Vector3(5, 0, 0);
        Engine.Run(2f);
        Assert.True(kaka.Bubble.activeSelf);
        // 2 s plus 1.1 s is past 3 s since Nigel left, so both the bubble and the hint image
        // close.
        Engine.Run(1.1f);
        Assert.False(kaka.Bubble.activeSelf);
        Assert.False(kaka.hintImage.activeSelf);
    }

    /// <summary>
    /// Wires a GameControl to a main camera, a black fade overlay and an empty endGame object;
    /// speed 0.1 and MaxDayTime 45 set the timing the day-cycle tests check, and morningSkyColor
    /// equals the camera's starting colour.
    /// </summary>
    static GameControl Control(EmptyMovement nigel)
    {
        // The MainCamera tag is what lets Camera.main find this camera later.
        var camera = World.Make("Main Camera", 0, 0, "MainCamera").AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        camera.backgroundColor = new Color(0.5f, 0.8f, 1, 1);
        var fade = World.Make("Fade");
        var overlay = fade.AddComponent<Image>();
        overlay.color = Color.black;
        fade.AddComponent<FadeInFadeOut>().fadeImage = overlay;
        var control = World.Make("GameControl").AddComponent<GameControl>();
        control.speed = 0.1f;
        control.MaxDayTime = 45;
        control.nigel = nigel.gameObject;
        control.ImageGO = fade;
        control.endGame = World.Make("EndGame");
        control.morningSkyColor = camera.backgroundColor;
        control.afternoonSkyColor = new Color(1, 0.6f, 0.3f, 1);
        control.nightSkyColor = new Color(0.05f, 0.05f, 0.2f, 1);
        return control;
    }

    /// <summary>
    /// ready false keeps the clock at 0, so the tests' Engine.Run times count from the scene's
    /// start.
    /// </summary>
    static (GameControl, PostProcessingController) Day(string scene)
    {
        GameControl control = null;
        PostProcessingController post = null;
        World.Load(scene, name =>
        {
            control = Control(World.Nigel(ready: false));
            post = PostProcessing();
        });
        return (control, post);
    }

    [Fact]
    public void In_WorldScene_the_sky_and_colour_grading_turn_afternoon_at_25_seconds_night_at_38_and_wrap_at_MaxDayTime()
    {
        var (control, post) = Day("WorldScene");
        var sky = Camera.main;

        // 24.9 s is still morning, and 0.2 s more passes 25 s.
        Engine.Run(24.9f);
        Assert.Equal(control.morningSkyColor, sky.backgroundColor);
        Assert.Same(post.dayCurve.curve, Grading(post));
        Engine.Run(0.2f);
        Assert.Equal(control.afternoonSkyColor, sky.backgroundColor);
        Assert.Same(post.afterNoonCurve.curve, Grading(post));
        // 25.1 + 13 = 38.1 s, which is past the night switch at 38.
        Engine.Run(13f);
        Assert.Equal(control.nightSkyColor, sky.backgroundColor);
        Assert.Same(post.nightCurve.curve, Grading(post));
        // 38.1 + 7.2 = 45.3 s, which is past MaxDayTime 45, so the day wraps back to morning.
        Engine.Run(7.2f);
        Assert.Equal(control.morningSkyColor, sky.backgroundColor);
        Assert.Same(post.dayCurve.curve, Grading(post));
    }

    [Fact]
    public void The_day_runs_only_in_WorldScene_and_a_scene_starting_at_night_takes_the_night_curve()
    {
        // Set before loading so the scene begins at night.
        GameControl.isNight = true;
        var (control, post) = Day("Scene1");

        Assert.Same(post.nightCurve.curve, Grading(post));
        // Outside WorldScene, 30 s leaves DayTimer at 0 and the sky at its morning colour.
        Engine.Run(30f);
        Assert.Equal(0f, control.DayTimer);
        Assert.Equal(control.morningSkyColor, Camera.main.backgroundColor);
    }

    [Fact]
    public void The_fifth_pair_fades_to_the_end_game_and_walking_into_endGame1_loads_Ending1_with_its_picture()
    {
        GameControl control = null;
        CameraFollow follow = null;
        Image overlay = null;
        World.Load("WorldScene", scene =>
        {
            // Only WorldScene gets Nigel and the game objects, while every loaded scene, Ending1
            // included, gets a pause canvas.
            if (scene == "WorldScene")
            {
                var nigel = World.Nigel(ready: false);
                control = Control(nigel);
                // endGame1 sits at y -4 as a child of endGame, so it is active only while endGame
                // is.
                World.Make("endGame1", 0, -4).Box().transform.parent = control.endGame.transform;
                overlay = control.ImageGO.GetComponent<Image>();
                follow = Camera.main.gameObject.AddComponent<CameraFollow>();
                follow.Nigel = nigel.gameObject;
                follow.camSpeed = 0.1f;
                follow.maxY = World.Make("maxY", 0, 10).transform;
                follow.minY = World.Make("minY", 0, -10).transform;
            }
            World.PauseCanvas();
        }, "WorldScene", "Ending1");
        Assert.Equal(1f, overlay.color.a, 1);
        // 23.1 s passes Nigel's 23 s stand, and by then the opaque overlay has faded to alpha 0.
        Engine.Run(23.1f);
        Assert.Equal(0f, overlay.color.a);
        Assert.False(control.endGame.activeSelf);

        // A fifth pair starts the fade: after 0.6 s the overlay is over half opaque while endGame
        // is still hidden.
        GameControl.matchAmount = 5;
        Engine.Run(0.6f);
        Assert.True(overlay.color.a > 0.5f);
        Assert.False(control.endGame.activeSelf);
        // 0.5 s later endGame is shown and Nigel has been placed at y -2.
        Engine.Run(0.5f);
        Assert.True(control.endGame.activeSelf);
        Assert.Equal(-2f, control.nigel.transform.position.y);
        Engine.Run(1f);
        Assert.Equal(0f, overlay.color.a);
        Assert.Equal(new Vector3(0, 0, -10), follow.transform.position);

        // Walking down for 0.3 s from y -2 toward endGame1 at y -4 reaches its box and loads
        // Ending1.
        World.Hold(0, -1, 0.3f);
        Assert.Equal("Ending1", SceneManager.GetActiveScene().name);
        Assert.True(GameObject.Find("EndingPicture1").activeInHierarchy);
        // GameObject.Find skips inactive objects, so a null result means the second picture exists
        // but is hidden.
        Assert.Null(GameObject.Find("EndingPicture2"));
    }
}
