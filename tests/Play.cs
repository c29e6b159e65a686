using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The host's part in the tests: the example's scenes, the activity's messages, clicks and drags.</summary>
static class Play
{
    public const string Settings = Program.Settings;

    /// <summary>Loads scene index after a fresh start; a returning player has seen the guide.</summary>
    public static void Scene(int index, bool newPlayer = false)
    {
        PlayerPrefs.DeleteAll();
        if (!newPlayer) PlayerPrefs.SetInt("NewPlayer", 1);
        Time.timeScale = 1;
        Host.Quit = false;
        AndroidJavaObject.Sent.Clear();
        UnityEngine.Random.InitState(1);
        Scenes.Register();
        Host.LoadScene(index);
        Host.Frame();
    }

    /// <summary>The game scene with the example's enemy table; settings, if given, applied on the next frame.</summary>
    public static void Game(string settings = null, bool newPlayer = false)
    {
        Scene(1, newPlayer);
        GameObject.Find("DataInfo").SendMessage("EnemyInformation", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "enemy.json")));
        if (settings != null) Send(settings);
    }

    public static void Send(string settings)
    {
        GameObject.Find("DataInfo").SendMessage("AndroidToU3dCallBack", settings);
        Host.Frame();
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static void Click(string button) => Find<Button>(button).OnPointerClick(null);

    /// <summary>Presses the mouse at one world point, moves it to another and releases it, a frame each.</summary>
    public static void Drag(Vector3 from, Vector3 to)
    {
        Host.MouseDown(Camera.main.WorldToScreenPoint(from));
        Host.Frame();
        Host.MouseMove(Camera.main.WorldToScreenPoint(to));
        Host.Frame();
        Host.MouseUp(Camera.main.WorldToScreenPoint(to));
        Host.Frame();
    }

    public static GameObject Spawn(string prefab, Vector3 at) =>
        UnityEngine.Object.Instantiate(prefab.StartsWith("enemy")
            ? (GameObject)typeof(Spawn).GetField(prefab + "Prefab").GetValue(global::Spawn.Instance)
            : Resources.Load<GameObject>(prefab), at, Quaternion.identity);

    public static GameObject[] Active(string name) => Host.objects.Where(o => o.name == name && o.activeInHierarchy).ToArray();

    public static bool Sent(string line) => AndroidJavaObject.Sent.Contains("currentActivity." + line);

    /// <summary>The header of a PNG of that size: all that Texture2D.LoadImage reads.</summary>
    public static byte[] Png(int width, int height) => new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82 }
        .Concat(BitConverter.GetBytes(width).Reverse()).Concat(BitConverter.GetBytes(height).Reverse()).ToArray();
}
