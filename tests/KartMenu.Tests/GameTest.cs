using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example program with a fresh save folder, against the game-server stand-in.
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Static initializers run in text order, so Port is chosen before the server that listens on
    /// it is created.
    /// </summary>
    protected static readonly int Port = FreePort();
    static readonly GameServer server = new GameServer(Port, Path.Combine(AppContext.BaseDirectory, "charities.json"));
    protected readonly StringWriter Log = new StringWriter();

    protected GameTest()
    {
        // A new GUID folder per test means every test starts without a save, which is what
        // FirstLaunchGivesTheStartingStats relies on.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "kart-test-" + Guid.NewGuid());
        Program.ServerURL = "http://localhost:" + Port + "/";
        Console.SetOut(Log);
    }

    public void Dispose()
    {
        // Deletes the folder recursively; a test that saved nothing leaves no folder to delete.
        if (Directory.Exists(Application.persistentDataPath))
            Directory.Delete(Application.persistentDataPath, true);
    }

    protected static int FreePort()
    {
        // Port 0 lets the OS pick a free port, which is read and then released for the caller.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    // The menu scene as the program builds it, after its first frames.
    protected static void Menu()
    {
        Program.Start();
        // Loads scene 1 right after Start, so the menu opens without waiting for the loading
        // scene's server check.
        SceneManager.LoadScene(1);
        Program.Run("wait 0.1");
    }

    protected static void Click(string name) { Program.Run("click " + name); }
    /// <summary>
    /// Gives null for an unknown name, so tests can assert absence, while Get, TextOf and Active
    /// throw on such a name.
    /// </summary>
    protected static GameObject Find(string name) { return Engine.Find(name).FirstOrDefault(); }
    protected static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
    protected static string TextOf(string name) { return Get<Text>(name).text; }
    protected static bool Active(string name) { return Find(name).activeSelf; }
    protected static UserStats Stats { get { return UserStats.Instance; } }
}
