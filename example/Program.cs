// The start: builds the game's scenes, runs frames, and reads a player's taps as typed commands, one a
// line on standard input (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    public static void Main()
    {
        Boot();
        // Reading stops when Application.quit is set, at end of input, or at a line that trims to
        // quit; that last line is never passed to Do.
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit") Do(line);
    }

    /// <summary>A fresh engine and server, the MainMenu scene open and its first frame run.</summary>
    public static void Boot()
    {
        Engine.Reset();
        PhotonNetwork.Reset();
        Scenes.Register();
        Engine.Frame();
    }

    /// <summary>Runs one command; each runs at least one frame.</summary>
    public static void Do(string command)
    {
        // The line splits into at most three parts: command, name and rest. The rest keeps its
        // inner spaces, so "set nameValue two words" gives name "nameValue" and rest "two words";
        // a missing part reads as an empty string.
        var word = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0) return;
        string name = word.Length > 1 ? word[1] : "", rest = word.Length > 2 ? word[2] : "";
        try
        {
            switch (word[0])
            {
                // The button's listeners are invoked directly, so no pointer or hit test is
                // involved.
                case "click": Named(name).GetComponent<Button>().onClick.Invoke(); break;
                case "set": Set(Named(name), rest); break;
                case "key":
                    // The key counts as held for exactly one frame; the return skips the closing
                    // frame at the end of Do.
                    Input.held.Add(name);
                    Engine.Frame();
                    Input.held.Remove(name);
                    return;
                case "wait":
                    // The loop runs one frame fewer than the rounded count because the closing
                    // frame makes up the last: with a wait of 0.5 and a dt of 0.1, Math.Round
                    // gives 5, the loop runs 4 frames and the closing frame makes 5. A zero or
                    // negative wait still gets that one frame.
                    for (int i = 1; i < Math.Round(float.Parse(name, CultureInfo.InvariantCulture) / Engine.dt); i++) Engine.Frame();
                    break;
                // The named object gets OnTriggerEnter with this client's player collider, as if
                // the player had walked into it.
                case "touch": Engine.Send(Named(name), "OnTriggerEnter", MyPlayer().GetComponent<Collider>()); break;
                case "join": PhotonNetwork.OtherPlayerJoins(); break;
                case "room": PhotonNetwork.OtherPlayerHoldsRoom(name, int.Parse(rest)); break;
                case "rpc":
                    // Every word after the method name must be an integer; any other word throws
                    // FormatException, which the catch reports.
                    var args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(a => (object)int.Parse(a)).ToArray();
                    PhotonNetwork.OtherPlayerRpc(MyPlayer().GetComponent<PhotonView>(), name, args);
                    break;
                case "drop": PhotonNetwork.ConnectionLost(); break;
                case "show":
                    // A frame runs before printing so the tree shows the effect of the previous
                    // command, and the return skips a second frame.
                    Engine.Frame();
                    foreach (var root in Engine.roots.ToList()) Show(root, "");
                    return;
                case "where":
                    Engine.Frame();
                    var t = Named(name).transform;
                    Console.WriteLine(name + " position " + t.position + " rotation " + t.eulerAngles);
                    return;
                default: Console.WriteLine("unknown command: " + word[0]); return;
            }
        }
        catch (Exception e) when (e is FormatException || e is NullReferenceException || e is ArgumentException)
        {
            // Only these three exception types are reported, and the closing frame still runs
            // after them; any other exception leaves Main and ends the program.
            Console.WriteLine("can't " + command.Trim() + ": " + e.Message);
        }
        Engine.Frame();
    }

    /// <summary>The object of that name in the scene, an active one first.</summary>
    static GameObject Named(string name)
        => Engine.All().Where(g => g.name == name).OrderBy(g => !g.activeInHierarchy).FirstOrDefault()
           ?? throw new ArgumentException("no object named " + name);

    /// <summary>
    /// The tag is the one Scenes gives the Player prefab. Throwing ArgumentException lets touch and
    /// rpc report a missing player through Do's catch instead of crashing.
    /// </summary>
    static GameObject MyPlayer()
        => GameObject.FindGameObjectWithTag("myPlayer") ?? throw new ArgumentException("no player of this client in the scene");

    static void Set(GameObject go, string value)
    {
        // Components are tried in this order: an InputField takes the raw text, a Slider a float
        // in invariant culture, and anything else is treated as a Dropdown taking an integer
        // index.
        if (go.GetComponent<InputField>() is InputField field) field.text = value;
        else if (go.GetComponent<Slider>() is Slider slider) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        else go.GetComponent<Dropdown>().value = int.Parse(value);
    }

    static void Show(GameObject go, string indent)
    {
        // An inactive object is skipped with its whole subtree, so the children of a hidden panel
        // are never printed. A Text is preferred over an InputField, and newlines print as " | ".
        if (!go.activeSelf) return;
        var text = go.GetComponent<Text>()?.text ?? go.GetComponent<InputField>()?.text;
        Console.WriteLine(indent + go.name + (text == null ? "" : ": " + text.Replace("\n", " | ")));
        for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, indent + "  ");
    }
}
