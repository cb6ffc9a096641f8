// The start: plays the game as text. Each line on standard input is a command (see README.md).
using System;
using UnityEngine;

using (GameHost host = new GameHost())
{
    string line;

    while (EngineLoop.IsRunning && (line = Console.ReadLine()) != null)
        host.Execute(line);
}
