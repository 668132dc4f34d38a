// Each scene's objects, built from the scripts of src/ with their inspector fields set, as a scene
// file would hold them. The art is left out: sprites and clips are blank and named.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

static partial class Program
{
    /// <summary>
    /// This is filled only by Island, and Snapshot reads it to name the hue curve the
    /// post-processing profile holds.
    /// </summary>
    static readonly Dictionary<AnimationCurve, string> curveNames = new Dictionary<AnimationCurve, string>();

    /// <summary>
    /// Title, WorldScene, Scene1 and the three islands get their own objects, while Ending1 to
    /// Ending3 get only the pause canvas. Every scene gets the pause canvas, made last.
    /// </summary>
    static void Build(string scene)
    {
        if (scene == "Title") Title();
        if (scene == "WorldScene") Island();
        if (scene == "Scene1") Flying(false);
        if (scene == "Kapiti" || scene == "Mana1" || scene == "Mana2") Flying(true);
        PauseCanvas();
    }

    /// <summary>
    /// The position is set before the parent, and setting a parent does not move the child, so x
    /// and y stay world coordinates, not offsets. For example, Make("Bubble", -6, 1.5f, kaka) sits
    /// at world (-6, 1.5), 1.5 above the Kaka.
    /// </summary>
    static GameObject Make(string name, float x, float y, GameObject parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y, 0);
        go.transform.parent = parent?.transform;
        return go;
    }

    /// <summary>
    /// The box is centred on the object, with width and height as its full size, so Box(2, 2) at
    /// (5, 0) spans x 4 to 6. If either box of a touching pair is a trigger, trigger messages are
    /// sent; when both are solid, collision messages are sent.
    /// </summary>
    static GameObject Box(this GameObject go, float width, float height, bool trigger = true)
    {
        var box = go.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// This returns the new component, whereas Box returns the object, so a call chain ends with
    /// With.
    /// </summary>
    static T With<T>(this GameObject go) where T : Component, new() => go.AddComponent<T>();

    /// <summary>
    /// The camera sits at z -10, and its background matches the island's morning sky colour.
    /// </summary>
    static GameObject Camera(bool fade)
    {
        var camera = Make("Main Camera", 0, 0, null, "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.With<Camera>().backgroundColor = new Color(0.5f, 0.8f, 1f, 1f);
        // With fade set, a black Fade image becomes the camera's child, and FadeInFadeOut starts
        // at alpha 1 and clears it over its 1 s fadeTime, which is 50 frames. Island passes false
        // and builds its own top-level Fade for GameControl.
        if (fade == true)
        {
            var overlay = Make("Fade", 0, 0, camera).With<Image>();
            overlay.color = Color.black;
            camera.With<FadeInFadeOut>().fadeImage = overlay;
        }
        return camera;
    }

    /// <summary>The pause canvas of every scene, with the end-game UI and its three pictures.</summary>
    static void PauseCanvas()
    {
        // The menus and the end-game UI are children of the canvas, so their keys read like
        // "PauseCanvas/OptionsMenu/Resolution", and hiding a parent hides them too.
        var canvas = Make("PauseCanvas", 0, 0);
        var menu = canvas.With<PauseMenuManager>();
        menu.pauseMenu = Make("PauseMenu", 0, 0, canvas);
        menu.optionsMenu = Make("OptionsMenu", 0, 0, canvas);
        menu.resDrop = Make("Resolution", 0, 0, menu.optionsMenu).With<Dropdown>();
        menu.endGameUI = Make("EndGameUI", 0, 0, canvas);
        menu.endingPic1 = Make("EndingPicture1", 0, 0, menu.endGameUI);
        menu.endingPic2 = Make("EndingPicture2", 0, 0, menu.endGameUI);
        menu.endingPic3 = Make("EndingPicture3", 0, 0, menu.endGameUI);
        menu.master = new AudioMixer();
        // Both exposed parameters start at 0, which is the first value Snapshot prints as "mixer
        // MasterVolume" and "mixer SoundEffectsMaster".
        menu.master.exposed["MasterVolume"] = 0;
        menu.master.exposed["SoundEffectsMaster"] = 0;
    }

    static void Title()
    {
        var bird = Make("TitleNigel", -5, 2);
        bird.With<UINigelManager>().anim = bird.With<Animator>();

        var overlay = Make("Overlay", 0, 0).With<Image>();
        // The trigger at (5, 0) is 2 wide, and Nigel's box is 1 wide, so the two overlap once
        // Nigel's x passes 3.5, because |dx| must be below (2 + 1) / 2.
        Make("StartTrigger", 5, 0).Box(2, 2).With<UISceneManager>().FadeInImage = overlay;

        // The player walks into the start trigger.
        var player = Make("Nigel", 0, 0, null, "Player").Box(1, 1);
        player.With<Rigidbody2D>();
        player.With<AudioSource>();
        player.With<EmptyMovement>();
    }

    /// <summary>Scene1 flies with NigelFinalMovement; the islands with the older NigelMovement.</summary>
    static void Flying(bool older)
    {
        // In the flying scenes, Nigel is solid and untagged, and Ground is solid too, so they meet
        // through collision messages. Ground spans y -9 to -7, so Nigel touches it below y -6.5.
        var nigel = Make("Nigel", 0, 0).Box(1, 1, false);
        nigel.With<Rigidbody2D>();
        nigel.With<Animator>();
        if (older == true)
        {
            var movement = nigel.With<NigelMovement>();
            movement.speed = 5;
            movement.rotationSpeed = 2;
            movement.TimeModifier = 2;
        }
        else
        {
            var movement = nigel.With<NigelFinalMovement>();
            movement.speed = 5;
            movement.rotationSpeed = 2;
            movement.gravity = 1;
            movement.constantHorizontalSpeed = 2;
            movement.maxDivingSpeed = 10;
            movement.timeModifier = 2;
        }
        Make("Ground", 0, -8, null, "Ground").Box(200, 2, false);
        Camera(true);
        // These four boxes frame the flight. The box at x 30 is 2 wide and 60 tall and is reached
        // past x 28.5; its twin stands at x -30; Mana1SM is a ceiling at y 20 spanning x -28 to
        // 28; and the 4 by 4 box sits at (14, -5).
        Make("KapitiSM", 30, 0).Box(2, 60);
        Make("Mana2SM", -30, 0).Box(2, 60);
        Make("Mana1SM", 0, 20).Box(56, 2);
        Make("FlyingScene", 14, -5).Box(4, 4);
    }

    static GameObject Item(string name, float x, float y, int matchID, bool matchable = false)
    {
        // An item is a 1 by 1 trigger tagged Interactable, and its Interactables component gets
        // the matchID and the matchable flag.
        var item = Make(name, x, y, null, "Interactable").Box(1, 1);
        var interactable = item.With<Interactables>();
        interactable.matchID = matchID;
        interactable.IsMatchable = matchable;
        return item;
    }

    static LoveAreaManager LoveArea(int pairID, float x, float y, bool creature = true)
    {
        // The name carries the pair ID, as in LoveArea7. AiMovement matches only on a Lover-tagged
        // area whose PairID equals its matchID.
        var area = Make("LoveArea" + pairID, x, y, null, "Lover").Box(2, 2);
        area.With<AudioSource>();
        var love = area.With<LoveAreaManager>();
        love.PairID = pairID;
        love.isCreature = creature;
        // The heart and its particles are children placed one unit above the area.
        love.heart = Make("Heart", x, y + 1, area);
        love.heartParticles = Make("HeartParticles", x, y + 1, area);
        return love;
    }

    static T Animal<T>(string name, float x, float y, string tag, int matchID, float speed, LoveAreaManager area) where T : AiMovement, new()
    {
        var animal = Make(name, x, y, null, tag).Box(1, 1);
        // A Rigidbody2D is needed because AiMovement moves only through rb.MovePosition.
        animal.With<Rigidbody2D>();
        animal.With<Animator>();
        animal.With<SpriteRenderer>();
        var movement = animal.With<T>();
        movement.matchID = matchID;
        movement.speed = speed;
        // On a match, AiMovement puts the animal at this area's position.
        movement.myEndingPos = area.transform;
        if (movement is AiFollowMovement follower)
        {
            // Find returns only an object that already exists, which is why Island makes Nigel
            // before any animal.
            follower.Nigel = GameObject.Find("Nigel");
        }
        return movement;
    }

    /// <summary>
    /// The island. Row y = 0: the sheep pen, the kaka, Nigel, the Pebble and the penguin; y = 6:
    /// the fish and the kiwi; y = 12: the hedgehog puzzle; y = -8: the nest and the puzzle piece.
    /// </summary>
    static void Island()
    {
        // Nigel is made first, so GameObject.Find("Nigel") in Animal succeeds.
        var nigel = Make("Nigel", 0, 0, null, "Player").Box(1, 1);
        nigel.With<Rigidbody2D>();
        nigel.With<AudioSource>();
        nigel.With<EmptyMovement>();

        var camera = Camera(false);
        var follow = camera.With<CameraFollow>();
        follow.Nigel = nigel;
        follow.camSpeed = 0.1f;
        follow.windDist = 1;
        follow.maxX = Make("maxX", 30, 0).transform;
        follow.minX = Make("minX", -30, 0).transform;
        // Only the vertical bounds are tagged, as maxY and minY; the horizontal bounds are reached
        // through their transforms alone.
        follow.maxY = Make("maxY", 0, 15, null, "maxY").transform;
        follow.minY = Make("minY", 0, -10, null, "minY").transform;
        var parallax = camera.With<Parallax>();
        parallax.cam = camera.transform;
        parallax.smoothing = 1;
        parallax.backgrounds = new[] { Make("Hills", 0, 0).transform, Make("Clouds", 0, 5).transform };
        // Make always gives z 0, so the layers get their depths, 1 and 2, here.
        parallax.backgrounds[0].position = new Vector3(0, 0, 1);
        parallax.backgrounds[1].position = new Vector3(0, 5, 2);

        var fade = Make("Fade", 0, 0);
        var overlay = fade.With<Image>();
        overlay.color = Color.black;
        fade.With<FadeInFadeOut>().fadeImage = overlay;
        var endGame = Make("EndGame", 0, 0);
        // The three end-game boxes are children of EndGame, placed at y -4 with x -3, 0 and 3.
        Make("endGame1", -3, -4, endGame).Box(1, 1);
        Make("endGame2", 0, -4, endGame).Box(1, 1);
        Make("endGame3", 3, -4, endGame).Box(1, 1);
        var control = Make("GameControl", 0, 0).With<GameControl>();
        control.speed = 0.1f;
        control.MaxDayTime = 60;
        control.nigel = nigel;
        control.endGame = endGame;
        control.ImageGO = fade;
        // The morning sky equals the camera's starting background, so the first sky change prints
        // only when GameControl moves on from morning.
        control.morningSkyColor = new Color(0.5f, 0.8f, 1f, 1f);
        control.afternoonSkyColor = new Color(1f, 0.6f, 0.3f, 1f);
        control.nightSkyColor = new Color(0.05f, 0.05f, 0.2f, 1f);

        var post = Make("PostProcessing", 0, 0).With<PostProcessingController>();
        post.postProfile = new PostProcessingProfile();
        post.pinkColor = new Color(1f, 0.4f, 0.7f, 1f);
        post.dayCurve = new ColorGradingCurve { curve = new AnimationCurve() };
        post.afterNoonCurve = new ColorGradingCurve { curve = new AnimationCurve() };
        post.nightCurve = new ColorGradingCurve { curve = new AnimationCurve() };
        // The three curves are registered by name so that Snapshot can print "day", "afternoon" or
        // "night".
        curveNames[post.dayCurve.curve] = "day";
        curveNames[post.afterNoonCurve.curve] = "afternoon";
        curveNames[post.nightCurve.curve] = "night";

        var music = Make("Music", 0, 0);
        music.With<AudioSource>();
        music.With<AudioManager>();

        var arrows = Make("Tutorial", 0, 0).With<ArrowsFadeIn>();
        arrows.arrows = Make("Arrows", 0, 1, arrows.gameObject);
        arrows.MoveOffScreenArrows = Make("OffScreenArrows", 0, 1, arrows.gameObject);

        var kaka = Make("Kaka", -6, 0).Box(2, 2);
        kaka.With<AudioSource>();
        var helper = kaka.With<KaKaHelper>();
        helper.Bubble = Make("Bubble", -6, 1.5f, kaka);
        helper.hintImage = Make("Hint", -6, 1.5f, kaka);
        // The hint needs a SpriteRenderer so that Snapshot can print "Kaka/Hint sprite" whenever
        // the helper swaps in one of the named sprites.
        helper.hintImage.With<SpriteRenderer>();
        helper.sheepHint = new Sprite { name = "sheep" };
        helper.KiwiHint = new Sprite { name = "kiwi" };
        helper.penguinHint = new Sprite { name = "penguin" };
        helper.FishHint = new Sprite { name = "fish" };
        helper.hedgeHogHint = new Sprite { name = "hedgehog" };
        helper.EndHeart = new Sprite { name = "heart" };

        // Ground spans y -1.6 to -0.4. A 1 by 1 animal at y 0 overlaps it, since |0 - (-1)| = 1 is
        // below 1.1, so it is grounded from the first physics step. The penguin at y 1 is not
        // grounded and falls until its y drops below 0.1.
        Make("Ground", 0, -1, null, "Ground").Box(60, 1.2f);

        // The sheep pen and its Key; the sheep is carried to its love area once freed.
        var sheep = Animal<AiMovement>("Sheep", -14, 0, "AiLover", 7, 0, LoveArea(7, -20, 0));
        sheep.gameObject.With<Interactables>();
        var pen = Make("SheepPen", -14, 0).Box(3, 3);
        pen.With<AudioSource>();
        var puzzle = pen.With<SheepPuzzle>();
        puzzle.sheepInPen = sheep.gameObject;
        puzzle.Pen = Make("Pen", -14, 0, pen).Box(3, 3, false);
        puzzle.Pen.With<SpriteRenderer>();
        puzzle.OpenSprite = new Sprite { name = "open pen" };
        puzzle.ClosedSprite = new Sprite { name = "closed pen" };
        Item("Key", -10, 0, 0);

        // The penguin, carried once the Pebble has given it pair ID 1.
        Item("Pebble", 3, 0, 0);
        // The penguin's matchID 6 differs from its area's pair ID 1, so AiMovement's match test
        // fails until its matchID becomes 1.
        var penguin = Animal<AiMovement>("Penguin", 7, 1, "AiLover", 6, 1, LoveArea(1, 16, 0));
        penguin.gravity = 10;
        penguin.gameObject.With<PenguinModifier>();
        penguin.gameObject.With<Interactables>();

        // The kiwi stands until called; the fish follows while its bucket is carried.
        Animal<AiFollowMovement>("Kiwi", 6, 6, "AiInteractable", 0, 0, LoveArea(2, 16, 6)).isKiwi = true;
        var fish = Animal<AiFollowMovement>("Fish", -6, 6, "AiInteractable", 3, 1, LoveArea(3, -20, 6));
        fish.isFish = true;
        fish.importantObject = Item("Bucket", -2, 6, 0);

        // The hedgehogs sleep under the leaves until the PuzzleObject with ID 4 comes.
        var hedgehogs = Make("HedgehogPuzzle", 8, 12).Box(3, 3);
        hedgehogs.With<AudioSource>();
        var leaves = hedgehogs.With<HedgehogPuzzle>();
        leaves.leavesPileOne = Make("Leaves1", 7, 12);
        leaves.leavesPileTwo = Make("Leaves2", 9, 12);
        var puzzleObject = Item("PuzzleObject", 2, 12, 4);
        var hedgehogArea = LoveArea(5, 18, 12);
        var hedgehogOne = Animal<AiFollowMovement>("Hedgehog1", 7, 12, "AiInteractable", 5, 1, hedgehogArea);
        // Only the first hedgehog is tagged AiInteractable. Both hedgehogs share one area, with
        // pair ID 5 equal to their matchID.
        var hedgehogTwo = Animal<AiFollowMovement>("Hedgehog2", 9, 12, "Untagged", 5, 1, hedgehogArea);
        foreach (var hedgehog in new[] { hedgehogOne, hedgehogTwo })
        {
            hedgehog.isHedgehog = true;
            hedgehog.importantObject = puzzleObject;
        }
        leaves.HedgehogOne = hedgehogOne.gameObject;
        leaves.HedgehogTwo = hedgehogTwo.gameObject;

        // An object area compares the first two matchable items that enter it.
        LoveArea(0, -8, -8, false);
        Item("Shell1", -4, -8, 8, true);
        Item("Shell2", -12, -8, 8, true);
        Item("Stone", -6, -10, 9, true);
        var piece = Item("PuzzlePiece", 4, -8, 0);
        piece.With<AudioSource>();
        piece.With<PuzzlePieceDestroyer>().DestroyerTag = "Basket";
        // The Spacebar prompt is a child of the piece, placed one unit above it.
        piece.With<SpacebarAppear>().Spacebar = Make("Spacebar", 4, -7, piece);
        Make("Basket", 8, -8).Box(1, 1);

        int pattern = 0;
        foreach (var x in new[] { -10f, 0f, 10f })
        {
            // The name is built before pattern++, so Bird0, Bird1 and Bird2 get flight patterns 0,
            // 1 and 2, at x -10, 0 and 10.
            var bird = Make("Bird" + pattern, x, 20).With<RandomBirdFlights>();
            bird.flightPatternID = pattern++;
            bird.isBird = true;
            bird.speed = 2;
            bird.range = 4;
        }
    }
}
