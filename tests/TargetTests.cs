/*
 * Checks the per-target-type cube scale table, where each half and inverse value follows from the
 * cube size, and a handler registry keyed by target type plus an int, in which a later
 * registration for the same key replaces the earlier one.
 */
using Xunit;

public class TargetTests
{
    [Fact]
    public void EachTargetTypeHasItsCubeScaleWithHalfAndInverse()
    {
        TargetConfigs.TargetConfig player = TargetConfigs.configs[TargetType.Player];
        Assert.Equal(0.2f, player.cubeSize);
        Assert.Equal(0.1f, player.halfCubeSize);
        // With a cube size of 0.2 the inverse is 1 / 0.2 = 5; the comparison allows four decimal
        // places because float division need not give exactly 5.
        Assert.Equal(5f, player.inverseCubeSize, 4);
        Assert.Equal(0.1f, TargetConfigs.configs[TargetType.TeamBase].cubeSize);
        // An inverse of 10 matches a cube size of 0.1, the same size the team base has.
        Assert.Equal(10f, TargetConfigs.configs[TargetType.FusionTower].inverseCubeSize, 4);
    }

    [Fact]
    public void HandlerRegistryFindsTheLatestHandlerOfATargetAndThrowsForAnUnknownOne()
    {
        var registry = new HandlerRegistry();
        var calls = new System.Collections.Generic.List<string>();
        registry.RegisterHandler(TargetType.Player, 3, () => calls.Add("first"));
        // Registering the same type and int again replaces the first handler, so only "second"
        // runs below.
        registry.RegisterHandler(TargetType.Player, 3, () => calls.Add("second"));
        registry.RegisterHandler(TargetType.TeamBase, 3, () => calls.Add("base"));

        registry.GetHandler(TargetType.Player, 3)();
        registry.GetHandler(TargetType.TeamBase, 3)();
        Assert.Equal(new[] { "second", "base" }, calls);
        // Both parts of the key must match: a known type with another int throws, and so does
        // another type with the same int.
        Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => registry.GetHandler(TargetType.Player, 4));
        Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => registry.GetHandler(TargetType.FusionTower, 3));
    }
}
