/*
 * Checks the cold start: loading the scene joins the Photon room and sends exactly one 427
 * request, and the login panel opens only once that reply arrives.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartConnectsAsksForTheFirstScreenAndOpensLogin()
    {
        MainScene.Load();
        Engine.Run(0.5f);
        Assert.True(PhotonNetwork.inRoom);
        Assert.Single(Scene.Sent(427));
        Assert.False(Scene.Shown("GameController/PanelLogin"));

        Scene.Run("reply 427 {}");
        Assert.Equal(ScreenCode.LOGIN, GameController.CurrentScreen);
        Assert.True(Scene.Shown("GameController/PanelLogin"));
        Assert.Empty(Engine.Errors);
    }
}
