using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    static Tiles Tile(string name) => Game.Find(name).GetComponent<Tiles>();

    static MakeGrid Grid => Game.Find("Grid").GetComponent<MakeGrid>();

    [Fact]
    public void ReturnTileAndAdjoiningTileRefuseEdgesGapsFadedTilesAndTheOtherAvatar()
    {
        using (Game game = new Game(stars: 105))
        {
            game.Play(33);
            GameObject start = Game.Find("9"), next = Game.Find("10");
            Assert.Same(start, Grid.ReturnTile(start, 0));
            Assert.Same(start, Grid.ReturnTile(start, 1));
            Assert.Same(start, Grid.ReturnTile(start, 3));
            Assert.Same(Game.Find("12"), Grid.ReturnTile(Game.Find("12"), 2));
            Assert.Same(next, Grid.ReturnTile(start, 2));
            Assert.True(Grid.AdjoiningTile(start, next));
            Assert.False(Grid.AdjoiningTile(start, start));
            Assert.False(Grid.AdjoiningTile(start, Game.Find("11")));
            Assert.False(Grid.AdjoiningTile(start, Game.Find("1")));
            Tile("10").Swap();
            Assert.Same(start, Grid.ReturnTile(start, 2));
        }
        using (Game game = new Game(stars: 105))
        {
            game.Play(49);
            Assert.Same(Game.Find("5"), Grid.ReturnTile(Game.Find("5"), 0));
            game.Do("tap 72 691", "wait 0.5");
            Assert.Same(Game.Find("1"), Grid.ReturnTile(Game.Find("1"), 1));
            Assert.Same(Game.Find("2"), Grid.ReturnTile(Game.Find("1"), 2));
        }
    }

    [Fact]
    public void CollapseBreaksSinglesCracksTwoHitTilesFirstAndKeepsTheRest()
    {
        using (Game game = new Game())
        {
            game.Play(5);
            foreach (string name in new[] { "1", "4", "5", "6", "7" })
                Tile(name).Collapse();
            Assert.Equal(1, Tile("7").hits);
            Assert.StartsWith("cracked", Game.Find("7").GetComponent<Renderer>().sharedMaterial.name);
            game.Do("wait 0.6");
            Assert.Null(Game.Find("5"));
            Assert.Null(Game.Find("6"));
            Assert.NotNull(Game.Find("7"));
            Tile("7").Collapse();
            game.Do("wait 0.6");
            Assert.Null(Game.Find("7"));
            Assert.False(Tile("4").fading);
            Assert.False(Tile("1").fading);
        }
        using (Game game = new Game(stars: 105))
        {
            game.Play(33);
            Tile("12").Collapse();
            game.Do("wait 0.6");
            Assert.False(Tile("12").fading);
        }
        using (Game game = new Game(stars: 105))
        {
            game.Play(20);
            Tile("11").Collapse();
            game.Do("wait 0.6");
            Assert.False(Tile("11").fading);
        }
    }

    [Fact]
    public void SwapFadesATargetAndBackButNotATileThatIsBreaking()
    {
        using Game game = new Game(stars: 105);
        game.Play(20);
        Tiles target = Tile("8");
        target.Swap();
        Assert.False(target.fading);
        target.Swap();
        Assert.True(target.fading);
        game.Do("wait 1");
        Assert.True(Game.Find("8").GetComponent<Renderer>().sharedMaterial.color.a < 0.5f);
        Tile("12").Collapse();
        Tile("12").Swap();
        Assert.True(Tile("12").fading);
    }

    [Fact]
    public void TeleportDoesNotSendTheAvatarStraightBackButDoesOnANewVisit()
    {
        using Game game = new Game(stars: 105);
        game.Play(33);
        game.Walk(Game.Right, Game.Right, Game.Right);
        game.Do("wait 0.7");
        Assert.Equal("1", Game.Avatar.currentTile.name);
        Assert.Same(Game.Find("12"), Game.Avatar.oneWayPort);
        game.Walk(Game.Right, Game.Left);
        Assert.Equal("12", Game.Avatar.currentTile.name);
        Assert.Equal(2, game.Printed.Split('\n').Count(l => l == "sound: teleport"));
    }

    [Fact]
    public void AvatarOnAFadingTileLosesInACloneLevel()
    {
        using Game game = new Game(stars: 105);
        game.Play(50);
        Tile("11").Swap();
        game.Do("wait 0.1");
        Assert.Contains("sound: lose", game.Printed);
        Assert.True(Game.Find("Clone").GetComponent<Animation>().IsPlaying("Lose"));
    }

    [Fact]
    public void LevelDataListsReachTheGrid()
    {
        using (Game game = new Game(stars: 105))
        {
            game.Play(20);
            Assert.Equal(2, Tile("11").Tiletype);
            Assert.Equal(1, Tile("11").buttonValue);
            Assert.Equal(11, Game.Find("11").layer);
            Assert.True(Tile("8").fading);
            Assert.Equal(1, Tile("8").buttonIndex);
            Assert.Equal(1, Tile("10").buttonIndex);
            Assert.Equal(0, Tile("10").Tiletype);
            Assert.Equal(1, Tile("10").glow);
            Assert.Equal(new[] { "2", "5", "7" }, GameObject.FindGameObjectsWithTag("Collectable")
                .Select(c => GameObject.FindGameObjectsWithTag("Tile").Single(t => t.transform.position.x == c.transform.position.x && t.transform.position.z == c.transform.position.z).name).OrderBy(n => n));
            Assert.Equal(0, Camera.main.GetComponent<Tutorials>().tutorialNumber);
        }
        using (Game game = new Game(stars: 105))
        {
            game.Play(19);
            Assert.Equal(3, Tile("7").buttonValue);
            Assert.Equal(3, Tile("4").buttonIndex);
            Assert.StartsWith("button 2", Game.Find("7").GetComponent<Renderer>().sharedMaterial.name);
        }
        using (Game game = new Game(stars: 105))
        {
            game.Play(42);
            Assert.Equal(new[] { 2, 2, 3, 3 }, new[] { "25", "11", "15", "1" }.Select(n => Tile(n).teleportIndex));
            Assert.Equal(new[] { 2, 2, 3, 3 }, Game.Find("Grid").GetComponent<Loader>().TeleportTargetValues);
            Assert.Equal(12, Game.Find("25").layer);
        }
    }
}
