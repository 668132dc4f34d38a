/*
 * Builds a few objects per test with the World helpers, steps the engine by frames or seconds, and
 * judges the animal and puzzle scripts only by what they change: positions, facing scale, matchID,
 * sprites, colliders, active flags and the log. Loops capped by Time.time cover waits of random
 * length, so a script that never acts fails instead of hanging.
 */
using UnityEngine;
using Xunit;

/// <summary>The animals: wandering, following Nigel, and the puzzles that free or change them.</summary>
public class AnimalTests
{
    /// <summary>
    /// xUnit makes a fresh instance for each test, so the reset runs before every one of them.
    /// </summary>
    public AnimalTests() => World.Reset();

    /// <summary>
    /// The movement script is added last, after Rigidbody2D, Animator and SpriteRenderer, and
    /// returned before any frame runs, so a test can set speed, flags and references before the
    /// script first updates.
    /// </summary>
    static T Animal<T>(string name, float x, float y, string tag = "AiInteractable") where T : AiMovement, new()
    {
        var animal = World.Make(name, x, y, tag).Box();
        animal.AddComponent<Rigidbody2D>();
        animal.AddComponent<Animator>();
        animal.AddComponent<SpriteRenderer>();
        return animal.AddComponent<T>();
    }

    [Fact]
    public void An_animal_walks_waits_turns_and_walks_again_falls_to_the_ground_and_is_still_while_carried()
    {
        World.Make("Ground", 0, -2, "Ground").Box(100, 1);
        var penguin = Animal<AiMovement>("Penguin", 0, 0, "AiLover");
        penguin.speed = 1;
        penguin.gravity = 10;
        var place = penguin.transform;

        // At speed 1, 1.9 s gives at most 1.9 units, so passing 1.5 needs the penguin walking
        // right from about the first frame while the fall from y 0 settles on the ground.
        Engine.Run(1.9f);
        Assert.True(place.position.x > 1.5f);
        float landed = place.position.y;
        Assert.True(landed < -1f && landed > -1.5f);

        // The walk lasts 2 to 3 s, the wait 2 to 4 s.
        float stopped;
        // Frames run until x stops changing, which marks the end of the walk; the 3.1 s cap is the
        // longest walk plus a margin.
        do
        {
            stopped = place.position.x;
            Engine.Frame();
        } while (place.position.x != stopped && Time.time < 3.1f);
        // 1.9 s is still inside the shortest 2 s wait, so x must not move and the penguin still
        // faces right.
        Engine.Run(1.9f);
        Assert.Equal(stopped, place.position.x);
        Assert.Equal(1f, place.localScale.x);

        // The turn to scale -1 must come by 7.1 s: at most 3 s of walking plus 4 s of waiting.
        while (place.localScale.x == 1f && Time.time < 7.1f)
        {
            Engine.Frame();
        }
        Assert.Equal(-1f, place.localScale.x);
        float turned = place.position.x;
        Engine.Run(0.5f);
        Assert.True(place.position.x < turned);
        Assert.Equal(landed, place.position.y);

        var nigel = World.Make("Nigel", 0, 5);
        // Parenting to an object named Nigel, 5 units above the ground, is how carrying is set up
        // here; the penguin must neither walk nor fall for 3 s.
        place.parent = nigel.transform;
        var held = place.position;
        Engine.Run(3f);
        Assert.Equal(held.x, place.position.x);
        Assert.Equal(held.y, place.position.y);
    }

    [Fact]
    public void A_kiwi_called_more_than_three_times_follows_Nigel_to_its_love_area_and_stays_there()
    {
        var kiwi = Animal<AiFollowMovement>("Kiwi", 0.5f, 0);
        kiwi.isKiwi = true;
        var area = World.LoveArea(2, 12, 0);
        kiwi.myEndingPos = World.Make("KiwiEnd", 12, -0.5f).transform;
        var nigel = World.Nigel();
        kiwi.Nigel = nigel.gameObject;

        // After three calls 0.1 s apart and a walk right, x 0.5 and matchID 0 show the kiwi has
        // not started following.
        for (int call = 0; call < 3; call++)
        {
            World.Press(KeyCode.E);
            Engine.Run(0.1f);
        }
        World.Hold(1, 0, 0.5f);
        Assert.Equal(0.5f, kiwi.transform.position.x);
        Assert.Equal(0, kiwi.matchID);

        World.Hold(-1, 0, 0.5f);
        // The call after walking back is the one past three; it sets matchID 2 and starts the
        // following.
        World.PressBetweenSteps(KeyCode.E);
        Assert.Equal(2, kiwi.matchID);
        // 2 s of walking right takes Nigel past x 12, and the extra 2 s let the kiwi arrive; it
        // must end exactly on myEndingPos, not merely near it.
        World.Hold(1, 0, 2f);
        Engine.Run(2f);
        Assert.Equal(12f, kiwi.transform.position.x);
        Assert.Equal(-0.5f, kiwi.transform.position.y);

        World.Hold(-1, 0, 3f);
        Assert.Equal(12f, kiwi.transform.position.x);
    }

