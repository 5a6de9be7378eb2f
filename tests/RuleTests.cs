/*
 * Drives a Game harness through numbered levels and checks grid and tile rules: moves between
 * tiles, two-stage tile collapse, the clone's effect on buttons and teleports, losing on a fading
 * tile, and level data reaching the tiles. Each test disposes its Game through using, so the next
 * Game starts fresh.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// Looks a tile up by object name and returns its Tiles component, the holder of hits, fading
    /// and button fields.
    /// </summary>
    static Tiles Tile(string name) => Game.Find(name).GetComponent<Tiles>();

    static MakeGrid Grid => Game.Find("Grid").GetComponent<MakeGrid>();

    [Fact]
    public void ReturnTileAndAdjoiningTileRefuseEdgesGapsAndFadedTiles()
    {
        using Game game = new Game(stars: 105);
        game.Play(33);
        GameObject start = Game.Find("9"), next = Game.Find("10");
        // ReturnTile hands back the tile it was given when the move in that direction index is
        // refused; from tile 9 only index 2 leads on.
        Assert.Same(start, Grid.ReturnTile(start, 0));
        Assert.Same(start, Grid.ReturnTile(start, 1));
        Assert.Same(start, Grid.ReturnTile(start, 3));
        Assert.Same(Game.Find("12"), Grid.ReturnTile(Game.Find("12"), 2));
        Assert.Same(next, Grid.ReturnTile(start, 2));
        Assert.True(Grid.AdjoiningTile(start, next));
        Assert.False(Grid.AdjoiningTile(start, start));
        Assert.False(Grid.AdjoiningTile(start, Game.Find("11")));
        Assert.False(Grid.AdjoiningTile(start, Game.Find("1")));
        // After Swap, the same move from tile 9 is refused, which is the faded-tile case.
        Tile("10").Swap();
        Assert.Same(start, Grid.ReturnTile(start, 2));
    }

    [Fact]
    public void CollapseCracksTwoHitTilesFirstKeepsInfiniteAndButtonTilesAndABreakingTileRefusesSwap()
    {
        using (Game game = new Game())
        {
            game.Play(5);
            // Tile 7 needs two hits: the first Collapse leaves hits at 1 and a cracked material,
            // and the tile still exists after the wait.
            Tile("4").Collapse();
            Tile("7").Collapse();
            Assert.Equal(1, Tile("7").hits);
            Assert.StartsWith("cracked", Game.Find("7").GetComponent<Renderer>().sharedMaterial.name);
            game.Do("wait 0.6");
            Assert.NotNull(Game.Find("7"));
            // A second Collapse and then Swap set fading, and 0.6 seconds later the object is
            // gone.
            Tile("7").Collapse();
            Tile("7").Swap();
            Assert.True(Tile("7").fading);
            game.Do("wait 0.6");
            Assert.Null(Game.Find("7"));
            // Tile 4 took a Collapse yet never fades.
            Assert.False(Tile("4").fading);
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
    public void AvatarOnAFadingTileLosesInACloneLevel()
    {
        using Game game = new Game(stars: 105);
        game.Play(62);
        game.Walk(Game.Right);
        game.Do("tap 72 691", "wait 0.5");
        game.Walk(Game.Right, Game.Right);
        // When the tile under the avatar is fading, the lose sound plays and the Clone object
        // plays its Lose animation.
        Assert.True(Tile("12").fading);
        Assert.Contains("sound: lose", game.Printed);
        Assert.True(Game.Find("Clone").GetComponent<Animation>().IsPlaying("Lose"));
    }

    [Fact]
    public void CloneOnAButtonFadesItsTargetsAndOnATeleportComesOutAtItsPair()
    {
        using (Game game = new Game(stars: 105))
        {
            game.Play(56);
            // Level 56 starts with tile 13 fading, and the clone walking onto tile 3 clears it.
            Assert.True(Tile("13").fading);
            game.Do("tap 72 691", "wait 0.5");
            game.Walk(Game.Right, Game.Right);
            Assert.Equal("3", Game.Clone.currentTile.name);
            Assert.False(Tile("13").fading);
        }
        using (Game game = new Game(stars: 105))
        {
            game.Play(64);
            game.Do("tap 72 691", "wait 0.5");
            game.Walk(Game.Right, Game.Right);
            // The clone comes out on tile 5 at that tile's x position, and the camera then follows
            // the clone.
            Assert.Equal("5", Game.Clone.currentTile.name);
            Assert.Equal(Game.Find("5").transform.position.x, Game.Find("Clone").transform.position.x);
            Assert.Same(Game.Find("Clone"), Camera.main.GetComponent<CameraToCharacter>().target);
        }
    }

    [Fact]
    public void LevelDataListsReachTheGrid()
    {
        using Game game = new Game(stars: 105);
        game.Play(20);
        Assert.Equal(2, Tile("11").Tiletype);
        Assert.Equal(1, Tile("11").buttonValue);
        Assert.Equal(11, Game.Find("11").layer);
        Assert.True(Tile("8").fading);
        Assert.Equal(1, Tile("8").buttonIndex);
        Assert.Equal(1, Tile("10").buttonIndex);
        Assert.Equal(0, Tile("10").Tiletype);
        Assert.Equal(1, Tile("10").glow);
        // Single requires exactly one tile at each collectable's x and z, and the names are sorted
        // before the compare.
        Assert.Equal(new[] { "2", "5", "7" }, GameObject.FindGameObjectsWithTag("Collectable")
            .Select(c => GameObject.FindGameObjectsWithTag("Tile").Single(t => t.transform.position.x == c.transform.position.x && t.transform.position.z == c.transform.position.z).name).OrderBy(n => n));
    }
}
