using Xunit;

// The start's own run: the scene walks to the crate, opens it and moves rounds into the bag.
public class StartTests
{
    [Fact]
    public void ExampleRunsTheSceneToTheEnd()
    {
        TestScene.Reset();
        Program.Main();
        Assert.False(UiPlayer.ins.r.root.activeSelf);
        Assert.Equal(13, ActorStatic.GetQuantity(User.ins.pawn.s.thingSs.Find(x => x.path == "ammo")));
    }
}
