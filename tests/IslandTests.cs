/*
 * Drives Nigel with held axes and single key presses from the World helpers, then reads positions,
 * parents, play counts or active flags after a set run of seconds. Tests that pass ready: false
 * first run past Nigel's 23 s standing time before moving him.
 */
using UnityEngine;
using Xunit;

/// <summary>Nigel on the island: walking, squawking, carrying, the camera and the tutorial arrows.</summary>
public class IslandTests
{
    public IslandTests() => World.Reset();

    [Fact]
    public void Nigel_stands_for_23_seconds_then_walks_7_units_a_second_facing_his_way()
    {
        var nigel = World.Nigel(ready: false);
        Input.horizontal = -1;
        Engine.Run(22.9f);
        Assert.Equal(0f, nigel.transform.position.x);

        // The 0.2 s carries time past 23 s, so the 1 s that follows is all walking and must cover
        // 7 units left.
        Engine.Run(0.2f);
        float x = nigel.transform.position.x;
        Engine.Run(1f);
        Assert.Equal(-7f, nigel.transform.position.x - x, 3);
        Assert.Equal(-1f, nigel.transform.localScale.x);
        Assert.False(nigel.isLookingRight);
    }

    [Fact]
    public void E_plays_the_call_and_a_second_E_within_half_a_second_does_not()
    {
        var call = World.Nigel().GetComponent<AudioSource>();
        World.Press(KeyCode.E);
        Assert.Equal(1, call.playCount);

        // Calls come at about 0, 0.3 and 0.6 s; the third plays only because the half second
        // counts from the last call that played, since from the ignored press at 0.3 it would be
        // too soon.
        Engine.Run(0.3f);
        World.Press(KeyCode.E);
        Assert.Equal(1, call.playCount);

        Engine.Run(0.3f);
        World.Press(KeyCode.E);
        Assert.Equal(2, call.playCount);

        Engine.Run(0.6f);
        World.PressBetweenSteps(KeyCode.E);
        Assert.Equal(3, call.playCount);
    }

    [Fact]
    public void Space_carries_an_item_with_Nigel_and_Space_again_puts_it_down_where_he_stands()
    {
        var key = World.Item("Key", 2, 0, 0);
        var prompt = World.Make("Spacebar");
        key.gameObject.AddComponent<SpacebarAppear>().Spacebar = prompt;
        var nigel = World.Nigel();
        Assert.False(prompt.activeSelf);

        // 0.2 s of walking moves Nigel 1.4 units toward the Key at x 2, close enough for the
        // prompt.
        World.Hold(1, 0, 0.2f);
        Assert.True(prompt.activeSelf);
        World.PressBetweenSteps(KeyCode.Space);
        Engine.Run(0.3f);
        Assert.Same(nigel.transform, key.transform.parent);
        Assert.True(key.isBeingHeld);
        Assert.False(prompt.activeSelf);

        // Carried for 1 s at 7 units a second, the Key goes from 2 to 9; after the drop Nigel
        // walks on and it must stay at 9 with no parent.
        World.Hold(1, 0, 1f);
        Assert.Equal(9f, key.transform.position.x, 3);
        World.PressBetweenSteps(KeyCode.Space);
        Engine.Run(0.3f);
        World.Hold(1, 0, 1f);
        Assert.Null(key.transform.parent);
        Assert.False(key.isBeingHeld);
        Assert.Equal(9f, key.transform.position.x, 3);
    }

    [Fact]
    public void A_puzzle_piece_sounds_on_Space_and_is_removed_when_it_touches_its_destroyer()
    {
        var piece = World.Item("PuzzlePiece", 0.5f, 0, 0).gameObject;
        var sound = piece.AddComponent<AudioSource>();
        piece.AddComponent<PuzzlePieceDestroyer>().DestroyerTag = "Basket";
        // The Stone at 2.5 lies on the way to the Basket, so the piece must survive other objects
        // and vanish only at the tagged one, between 0.2 and 0.5 s of walking.
        World.Make("Stone", 2.5f, 0).Box();
        World.Make("Basket", 4, 0).Box();
        World.Nigel();

        World.Press(KeyCode.Space);
        Assert.Equal(1, sound.playCount);
        World.Hold(1, 0, 0.2f);
        Assert.Contains(piece, Engine.objects);
        World.Hold(1, 0, 0.3f);
        Assert.DoesNotContain(piece, Engine.objects);
    }

    [Fact]
    public void The_camera_keeps_two_units_ahead_of_Nigel_holds_at_the_bounds_and_the_layers_shift_by_depth()
    {
        var nigel = World.Nigel(ready: false);
        var camera = World.Make("Main Camera", 0, 0, "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        var follow = camera.AddComponent<CameraFollow>();
        follow.Nigel = nigel.gameObject;
        follow.camSpeed = 1;
        follow.windDist = 1;
        follow.maxX = World.Make("maxX", 10, 0).transform;
        follow.minX = World.Make("minX", -10, 0).transform;
        follow.maxY = World.Make("maxY", 0, 10).transform;
        follow.minY = World.Make("minY", 0, -10).transform;
        var near = World.Make("Hills").transform;
        var far = World.Make("Clouds").transform;
        near.position = new Vector3(0, 0, 1);
        far.position = new Vector3(0, 0, 2);
        var parallax = camera.AddComponent<Parallax>();
        parallax.backgrounds = new[] { near, far };
        parallax.cam = camera.transform;
        parallax.smoothing = 50;
        // 23.1 s passes Nigel's standing time so the held axis moves him.
        Engine.Run(23.1f);

        World.Hold(1, 0, 0.5f);
        Assert.Equal(nigel.transform.position.x + 2, camera.transform.position.x, 3);
        Assert.Equal(-10f, camera.transform.position.z);
        // Depths 1 and 2 make the far layer shift twice as far as the near one.
        Assert.Equal(2 * near.position.x, far.position.x, 3);
        Assert.True(near.position.x > 0);

        // Turning left, 0.1 s is enough for the camera to swap from 2 units ahead on the right to
        // 2 ahead on the left.
        World.Hold(-1, 0, 0.1f);
        Assert.Equal(nigel.transform.position.x - 2, camera.transform.position.x, 3);

        // 2 s more at 7 units a second would carry the camera well past x 10, so ending at 10
        // shows maxX holds it.
        World.Hold(1, 0, 2f);
        Assert.Equal(10f, camera.transform.position.x, 3);
    }

    [Fact]
    public void The_arrows_show_after_6_seconds_until_W_A_S_or_D_then_the_off_screen_arrows_6_seconds_later()
    {
        var tutorial = World.Make("Tutorial").AddComponent<ArrowsFadeIn>();
        tutorial.arrows = World.Make("Arrows");
        tutorial.MoveOffScreenArrows = World.Make("OffScreenArrows");
        Engine.Run(5.9f);
        Assert.False(tutorial.arrows.activeSelf);
        Engine.Run(0.2f);
        Assert.True(tutorial.arrows.activeSelf);

        // E is not a movement key and must leave the arrows; D hides them and starts the 6 s count
        // for the off-screen arrows.
        World.Press(KeyCode.E);
        Assert.True(tutorial.arrows.activeSelf);
        World.Press(KeyCode.D);
        Assert.False(tutorial.arrows.activeSelf);
        Engine.Run(5.9f);
        Assert.False(tutorial.MoveOffScreenArrows.activeSelf);
        Engine.Run(0.2f);
        Assert.True(tutorial.MoveOffScreenArrows.activeSelf);
    }
}
