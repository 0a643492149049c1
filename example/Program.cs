using System;
using UnityEngine;

// One command a line on standard input, until its end or Application.Quit.
Host.Begin();
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null) Host.Do(line);
// Unity writes the saved settings when the game quits.
PlayerPrefs.Save();
