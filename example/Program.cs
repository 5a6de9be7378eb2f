// Starts Hexar Fall on the Unity stand-in: the Menu scene on a 540x960 screen at 30 frames a second,
// played from a script of a player's input (a file, or standard input when there is none or "-").
// The save folder (persistentDataPath) is "save" in the current folder, or the second argument.
using System;
using System.IO;
using UnityEngine;

TextReader script = args.Length > 0 && args[0] != "-" ? new StreamReader(args[0]) : Console.In;
Application.persistentDataPath = Path.GetFullPath(args.Length > 1 ? args[1] : "save");
Directory.CreateDirectory(Application.persistentDataPath);
Screen.width = 540;
Screen.height = 960;
Scenes.Register();
Engine.Boot("Menu");
string line;
while (!Engine.quit && (line = script.ReadLine()) != null)
    Player.Do(line);
