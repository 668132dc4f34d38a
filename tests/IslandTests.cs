using UnityEngine;
using Xunit;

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

        Engine.Run(0.2f);
        float x = nigel.transform.position.x;
        Engine.Run(1f);
        Assert.Equal(-7f, nigel.transform.position.x - x, 3);
        Assert.Equal(-1f, nigel.transform.localScale.x);
        Assert.False(nigel.isLookingRight);
    }
}
