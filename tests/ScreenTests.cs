using Mothership;
using UnityEngine;
using Xunit;

public class ScreenTests : SceneTest
{
    [Fact]
    public void VictoryLabelSetterWritesTheTextIntoItsInspectorLabel()
    {
        var label = new GameObject("label").AddComponent<UILabel>();
        var setter = new GameObject("victory").AddComponent<VictoryLabelSetter>();
        typeof(VictoryLabelSetter).GetField("victoryLabel", System.Reflection.BindingFlags.Instance
            | System.Reflection.BindingFlags.NonPublic).SetValue(setter, label);

        setter.SetVictoryLabel("Team A wins");

        Assert.Equal("Team A wins", label.text);
    }

    [Fact]
    public void ConfirmDialogsShowTheirCostAndHide()
    {
        var gc = new GameObject("gc").AddComponent<ConfirmGcTransactionDialog>();
        gc.GCCost = new GameObject("gcCost").AddComponent<UILabel>();
        var rp = new GameObject("rp").AddComponent<ConfirmRpTransactionDialog>();
        rp.RPCost = new GameObject("rpCost").AddComponent<UILabel>();
        gc.gameObject.SetActive(false);
        rp.gameObject.SetActive(false);

        gc.Show(250u);
        rp.Show(1200u);
        Assert.True(gc.gameObject.activeSelf);
        Assert.Equal("250", gc.GCCost.text);
        Assert.True(rp.gameObject.activeSelf);
        Assert.Equal("1200", rp.RPCost.text);

        gc.Hide();
        rp.Hide();
        Assert.False(gc.gameObject.activeSelf);
        Assert.False(rp.gameObject.activeSelf);
    }
}
