// The start: does the Unity player's part for the app (scenes, frames, the phone's input) from typed commands.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Player.Boot("Launch");
        string line;
        while (!Player.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (!Commands.Run(line))
                break;
        }
    }
}
