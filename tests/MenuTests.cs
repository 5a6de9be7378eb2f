using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartShowsTheSplashForTwoSecondsThenTheCover()
    {
        using Game game = new Game();
        game.Do("wait 1.9");
        Assert.Contains("texture SplashScreenTexture", game.Screen);
        game.Do("wait 0.2");
        Assert.DoesNotContain("SplashScreenTexture", game.Screen);
        Assert.Contains("object book", game.Screen);
    }
}
