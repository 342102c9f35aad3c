using Xunit;

public class TargetTests
{
    [Fact]
    public void EachTargetTypeHasItsCubeScaleWithHalfAndInverse()
    {
        TargetConfigs.TargetConfig player = TargetConfigs.configs[TargetType.Player];
        Assert.Equal(0.2f, player.value);
        Assert.Equal(0.1f, player.halfValue);
        Assert.Equal(5f, player.inverseValue, 4);
        Assert.Equal(0.1f, TargetConfigs.configs[TargetType.TeamBase].value);
        Assert.Equal(10f, TargetConfigs.configs[TargetType.FusionTower].inverseValue, 4);
    }
}