    [Fact]
    public void A_fish_follows_while_its_item_is_carried_and_stops_when_it_is_dropped()
    {
        var fish = Animal<AiFollowMovement>("Fish", -3, 0);
        fish.isFish = true;
        fish.importantObject = World.Item("Bucket", 0.5f, 0, 0).gameObject;
        var nigel = World.Nigel();
        fish.Nigel = nigel.gameObject;

        // The bucket is not carried yet, so this walk must leave the fish; walking back for the
        // same time returns Nigel to the bucket for the Space pick-up.
        World.Hold(1, 0, 1f);
        Assert.Equal(-3f, fish.transform.position.x);
        World.Hold(-1, 0, 1f);
        World.Press(KeyCode.Space);
        World.Hold(1, 0, 1f);
        Assert.True(fish.transform.position.x > 0f);

        World.Press(KeyCode.Space);
        // The run after the drop gives the fish time to stop before its x is taken as the resting
        // place.
        Engine.Run(0.3f);
        float dropped = fish.transform.position.x;
        World.Hold(1, 0, 1f);
        Assert.Equal(dropped, fish.transform.position.x);
    }

    [Fact]
    public void The_Key_opens_the_sheep_pen()
    {
        // The SheepPen box is 3 by 3 at the origin; the Key starts 5 away, outside it, so the
        // first frame shows the closed state.
        var pen = World.Make("SheepPen").Box(3, 3);
        pen.AddComponent<AudioSource>();
        var puzzle = pen.AddComponent<SheepPuzzle>();
        puzzle.Pen = World.Make("Pen").Box(3, 3, false);
        puzzle.Pen.AddComponent<SpriteRenderer>();
        puzzle.sheepInPen = World.Make("Sheep").Box();
        puzzle.sheepInPen.AddComponent<SpriteRenderer>();
        puzzle.OpenSprite = new Sprite();
        puzzle.ClosedSprite = new Sprite();
        var key = World.Make("Key", 5, 0).Box();
        Engine.Frame();
        Assert.Same(puzzle.ClosedSprite, puzzle.Pen.GetComponent<SpriteRenderer>().sprite);
        Assert.False(puzzle.sheepInPen.GetComponent<Collider2D>().enabled);

        // x 1 lies inside the 3-wide box, so a single frame with the Key there must free the
        // sheep.
        key.transform.position = new Vector3(1, 0, 0);
        string log = World.Log(Engine.Frame);
        Assert.Contains("Sheep now free", log);
        Assert.Same(puzzle.OpenSprite, puzzle.Pen.GetComponent<SpriteRenderer>().sprite);
        Assert.False(puzzle.Pen.GetComponent<Collider2D>().enabled);
        Assert.True(puzzle.sheepInPen.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void Only_the_PuzzleObject_with_ID_4_swaps_the_leaves_for_the_hedgehogs()
    {
        var leaves = World.Make("HedgehogPuzzle").Box(3, 3);
        leaves.AddComponent<AudioSource>();
        var puzzle = leaves.AddComponent<HedgehogPuzzle>();
        puzzle.leavesPileOne = World.Make("Leaves1");
        puzzle.leavesPileTwo = World.Make("Leaves2");
        puzzle.HedgehogOne = World.Make("Hedgehog1");
        puzzle.HedgehogTwo = World.Make("Hedgehog2");
        // Both pieces share the name PuzzleObject and differ only in their ID, 3 or 4, so the
        // puzzle must tell them apart by ID.
        var wrong = World.Item("PuzzleObject", 5, 0, 3);
        var right = World.Item("PuzzleObject", 9, 0, 4);
        Engine.Frame();

        wrong.transform.position = new Vector3(1, 0, 0);
        Engine.Run(0.1f);
        Assert.True(puzzle.leavesPileOne.activeSelf);
        Assert.False(puzzle.HedgehogOne.activeSelf);

        right.transform.position = new Vector3(-1, 0, 0);
        Engine.Run(0.1f);
        Assert.False(puzzle.leavesPileOne.activeSelf);
        Assert.False(puzzle.leavesPileTwo.activeSelf);
        Assert.True(puzzle.HedgehogOne.activeSelf);
        Assert.True(puzzle.HedgehogTwo.activeSelf);
    }

    [Fact]
    public void Only_the_Pebble_turns_the_penguin_from_pair_6_to_pair_1()
    {
        var penguin = Animal<AiMovement>("Penguin", 0, 0, "AiLover");
        penguin.gameObject.AddComponent<PenguinModifier>();
        var stone = World.Make("Stone", 5, 0).Box();
        var pebble = World.Make("Pebble", 9, 0).Box();
        // The first frame gives the penguin pair 6; the Stone moved to 0.5 keeps it there, so only
        // the Pebble changes it.
        Engine.Frame();
        Assert.Equal(6, penguin.matchID);

        stone.transform.position = new Vector3(0.5f, 0, 0);
        Engine.Frame();
        Assert.Equal(6, penguin.matchID);
        pebble.transform.position = new Vector3(-0.5f, 0, 0);
        Engine.Frame();
        Assert.Equal(1, penguin.matchID);
    }
}
