using UnityEngine;
using Xunit;

public class LoginTests : SceneTest
{
    [Fact]
    public void LoginInputKeepsOnlyNameCharactersOnceStarted()
    {
        var field = new GameObject("username").AddComponent<LoginInput>();
        PlayerLoop.Frame(Frame);

        field.Insert("Rob_o.7-x y!@é");

        Assert.Equal("Rob_o.7-xy", field.value);
    }
}
