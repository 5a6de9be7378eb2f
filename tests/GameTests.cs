/*
 * Plays whole games through the Game helper and checks the scene afterwards. Most tests tap
 * through the menu to a level, then feed arrow taps, drags, pinches and waits before asserting on
 * tiles, avatars, the camera, saved progress, printed sounds and screen text. All of them share
 * the engine's static state, so they rely on each Game rebooting it on a fresh save folder and on
 * parallel test runs being disabled.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests
{
    static Tiles Tile(string name) => Game.Find(name).GetComponent<Tiles>();

    static int TileCount => GameObject.FindGameObjectsWithTag("Tile").Length;

    [Fact]
    public void ChosenLevelIsBuiltWithTheAvatarOnItsStartAndControlASecondLater()
    {
        using Game game = new Game();
        // 202 is LevelX[1] and 259 is LevelY[0], so this starts the second level of chapter one,
        // not the tutorial level that Play(1) picks.
        game.ToLevels(1);
        game.Do("tap 202 259", "wait 1");
        Assert.Equal(7, TileCount);
        Assert.Equal("startmat (Instance)", Game.Find("5").GetComponent<Renderer>().sharedMaterial.name);
        Assert.Equal(4, Tile("1").Tiletype);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Collectable").Length);
        Assert.Same(Game.Find("5"), Game.Avatar.currentTile);
        Assert.Equal(Game.Find("5").transform.position, Game.Find("Character").transform.position);
        // One second in, the start animation and the closing page flip are still playing, and the
        // avatar is still in menus.
        Assert.True(Game.Find("Character").GetComponent<Animation>().IsPlaying("Start_new"));
        Assert.True(Game.Find("Page 4").GetComponent<Animation>().IsPlaying("Flip"));
        Assert.True(Game.Avatar.inMenus);
        game.Do("wait 1");
        Assert.False(Game.Find("Page 4").GetComponent<Renderer>().enabled);
        Assert.False(Game.Avatar.inMenus);
    }

    [Fact]
    public void ArrowButtonsStepOneTileStopAtEdgesAndCollapseTheTileLeft()
    {
        using Game game = new Game();
        game.Play(1);
        // Two arrow taps from the start tile 5 leave the avatar on tile 4.
        game.Walk(Game.Left, Game.Down);
        Assert.Equal("4", Game.Avatar.currentTile.name);
        // Stepping back Right to 5 collapses tile 4, which GameObject.Find then no longer returns.
        game.Do($"tap {Game.Right}", "wait 1.5");
        Assert.Equal("5", Game.Avatar.currentTile.name);
        Assert.Equal(Game.Find("5").transform.position, Game.Find("Character").transform.position);
        Assert.Null(Game.Find("4"));
        Assert.Contains("texture ControlsTex 1", game.Screen);
        Assert.DoesNotContain("Exception", game.Printed);
    }

    [Fact]
    public void DraggingBuildsAYellowRouteThatDraggingBackShortensAndTheAvatarWalks()
    {
        using Game game = new Game();
        game.Play(1);
        // Three legs, 4 to 5, 5 to 6 and back to 5, over 0.6 s: nine numbers give 9 / 2 - 1 = 3
        // legs of Frames(0.2) = 6 frames each, and dragging back onto 5 drops 6 from the route.
        game.Do($"drag {Game.At("4")} {Game.At("5")} {Game.At("6")} {Game.At("5")} 0.6");
        Assert.Equal(new[] { "4", "5" }, Game.Avatar.route.Select(t => t.name));
        Assert.Equal(Color.yellow, Game.Find("5").GetComponent<Renderer>().sharedMaterial.color);
        Assert.Equal(Color.white, Game.Find("6").GetComponent<Renderer>().sharedMaterial.color);
        game.Do("wait 1.5");
        Assert.Equal(Game.Find("5").transform.position, Game.Find("Character").transform.position);
    }

    [Fact]
    public void TouchOnTheFloorPicksTheClosestTile()
    {
        using Game game = new Game();
        game.Play(1);
        // A floor point 0.2 units aside and one unit back from tile 5, turned into top-left pixels
        // as Player expects; the touch should still choose tile 5.
        Vector3 beyond = Game.Find("5").transform.position + new Vector3(0.2f, 0, -1);
        Vector3 p = Camera.main.WorldToScreenPoint(beyond);
        game.Do($"tap {p.x:0} {Screen.height - p.y:0}", "wait 1.5");
        Assert.Equal("5", Game.Avatar.currentTile.name);
    }

    [Fact]
    public void CameraPansWithTheCameraButtonAndDoubleTapDragZoomsByPinchAndFollowsTheAvatar()
    {
        using Game game = new Game();
        game.Play(1);
        Transform camera = Camera.main.transform;
        Vector3 start = camera.position;
        // The tap ends and the drag begins at the same spot a frame later, within Input's 0.5 s
        // and 40 px, so the drag's touch has tapCount 2 and pans the camera.
        game.Do("tap 200 300", "drag 200 300 250 300 0.3");
        Assert.True(camera.position.x < start.x - 0.5f && camera.position.z > start.z + 0.5f);

        // After 72 787 the arrows move the camera: once it settles, one more Up shifts it by
        // exactly (-0.5, 0.5, 0), with the avatar on tile 4.
        game.Do("tap 72 787", $"tap {Game.Up}", "wait 0.3");
        Vector3 panned = camera.position;
        game.Do($"tap {Game.Up}");
        Assert.Equal(panned + new Vector3(-0.5f, 0.5f, 0), camera.position);
        Assert.Equal("4", Game.Avatar.currentTile.name);

        // The fingers start apart = 100 px and spread by 300 over Frames(0.5) = 15 frames to 400
        // px; the zoom stops at orthographic size 1.
        game.Do("pinch 270 400 300 0.5");
        Assert.Equal(1, Camera.main.orthographicSize);
        // A negative distance starts them at 100 + 400 = 500 px and closes them to 100 px; the
        // zoom stops at size 10.
        game.Do("pinch 270 400 -400 0.5");
        Assert.Equal(10, Camera.main.orthographicSize);

        // 72 883 hands the camera back to the avatar, which it then follows to within 0.1.
        game.Do("tap 72 883", "wait 0.3", $"tap {Game.Right}", "wait 0.2");
        Assert.True(Vector3.Distance(Game.Find("Character").transform.position, camera.position) < 0.1f);
    }

    [Fact]
    public void WalkingOntoACollectableCountsItWithItsSoundAndRemovesIt()
    {
        using Game game = new Game();
        game.Play(1);
        // The second Right step lands on a collectable: 0.2 s later the counter is 1, its sound
        // was printed and its break animation plays.
        game.Do($"tap {Game.Right}", "wait 0.8", $"tap {Game.Right}", "wait 0.2");
        Assert.Equal(1, Camera.main.GetComponent<GameGUI>().collectables);
        Assert.Contains("sound: collectable", game.Printed);
        Assert.Contains(GameObject.FindGameObjectsWithTag("Collectable"), c => c.GetComponent<Animation>().IsPlaying("Collectable_Break"));
        game.Do("wait 0.6");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Collectable").Length);
    }

    [Fact]
    public void SteppingOnAButtonFadesItsTargetsBackInAndOut()
    {
        using Game game = new Game(stars: 105);
        game.Play(20);
        Assert.True(Tile("8").fading);
        // The with expression sets alpha to 1, so only red, green and blue are compared.
        Assert.Equal(new Color(0.0739f, 0.02285f, 1), Game.Find("8").GetComponent<Renderer>().sharedMaterial.color with { a = 1 });
        game.Walk(Game.Right, Game.Right);
        Assert.Equal("11", Game.Avatar.currentTile.name);
        Assert.False(Tile("8").fading);
        Assert.True(Tile("10").fading);
        game.Walk(Game.Right);
        // Moving tile 11 to the origin and running Frames(0.1) = 3 frames must print no exception.
        Game.Find("11").transform.position = Vector3.zero;
        game.Do("wait 0.1");
        Assert.DoesNotContain("Exception", game.Printed);
    }

    [Fact]
    public void SteppingOnATeleportMovesTheAvatarToItsPair()
    {
        using Game game = new Game(stars: 105);
        // (33 + 15) / 16 = 3 and (33 - 1) % 16 = 0: the first slot of chapter three.
        game.Play(33);
        game.Walk(Game.Right, Game.Right, Game.Right);
        Assert.Equal("1", Game.Avatar.currentTile.name);
        Assert.Contains("sound: teleport", game.Printed);
        Assert.Equal(Game.Find("1").transform.position.x, Game.Find("Character").transform.position.x);
        Assert.Equal(Game.Find("Character"), Camera.main.GetComponent<CameraToCharacter>().target);
        game.Walk(Game.Right);
        Assert.Equal("2", Game.Avatar.currentTile.name);
        game.Walk(Game.Left);
        Assert.Equal("12", Game.Avatar.currentTile.name);
        // Exactly two teleport lines, so the Left step from 2 to 12 went through a teleport too.
        Assert.Equal(2, game.Printed.Split('\n').Count(l => l == "sound: teleport"));
        Game.Find("1").transform.position = Vector3.zero;
        game.Do("wait 0.1");
        Assert.DoesNotContain("Exception", game.Printed);
    }

    [Fact]
    public void CloneLevelSwapsControlBetweenTwoAvatarsThatCannotShareATile()
    {
        using Game game = new Game(stars: 105);
        // (49 + 15) / 16 = 4: the first slot of chapter four, with the avatar on 5 and the clone
        // on 1.
        game.Play(49);
        Assert.Equal("5", Game.Avatar.currentTile.name);
        Assert.Equal("1", Game.Clone.currentTile.name);
        game.Walk(Game.Up);
        Assert.Equal("5", Game.Avatar.currentTile.name);

        // 72 691 gives control to the clone, yet Down still leaves it on tile 1.
        game.Do("tap 72 691", "wait 0.5", $"tap {Game.Down}", "wait 0.8");
        Assert.True(Game.Clone.CloneActive);
        Assert.Equal("1", Game.Clone.currentTile.name);
        // With help open, the tap on tile 2 only turns a page, so the clone stays put; three more
        // taps close all four pages.
        game.Do("tap 485 893", "wait 0.1", $"tap {Game.At("2")}", "wait 0.8");
        Assert.Equal("1", Game.Clone.currentTile.name);
        game.Do("tap 270 400", "tap 270 400", "tap 270 400", "wait 1.1");
        game.Do($"tap {Game.Right}", "wait 1");
        Assert.Equal("2", Game.Clone.currentTile.name);
        Assert.Equal("5", Game.Avatar.currentTile.name);
        Assert.Null(Game.Find("1"));

        // Tapping the avatar hands control back to it, so Right moves it from 5 to 6 while the
        // clone stays on 2.
        game.Do("wait 0.5", $"tap {Game.At("Character")}", "wait 0.5", $"tap {Game.Right}", "wait 0.8");
        Assert.False(Game.Avatar.CloneActive);
        Assert.Equal("6", Game.Avatar.currentTile.name);
        Assert.Equal("2", Game.Clone.currentTile.name);
        Assert.DoesNotContain("Exception", game.Printed);
    }

    [Fact]
    public void AvatarWithNoTileLeftToStepToLoses()
    {
        using Game game = new Game();
        game.Play(1);
        // Four steps strand the avatar; the lose sound comes only after 1.2 s more.
        game.Walk(Game.Right, Game.Up, Game.Right, Game.Down);
        Assert.DoesNotContain("sound: lose", game.Printed);
        game.Do("wait 1.2");
        Assert.Contains("sound: lose", game.Printed);
        Assert.True(Game.Find("Character").GetComponent<Animation>().IsPlaying("Lose"));
    }

    [Fact]
    public void ReachingTheFinishSavesTheStarsShowsThemAndGoesToTheNextLevel()
    {
        using Game game = new Game();
        game.Play(1);
        game.Walk(Game.Right, Game.Right, Game.Up, Game.Left, Game.Left);
        Assert.Contains("sound: win", game.Printed);
        SaveProgress saved = SaveProgress.Load(game.Progress);
        Assert.Equal(1, saved.Levels[0]);
        Assert.Equal(3, saved.Collectables[0]);
        Assert.Contains("guitexture Stars: LevelComplete 3", game.Screen);
        // 275 696 loads the next level: leveltoload becomes 2, a fresh 7-tile board is built, and
        // the stars and the complete flag clear.
        game.Do("tap 275 696", "wait 1.2");
        Assert.Equal(2, PlayerPrefs.GetInt("leveltoload"));
        Assert.Equal(7, TileCount);
        Assert.DoesNotContain("guitexture Stars", game.Screen);
        Assert.False(Camera.main.GetComponent<GameGUI>().complete);
    }

    [Fact]
    public void FinishPageRestartsTheLevelOrGoesToTheMenuAndASaveKeepsTheBestStars()
    {
        using Game game = new Game();
        // Index 1 already holds 3 stars, so the win on level 2 must leave the saved count at 3.
        game.Save(Enumerable.Range(0, 70).Select(i => i == 1 ? 3 : 0).ToArray());
        game.Play(2);
        game.Walk(Game.Up);
        Assert.Contains("sound: win", game.Printed);
        Assert.Equal(3, SaveProgress.Load(game.Progress).Collectables[1]);
        game.Do("tap 275 504", "wait 2.8");
        Assert.Equal(7, TileCount);
        Assert.Equal("5", Game.Avatar.currentTile.name);
        game.Do($"tap {Game.Up}", "wait 0.8", "tap 270 886", "wait 1");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Contains("texture menu_options 2", game.Screen);
    }

    [Fact]
    public void TopButtonsExitToTheMainMenuAndRestartTheLevel()
    {
        using Game game = new Game();
        game.Play(1);
        // After one step, 492 48 restarts the level: tile 4 and all three collectables are back.
        game.Do($"tap {Game.Right}", "wait 0.8", "tap 492 48", "wait 1.2");
        Assert.Equal("4", Game.Avatar.currentTile.name);
        Assert.NotNull(Game.Find("4"));
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Collectable").Length);
        game.Do("tap 48 48", "wait 0.8");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Contains("texture menu_options 2", game.Screen);
    }

    [Fact]
    public void HelpShowsFourPagesEachTapFlipsOneThenPlayResumes()
    {
        using Game game = new Game();
        game.Play(1);
        // 485 893 opens help, with Page 1 centred on screen and pages 1 to 4 showing helpScreens 0
        // to 3.
        game.Do("tap 485 893", "wait 0.1");
        Assert.Contains("object Page 1 at (270,480)", game.Screen);
        for (int i = 1; i <= 4; i++)
        {
            Renderer page = Game.Find("Page " + i).GetComponent<Renderer>();
            Assert.True(page.enabled);
            Assert.Equal("helpScreens " + (i - 1), page.sharedMaterial.mainTexture.name);
        }
        Assert.True(Game.Avatar.inMenus);
        game.Do("tap 270 400", "wait 0.1");
        Assert.True(Game.Find("Page 1").GetComponent<Animation>().IsPlaying("Flip"));
        game.Do("tap 270 400", "tap 270 400", "tap 270 400", "wait 1.1");
        Assert.False(Game.Avatar.inMenus);
        Assert.False(Game.Find("Page 4").GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void TutorialShowsItsLinesOneATapThenPlayResumes()
    {
        using Game game = new Game();
        game.ToLevels(1);
        // 74 259 is LevelX[0], LevelY[0], the first level, whose tutorial shows one line a tap;
        // four taps at 270 200 pass it, as Play(1) does.
        game.Do("tap 74 259", "wait 3");
        Assert.Contains("label \"Drag along the tiles to make a path\"", game.Screen);
        Assert.True(Game.Avatar.inMenus);
        game.Do("tap 270 200");
        Assert.Contains("label \"Double tap then drag or tap the camera Icon to look around\"", game.Screen);
        game.Do("tap 270 200", "tap 270 200");
        Assert.Contains("label \"Quickly double tap to reset the camera\" at (108,557,297,288) size 21", game.Screen);
        game.Do("tap 270 200", "wait 0.1");
        Assert.DoesNotContain("label", game.Screen);
        Assert.False(Game.Avatar.inMenus);
    }

    [Fact]
    public void MusicLoopsUnderTheLoopFix()
    {
        using Game game = new Game();
        // After 38 s the music is still playing, less than 2 s into its clip, with two music lines
        // printed.
        game.Do("wait 38");
        AudioSource music = Game.Find("Music").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.True(music.time < 2);
        Assert.Equal(2, game.Printed.Split('\n').Count(l => l == "sound: music"));
    }

    [Fact]
    public void WideScreensAreLetterboxedTo9By16()
    {
        using Game game = new Game(width: 1080);
        game.Do("wait 0.1");
        Assert.Equal(new Rect(0.25f, 0, 0.5f, 1), Camera.main.rect);
        Assert.Equal(new Rect(-270, -480, 540, 960), Game.Find("Background").GetComponent<GUITexture>().pixelInset);
        // Each tap is shifted 270 px right to hit the same button as on the 540 px screen.
        game.Do("wait 2.1", "tap 540 480", "wait 1.5");
        Assert.Contains("texture menu_options 2 at (691,134,81,96)", game.Screen);
        // 344 is LevelX[0] + 270, so this plays level 1; the 7 s wait covers its start.
        game.Do("tap 540 322", "wait 1", "tap 540 434", "wait 0.7", "tap 344 259", "wait 7");
        Assert.Contains("texture tex1 at (0,0,540,960)", game.Screen);
        Assert.Equal(new Vector3(0.5625f, 1, 1), Game.Find("Background").transform.localScale);
        game.Do("tap 540 200", "tap 540 200", "tap 540 200", "tap 540 200", "wait 0.2");
        Assert.Contains("texture ControlsTex 1 at (297,648,486,288)", game.Screen);
    }
}
