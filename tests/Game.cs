// Test helper: the game started as the README's start does, on a save folder of its own, played
// through example's Player with what it prints kept.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
    /// <summary>
    /// Screen taps in pixels from the top-left on a 540 by 960 screen.
    /// </summary>
    public const string Up = "230 749", Right = "340 749", Down = "340 868", Left = "230 868";
    /// <summary>
    /// Level buttons form a 4 by 4 grid: LevelX holds the columns and LevelY holds the rows.
    /// </summary>
    static readonly int[] LevelX = { 74, 202, 335, 464 }, LevelY = { 259, 418, 576, 734 };

    readonly StringWriter printed = new StringWriter();
    readonly TextWriter console = Console.Out;
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "hexarfall-" + Guid.NewGuid());

    // stars: a save from earlier play, 3 stars a level from the first.
    public Game(int stars = 0, int width = 540)
    {
        UnityEngine.Screen.width = width;
        // The height is always 960; only the width varies between tests.
        UnityEngine.Screen.height = 960;
        Directory.CreateDirectory(Folder);
        Application.persistentDataPath = Folder;
        if (stars > 0)
            Save(Enumerable.Range(0, 70).Select(i => Math.Clamp(stars - 3 * i, 0, 3)).ToArray());
        // The output is captured so that tests can check lines such as "sound: win". Dispose
        // restores the console and deletes the save folder.
        Console.SetOut(printed);
        Scenes.Register();
        Restart();
    }

    // The game started again on the same save folder.
    public void Restart() => Engine.Boot("Menu");

    public string Progress => Path.Combine(Folder, "Progress.xml");

    /// <summary>
    /// A level counts as done when it holds at least one collectable.
    /// </summary>
    public void Save(int[] collectables) => new SaveProgress { Levels = collectables.Select(c => c > 0 ? 1 : 0).ToArray(), Collectables = collectables }.Save(Progress);

    public string Printed => printed.ToString();

    public string Screen => Engine.ScreenText();

    public void Do(params string[] lines)
    {
        foreach (string line in lines)
            Player.Do(line);
    }

    // Taps each arrow button in turn, leaving the avatar time for each step.
    public void Walk(params string[] arrows)
    {
        foreach (string arrow in arrows)
            Do($"tap {arrow}", "wait 0.8");
    }

    public void OpenBook() => Do("wait 2.1", "tap 270 480", "wait 1.5");

    public void ToChapters()
    {
        OpenBook();
        Do("tap 270 322", "wait 1");
    }

    public void ToLevels(int chapter)
    {
        ToChapters();
        for (int i = 1; i < chapter; i++)
            Do("tap 459 744", "wait 1.1");
        Do("tap 265 434", "wait 0.7");
    }

    // From the start through the menu to the level, ready for control (level 1's tutorial passed).
    public void Play(int level)
    {
        // Chapter is level/16 rounded up. Level 20 gives chapter 2 and n = 3, which is the fourth
        // button of the top row.
        ToLevels((level + 15) / 16);
        int n = (level - 1) % 16;
        Do($"tap {LevelX[n % 4]} {LevelY[n / 4]}", "wait 4");
        if (level == 1)
            Do("tap 270 200", "tap 270 200", "tap 270 200", "tap 270 200", "wait 0.2");
    }

    public static GameObject Find(string name) => GameObject.Find(name);

    public static Character Avatar => Find("Character").GetComponent<Character>();

    public static CloneCharacter Clone => Find("Clone").GetComponent<CloneCharacter>();

    // Where a person sees the object, in pixels from the top-left.
    public static string At(string name)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(Find(name).transform.position);
        // Unity's screen y counts from the bottom, so it is flipped to count from the top.
        return $"{p.x:0} {UnityEngine.Screen.height - p.y:0}";
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(Folder, true);
    }
}
