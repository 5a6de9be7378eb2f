// The host's part of a player: runs the engine's frames and feeds a script of taps, holds, drags,
// pinches and keys, in screen pixels from the top-left as a person sees the screen.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Player
{
    static void Frame(params Vector2[] fingers)
    {
        Input.SetFingers(fingers);
        Engine.Frame();
    }

    static Vector2 At(float x, float y) => new Vector2(x, Screen.height - y);

    static int Frames(float seconds) => Math.Max(1, (int)Math.Round(seconds * 30));

    // One command a line: wait S, tap X Y, hold X Y S, drag X1 Y1 X2 Y2 [X3 Y3 ...] S, pinch X Y D S, key NAME, look.
    public static void Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return;
        float[] n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0).ToArray();
        switch (words[0])
        {
            case "wait":
                for (int i = 0; i < Frames(n[0]); i++)
                    Frame();
                break;
            case "tap":
                Frame(At(n[0], n[1]));
                Frame();
                break;
            case "hold":
                for (int i = 0; i < Frames(n[2]); i++)
                    Frame(At(n[0], n[1]));
                Frame();
                break;
            case "drag":
                int legs = n.Length / 2 - 1, steps = Frames(n[n.Length - 1] / legs);
                Frame(At(n[0], n[1]));
                for (int leg = 0; leg < legs; leg++)
                    for (int i = 1; i <= steps; i++)
                    {
                        int a = 2 * leg;
                        Frame(At(n[a] + (n[a + 2] - n[a]) * i / steps, n[a + 1] + (n[a + 3] - n[a + 1]) * i / steps));
                    }
                Frame();
                break;
            case "pinch":
                float apart = 100 + Math.Max(0, -n[2]);
                for (int i = 0, k = Frames(n[3]); i <= k; i++)
                {
                    float half = (apart + n[2] * i / k) / 2;
                    Frame(At(n[0] - half, n[1]), At(n[0] + half, n[1]));
                }
                Frame();
                break;
            case "key":
                KeyCode key = Enum.Parse<KeyCode>(words[1], true);
                Input.keysDown.Add(key);
                Frame();
                Input.keysUp.Add(key);
                Frame();
                break;
            case "look":
                Console.Write(Engine.ScreenText());
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }
}
