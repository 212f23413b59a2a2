// The start: the host program that does the engine's part. It registers what the scenes hold,
// loads scene 0 (the boot object, Loader) and runs frames until Loader has destroyed itself and
// home is shown, printing the game's log. It exits 0, or 1 when the game threw an exception or
// home never showed.
using System;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main()
    {
        Engine.Restart();
        bool home = Scenes.Boot();

        Console.WriteLine(home ? "Home is shown: " + SceneManager.GetActiveScene().name : "Home was not shown");
        if (Engine.Exceptions.Count > 0)
        {
            Console.WriteLine(Engine.Exceptions.Count + " exception(s) in the log");
            return 1;
        }
        return home ? 0 : 1;
    }
}
