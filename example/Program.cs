// Starts the game and reads typed commands, one a line, until the input ends or the game quits.
using UnityEngine;

Host.Start();
string line;
while (!Application.hasQuit && (line = Console.ReadLine()) != null)
    Console.Write(Host.Execute(line));
