using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The example host: plays the Android activity. It opens the menu, starts the game, sends the enemy
/// table and the settings (the first argument, else the Test buttons' string), drags the plane 0.5 to
/// the right and runs frames until the game sends "gameOver" or the seconds (second argument) pass.
/// </summary>
public static class Program
{
    /// <summary>The Test buttons' string: group 6 level 2, six lives, state 1, sound and music on.</summary>
    public const string Settings = "1:1-2:1-3:300-4:6-5:1-6:6-7:1-8:1-9:1-10:11-11:6-12:2-13:10-14:20-15:20";

    public static void Main(string[] args)
    {
        float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 120;
        UnityEngine.Random.InitState(1);
        Scenes.Register();
        Host.LoadScene(0);
        Host.Frame();
        GameObject.Find("PlayGameBtn").GetComponent<Button>().OnPointerClick(null);
        Host.Frame(); // scene 1 is built at the end of this frame
        Host.Frame();

        GameObject dataInfo = GameObject.Find("DataInfo");
        dataInfo.SendMessage("EnemyInformation", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "enemy.json")));
        dataInfo.SendMessage("AndroidToU3dCallBack", args.Length > 0 ? args[0] : Settings);
        Host.Frame();
        Host.Frame();

        Vector3 plane = GameObject.Find("Hero").transform.position;
        Vector3 from = Camera.main.WorldToScreenPoint(plane);
        Vector3 to = Camera.main.WorldToScreenPoint(plane + new Vector3(0.5f, 0, 0));
        Host.MouseDown(from);
        Host.Frame();
        Host.MouseMove(to);
        Host.Frame();
        Host.MouseUp(to);
        Host.Frame();

        for (float t = 0; t < seconds && !Host.Quit && !AndroidJavaObject.Sent.Any(line => line.Contains(".gameOver(")); t += 1 / 60f)
            Host.Frame();
    }
}
