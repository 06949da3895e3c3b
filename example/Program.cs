// Starts the game's first scene, Terminal, on the engine stand-in: the host builds the scene when it loads,
// runs frames, presses Escape and prints which menu the player sees.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Host.Reset(Path.Combine(Path.GetTempPath(), "terminal-example"));
        TerminalScene.RegisterPrefabs();
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "Terminal") TerminalScene.Build(); };
        SceneManager.LoadScene("Terminal");
        Host.Run(1f);
        Console.WriteLine("Open menu: " + TerminalScene.OpenMenu() + ", music playing: " + Terminal.MainMenuManager.instance.music.isPlaying + ", coins: " + CoinsManager.Coins);
        Terminal.MainMenuManager.instance.SelectLesson("Exits");
        Host.Run(1f);
        Console.WriteLine("After choosing the Exits lesson: " + TerminalScene.OpenMenu());
        Host.Key(KeyCode.Escape);
        Host.Run(1f);
        Host.Key(KeyCode.Escape, false);
        Console.WriteLine("After Escape: " + TerminalScene.OpenMenu());
    }
}
