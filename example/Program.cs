using System;
using UnityEngine;

// Does the engine's part: loads the first scene, then reads the player's commands, one a line.
Scenes.Register();
Engine.Load("Loading");
for (string line; (line = Console.ReadLine()) != null;)
{
    Console.WriteLine("> " + line);
    Commands.Run(line);
}
