// The start: does the engine's part. It registers the menu scene (1) and the gameplay scene (2), loads scene 1 and
// reads typed commands, one a line, until the input ends.
using System;
using UnityEngine;

Scenes.Register();
Engine.Load(1);
for (string line; (line = Console.ReadLine()) != null;)
{
	Commands.Run(line);
}
