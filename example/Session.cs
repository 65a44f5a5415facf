/*
 * Drives the game from typed commands. Boot resets Host and GamePad, registers the scenes, plugs
 * in all four pads, loads scene 0 and runs one frame; Run then handles one command per line. Each
 * command edits the matching entry in the pads array and copies it to GamePad with SetState, so a
 * held button or a stick position lasts until it is changed. Frame runs one Host frame and records
 * any pad that is vibrating; Show prints and clears that record together with the played sounds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using XInputDotNetPure;

/// <summary>
/// Plays the engine's part: loads scene 0, runs frames, feeds the pads from typed commands and
/// prints what was loaded, drawn, played and rumbled.
/// </summary>
public class Session
{
    /// <summary>
    /// This text is printed at start and again for any unknown or malformed command.
    /// </summary>
    public const string Commands = "commands: wait SECONDS | press PAD BUTTON | hold PAD BUTTON | release PAD BUTTON | stick PAD left|right X Y | unplug PAD | plug PAD | show | where NAME";

    readonly TextWriter output;
    readonly GamePadState[] pads = new GamePadState[4];
    /// <summary>
    /// Holds the pads, numbered 1 to 4, that vibrated in any frame since the last show; the sorted
    /// set prints each pad once, in order.
    /// </summary>
    readonly SortedSet<int> rumbled = new SortedSet<int>();

    public Session(TextWriter output)
    {
        this.output = output;
    }

    public bool Quit { get { return Host.QuitRequested; } }

    // Starts the game from scene 0 with all four pads plugged in; settings go to prefsFile if named.
    public void Boot(string prefsFile)
    {
        Host.Reset();
        GamePad.Reset();
        if (prefsFile != null) PlayerPrefs.UseFile(prefsFile);
        Scenes.Register();
        // For example, scene 0 with no name prints "loaded scene 0", index 5 prints "loaded scene
        // 5 MainMenu", and a name-only scene prints "loaded scene PauseMenu".
        Host.SceneLoaded = (index, name) => output.WriteLine("loaded scene " + (index >= 0 ? index + (name == null ? "" : " ") : "") + name);
        for (int pad = 0; pad < 4; pad++)
        {
            pads[pad].IsConnected = true;
            GamePad.SetState((PlayerIndex)pad, pads[pad]);
        }
        Application.LoadLevel(0);
        Frame();
    }

    void Frame()
    {
        Host.RunFrame();
        for (int pad = 0; pad < 4; pad++)
        {
            // A pad counts as rumbling when either motor is above zero at the end of the frame.
            if (GamePad.GetVibration((PlayerIndex)pad) != (0f, 0f)) rumbled.Add(pad + 1);
        }
    }

    public void Run(string line)
    {
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            // The key joins the command word and the word count, so "press 1 A" becomes "press/3";
            // a wrong number of arguments matches no case and falls through to the usage text.
            switch (words[0] + "/" + words.Length)
            {
                case "wait/2":
                    // Seconds are turned into whole frames; with a deltaTime of 0.02, "wait 1"
                    // runs 50 frames. The loop stops early if the game quits.
                    int frames = (int)Math.Round(Number(words[1]) / Time.deltaTime);
                    for (int i = 0; i < frames && !Quit; i++) Frame();
                    return;
                // A press lasts exactly one frame down and one frame up, so a script sees the
                // button pressed and then released; the second frame is skipped once the game has
                // quit.
                case "press/3":
                    SetButton(words[1], words[2], ButtonState.Pressed);
                    Frame();
                    SetButton(words[1], words[2], ButtonState.Released);
                    if (!Quit) Frame();
                    return;
                case "hold/3":
                    SetButton(words[1], words[2], ButtonState.Pressed);
                    return;
                case "release/3":
                    SetButton(words[1], words[2], ButtonState.Released);
                    return;
                case "stick/5":
                    int stick = Pad(words[1]);
                    GamePadThumbSticks.Stick value = new GamePadThumbSticks.Stick { X = Number(words[3]), Y = Number(words[4]) };
                    // A word other than left or right is treated like any other malformed command.
                    if (words[2] == "left") pads[stick].ThumbSticks.Left = value;
                    else if (words[2] == "right") pads[stick].ThumbSticks.Right = value;
                    else throw new FormatException();
                    GamePad.SetState((PlayerIndex)stick, pads[stick]);
                    return;
                case "unplug/2":
                case "plug/2":
                    int plugged = Pad(words[1]);
                    // Plug and unplug share this code, and the command word alone decides the
                    // connected state.
                    pads[plugged].IsConnected = words[0] == "plug";
                    GamePad.SetState((PlayerIndex)plugged, pads[plugged]);
                    return;
                case "show/1":
                    Show();
                    return;
                case "where/2":
                    Where(words[1]);
                    return;
            }
        }
        catch (FormatException)
        {
        }
        // Reached for an unknown command, a wrong word count, or a FormatException from a bad
        // number, pad or button.
        output.WriteLine(Commands);
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static int Pad(string word)
    {
        int pad = int.Parse(word, CultureInfo.InvariantCulture);
        // Pads are typed as 1 to 4 and stored at indexes 0 to 3, so "3" gives 2.
        if (pad < 1 || pad > 4) throw new FormatException();
        return pad - 1;
    }

    void SetButton(string padWord, string button, ButtonState state)
    {
        int pad = Pad(padWord);
        switch (button)
        {
            case "A": pads[pad].Buttons.A = state; break;
            case "B": pads[pad].Buttons.B = state; break;
            case "X": pads[pad].Buttons.X = state; break;
            case "Y": pads[pad].Buttons.Y = state; break;
            case "Start": pads[pad].Buttons.Start = state; break;
            case "Back": pads[pad].Buttons.Back = state; break;
            case "LB": pads[pad].Buttons.LeftShoulder = state; break;
            case "RB": pads[pad].Buttons.RightShoulder = state; break;
            case "Up": pads[pad].DPad.Up = state; break;
            case "Down": pads[pad].DPad.Down = state; break;
            case "Left": pads[pad].DPad.Left = state; break;
            case "Right": pads[pad].DPad.Right = state; break;
            default: throw new FormatException();
        }
        GamePad.SetState((PlayerIndex)pad, pads[pad]);
    }

    void Show()
    {
        foreach (GUIDrawing drawing in Host.Drawn)
        {
            // Newlines are escaped and tabs turned into spaces so each drawing prints on one line;
            // white is the default and is not printed.
            string what = drawing.Texture != null ? "texture " + drawing.Texture : "text \"" + drawing.Text.Replace("\n", "\\n").Replace("\t", " ") + "\"";
            output.WriteLine(what + " at " + drawing.Rect + (drawing.Color == Color.white ? "" : " colour " + drawing.Color));
        }
        foreach (SoundPlayed sound in Host.Played)
        {
            output.WriteLine("sound " + sound.Clip + " from " + sound.Source + " at volume " + sound.Volume.ToString("0.##", CultureInfo.InvariantCulture));
        }
        // Sounds accumulate until shown, while Host clears Drawn itself at each frame's OnGUI.
        Host.Played.Clear();
        foreach (int pad in rumbled) output.WriteLine("rumble pad " + pad);
        rumbled.Clear();
    }

    void Where(string name)
    {
        GameObject found = GameObject.Find(name);
        if (found == null)
        {
            output.WriteLine("no active object named " + name);
            return;
        }
        // The facing is the yaw, rounded to whole degrees.
        output.WriteLine(name + " at " + found.transform.position + " facing " + found.transform.eulerAngles.y.ToString("0", CultureInfo.InvariantCulture) + " degrees");
    }
}
