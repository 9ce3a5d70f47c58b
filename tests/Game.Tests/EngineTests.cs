using UnityEngine;
using Xunit;

/// <summary>What the game leans on in the engine stand-in, seen through a game class.</summary>
public class EngineTests
{
    [Fact]
    public void TutorialRingsStepOnTheirInvokeTimer()
    {
        UnityPlayer.Program.Boot();
        var ring = Engine.CreatePlaceholder("Rings", new[] { "TutorialRingAnimation" }, false).GetComponent<TutorialRingAnimation>();
        Engine.Frame();
        Assert.True(ring.GameObjectRing1.activeSelf);
        Assert.False(ring.GameObjectRing2.activeSelf);
        Engine.Run(0.35f);
        Assert.True(ring.GameObjectRing2.activeSelf);
        Assert.False(ring.GameObjectRing3.activeSelf);
        Engine.Run(0.3f);
        Assert.True(ring.GameObjectRing3.activeSelf);
        ring.stopRingAnimation();
        Engine.Run(1f);
        Assert.True(ring.GameObjectRing3.activeSelf);
        Assert.Empty(Engine.Errors);
    }
}
