using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the example does, from scene 0, with typed commands.
/// </summary>
public class Play
{
    public readonly StringWriter Output = new StringWriter();
    public readonly Session Session;

    public Play()
    {
        Session = new Session(Output);
        Session.Boot(null);
    }

    public Play Do(params string[] commands)
    {
        foreach (string command in commands) Session.Run(command);
        return this;
    }

    // Past the splash and the start screen, on the main menu with Play selected.
    public static Play AtMainMenu()
    {
        return new Play().Do("wait 4", "press 1 A", "wait 4.5");
    }

    // Down from Play to the chosen button, then A and the fades.
    public static Play AtMenuScreen(int button)
    {
        Play play = AtMainMenu();
        for (int i = 0; i < button; i++) play.Do("press 1 Down", "wait 0.5");
        return play.Do("press 1 A", "wait 4.5");
    }

    // Level 0 to 2 loaded, with these pads joined besides pad 1.
    public static Play InLevel(int level, params int[] joined)
    {
        Play play = AtMenuScreen(0);
        foreach (int pad in joined) play.Do("press " + pad + " A");
        play.Do("press 1 Start", "wait 2.5");
        for (int i = 0; i < level; i++) play.Do("press 1 Right");
        return play.Do("press 1 A");
    }

    // A round started with this much junk instead of 200.
    public static Play InRound(int level, int junk, params int[] joined)
    {
        Play play = InLevel(level, joined);
        Get<EnableLevel>("Level").GameController.GetComponent<SpawnJunk>().numJunk = junk;
        return play.Do("wait 0.02");
    }

    public static Player Player(int id)
    {
        return Get<Player>("Player" + id);
    }

    // The model of a junk item made as SpawnJunk makes it.
    public static GameObject Junk(int type, int id, Vector3 position)
    {
        return global::Junk.Instantiate(type, id, position).transform.GetChild(0).gameObject;
    }

    public static Vector3 InFront(Player player, float distance)
    {
        Transform nozzle = player.VacuumCleaner.transform.Find("Nozzle");
        return nozzle.position + nozzle.forward * distance;
    }

    public static float Distance(Vector3 a, Vector3 b)
    {
        return (a - b).magnitude;
    }

    public static T Get<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static List<string> Texts
    {
        get { return Host.Drawn.Where(d => d.Text != null).Select(d => d.Text).ToList(); }
    }

    public static List<string> Textures
    {
        get { return Host.Drawn.Where(d => d.Texture != null).Select(d => d.Texture).ToList(); }
    }
}
