/*
 * Walks the menu from the splash through the book's pages. Each test starts a fresh Game, waits
 * and taps at fixed top-left pixel positions, then checks screen text, printed sounds and
 * addresses, PlayerPrefs, Engine.quit and page materials. Star totals come from the Game's stars
 * argument or from a save written before Restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartShowsTheSplashForTwoSecondsThenTheCover()
    {
        using Game game = new Game();
        // The splash is still up at 1.8 s; a tap then does not open the book, and by 2 s the
        // splash is gone.
        game.Do("wait 1.8");
        Assert.Contains("texture SplashScreenTexture", game.Screen);
        game.Do("tap 270 480", "wait 0.2");
        Assert.DoesNotContain("SplashScreenTexture", game.Screen);
        Assert.DoesNotContain("sound: open", game.Printed);
    }

    [Fact]
    public void TappingTheCoverOpensTheBookAndShowsTheMainMenuASecondLater()
    {
        using Game game = new Game();
        // Past the 2 s splash, tapping the cover plays the open sound and animation; the main menu
        // follows a second later.
        game.Do("wait 2.1", "tap 270 480", "wait 0.3");
        Assert.Contains("sound: open", game.Printed);
        Assert.True(Game.Find("book").GetComponent<Animation>().IsPlaying("Open"));
        Assert.DoesNotContain("menu_options 2", game.Screen);
        game.Do("wait 1");
        Assert.Contains("texture menu_options 2", game.Screen);
    }

    [Fact]
    public void SoundTogglesMuteEffectsAndMusicAndAreKeptForTheNextStart()
    {
        using Game game = new Game();
        game.OpenBook();
        // 103 614 and 189 782 turn off effects and music: both PlayerPrefs keys become 1, both
        // icons switch, and both sources mute.
        game.Do("tap 103 614", "tap 189 782", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("SFX"));
        Assert.Equal(1, PlayerPrefs.GetInt("BGM"));
        Assert.Contains("texture menu_options 0", game.Screen);
        Assert.Contains("texture menu_options 1", game.Screen);
        Assert.True(Game.Find("Sound").GetComponent<AudioSource>().mute);
        Assert.True(Game.Find("Music").GetComponent<AudioSource>().mute);

        // Restart boots Menu again on the same folder, and the muted settings come back.
        game.Restart();
        game.OpenBook();
        Assert.Contains("texture menu_options 0", game.Screen);
        Assert.True(Game.Find("Music").GetComponent<AudioSource>().mute);
        game.Do("tap 103 614", "wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("SFX"));
        Assert.DoesNotContain("menu_options 0", game.Screen);
        Assert.False(Game.Find("Sound").GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void LinksAskTheSystemToOpenTheirAddresses()
    {
        using Game game = new Game();
        game.OpenBook();
        // Three links are on the main page and four on the about page opened by 437 600, so seven
        // addresses are printed in tap order.
        game.Do("tap 73 178", "tap 462 182", "tap 270 48", "tap 437 600", "wait 1", "tap 356 415", "tap 413 415", "tap 469 415", "tap 477 545");
        string[] urls = game.Printed.Split('\n').Where(l => l.StartsWith("open url: ")).ToArray();
        Assert.Equal(new[] {
            "open url: https://www.facebook.com/example.studio", "open url: http://www.studio.example/",
            "open url: market://details?id=com.examplestudio.ElymerChronicles", "open url: https://www.facebook.com/example.artist",
            "open url: http://exampleartist.deviantart.com/", "open url: https://sketchfab.com/ExampleArtist",
            "open url: https://soundcloud.com/example-composer/tracks" }, urls);
    }

    [Fact]
    public void AboutPageOpensAndGoesBackWithItsButtonOrEscape()
    {
        using Game game = new Game();
        game.OpenBook();
        game.Do("tap 437 600", "wait 1");
        Assert.Equal("menu_mats 1", Game.Find("Page 2").GetComponent<Renderer>().sharedMaterial.name);
        Assert.DoesNotContain("menu_options 2", game.Screen);
        game.Do("tap 270 888", "wait 1");
        Assert.Contains("texture menu_options 2", game.Screen);
        // Escape on the about page goes back to the main menu rather than quitting.
        game.Do("tap 437 600", "wait 1", "key Escape", "wait 1");
        Assert.Contains("texture menu_options 2", game.Screen);
        Assert.False(Engine.quit);
    }

    [Fact]
    public void QuitButtonOrEscapeOnTheMainMenuQuits()
    {
        // Each way of quitting gets its own fresh Game, since the first sets Engine.quit.
        using (Game game = new Game())
        {
            game.OpenBook();
            game.Do("tap 346 768");
            Assert.True(Engine.quit);
        }
        using (Game game = new Game())
        {
            game.OpenBook();
            game.Do("key Escape");
            Assert.True(Engine.quit);
        }
    }

    [Fact]
    public void ChapterPageCountsStarsBrowsesWithWrapAroundLocksAndGoesBack()
    {
        using Game game = new Game(stars: 34);
        game.ToChapters();
        Assert.Contains("label \"34/192\"", game.Screen);
        // 92 744 from the first chapter wraps round to the page using chapters_mats 3, which is
        // locked; two taps of 459 744 then reach another locked chapter.
        game.Do("tap 92 744", "wait 1.1");
        Assert.Equal("chapters_mats 3", Game.Find("Page 1").GetComponent<Renderer>().sharedMaterial.name);
        Assert.Contains("guitexture Lock: menu_options 5", game.Screen);
        game.Do("tap 459 744", "wait 1.1", "tap 459 744", "wait 1.1");
        Assert.Contains("guitexture Lock: menu_options 3", game.Screen);
        // Entering a locked chapter leaves the chapter page and its 34/192 total in place.
        game.Do("tap 265 434", "wait 1");
        Assert.Contains("label \"34/192\"", game.Screen);
        game.Do("tap 92 744", "wait 1.1");
        Assert.DoesNotContain("guitexture Lock", game.Screen);
        game.Do("tap 270 888", "wait 1");
        Assert.Contains("texture menu_options 2", game.Screen);
        game.Do("tap 270 322", "wait 1.6", "key Escape", "wait 1");
        Assert.Contains("texture menu_options 2", game.Screen);
    }

    [Fact]
    public void LevelPageShowsSavedStarsGoesBackAndStartsTheChosenLevel()
    {
        using Game game = new Game(stars: 41);
        // Save replaces the 41-star save: levels 0 to 10 get 3 stars (33) and index 16, chapter
        // two's first level, gets 2, making 35 in all; Restart reads the new save.
        game.Save(Enumerable.Range(0, 70).Select(i => i == 16 ? 2 : i < 11 ? 3 : 0).ToArray());
        game.Restart();
        game.ToLevels(2);
        Assert.Contains("label \"2/48\"", game.Screen);
        Assert.Contains("guitexture Lock: menu_options 7", game.Screen);
        Assert.Single(game.Screen.Split('\n'), l => l.StartsWith("gui texture level_stars"));
        Assert.Contains("texture level_stars 1 at (-1,", game.Screen);
        // 275 864 and Escape both return to the chapter page.
        game.Do("tap 275 864", "wait 1.6");
        Assert.Contains("label \"35/192\"", game.Screen);
        game.Do("tap 265 434", "wait 0.7", "key Escape", "wait 1.6");
        Assert.Contains("label \"35/192\"", game.Screen);
        // 202 418 is LevelX[1], LevelY[1], slot n = 5 of chapter two: 16 + 5 + 1 = 22.
        game.Do("tap 265 434", "wait 0.7", "tap 202 418");
        Assert.Equal(22, PlayerPrefs.GetInt("leveltoload"));
        // Choosing a level prints the flip sound and then the start sound last; the Game scene
        // loads a second later.
        Assert.EndsWith("sound: flip\nsound: start\n", game.Printed);
        game.Do("wait 1");
        Assert.Equal("Game", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FirstStartWithNoSaveShowsNoStars()
    {
        using Game game = new Game();
        game.ToLevels(1);
        Assert.Contains("label \"0/48\"", game.Screen);
        Assert.DoesNotContain("level_stars", game.Screen);
        Assert.DoesNotContain("Exception", game.Printed);
    }

    [Fact]
    public void ChaptersOpenAt35_70And105Stars()
    {
        // Game(stars - 1) fills levels three stars at a time, so 34 stars gives levels 0 to 10
        // three stars and level 11 one. One star short, ToLevels reaches no level page and no /48
        // total is drawn.
        foreach ((int chapter, int stars) in new[] { (2, 35), (3, 70), (4, 105) })
        {
            using (Game game = new Game(stars - 1))
            {
                game.ToLevels(chapter);
                Assert.DoesNotContain("/48", game.Screen);
            }
            using (Game game = new Game(stars))
            {
                game.ToLevels(chapter);
                Assert.Contains("/48", game.Screen);
            }
        }
    }
}
