// The start: a console host that does the engine's part. It registers the build list and the
// code that builds each scene it plays, runs the frame loop, takes the player's input from
// standard input, one a line, and after each prints the texts the screen shows.
//   key Escape | button Jump | axis Horizontal 1 | click <button object> | set <slider, dropdown or
//   toggle> <value> | wait <seconds> | quit
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        Engine.Reset();
        // There are 66 entries, Level0 to Level65, and the first five are renamed. Build index 5
        // is therefore Level5, and of the menu's level scenes 5 to 44, only that one is registered
        // below.
        string[] scenes = Enumerable.Range(0, 66).Select(i => "Level" + i).ToArray();
        scenes[0] = "Start";
        scenes[1] = "Menu";
        scenes[2] = "TreasureRoom";
        scenes[3] = "EmptyLoadScene";
        scenes[4] = "TrueSyncScene";
        SceneManager.SetBuildList(scenes);
        SceneManager.RegisterScene("Start", Scenes.Start);
        SceneManager.RegisterScene("Menu", Scenes.Menu);
        SceneManager.RegisterScene("EmptyLoadScene", Scenes.EmptyLoad);
        SceneManager.RegisterScene("Level5", Scenes.Level);
        SceneManager.RegisterScene("TreasureRoom", Scenes.TreasureRoom);
        SceneManager.LoadNow("Start");
        Engine.Seconds(1f);
        Show();

        string line;
        while ((line = Console.ReadLine()) != null && !Application.quitRequested)
        {
            // Splits at the first space only: "axis Horizontal 1" gives the command axis and the
            // argument "Horizontal 1", which its case splits again.
            string[] words = line.Trim().Split(' ', 2);
            string arg = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "key":
                    // Names are matched ignoring case. An unknown name throws, and since nothing
                    // catches it, the program ends.
                    KeyCode key = Enum.Parse<KeyCode>(arg, true);
                    // The key is held for exactly one frame, so scripts see a single press.
                    Input.SetKey(key, true); Engine.Frame(); Input.SetKey(key, false); break;
                case "button":
                    Input.SetButton(arg, true); Engine.Frame(); Input.SetButton(arg, false); break;
                case "axis":
                    string[] a = arg.Split(' ');
                    // The axis keeps this value until another axis command. Invariant culture
                    // makes "0.5" parse the same in any locale.
                    Input.SetAxis(a[0], float.Parse(a[1], System.Globalization.CultureInfo.InvariantCulture)); break;
                case "click":
                    // Takes the first interactable button with that exact name. The level scene
                    // has three Replay and three Menu buttons, and only one of them is hit.
                    // GUI.Click runs whether or not a Button was found.
                    Button b = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(x => x.name == arg && x.interactable);
                    if (b == null) Console.WriteLine("no button " + arg); else b.onClick.Invoke();
                    GUI.Click(arg);
                    break;
                case "set":
                    string[] s = arg.Split(' ');
                    float v = float.Parse(s[1], System.Globalization.CultureInfo.InvariantCulture);
                    Selectable c = UnityEngine.Object.FindObjectsOfType<Selectable>().FirstOrDefault(x => x.name == s[0] && Scenes.onSet.ContainsKey(x.name));
                    if (c == null) { Console.WriteLine("no control " + s[0]); break; }
                    // The control shows the converted value: a dropdown truncates 2.7 to 2, and a
                    // toggle is on for any non-zero value. The handler still receives the number
                    // as typed.
                    if (c is Slider sl) sl.value = v; else if (c is Dropdown d) d.value = (int)v; else ((Toggle)c).isOn = v != 0;
                    Scenes.onSet[s[0]](v);
                    break;
                case "wait":
                    Engine.Seconds(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("key <KeyCode> | button <name> | axis <name> <value> | click <button> | set <control> <value> | wait <seconds> | quit");
                    // After the help line, the frames and the screen print are skipped.
                    continue;
            }
            // A connect handled at the start of the first frame queues its lobby callbacks, and
            // these go out at the start of the second, before the print.
            Engine.Frames(2);
            Show();
        }
    }

    static void Show()
    {
        Console.WriteLine("== " + SceneManager.GetActiveScene().name);
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
            if (t.enabled && t.text.Length > 0) Console.WriteLine("  " + t.name + ": " + t.text.Replace(Environment.NewLine, " / "));
        foreach (GameObject p in GameObject.FindGameObjectsWithTag("Player"))
            Console.WriteLine("  (" + p.name + " at " + p.transform.position + ")");
        foreach (string label in GUI.Shown) Console.WriteLine("  " + label);
        foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>())
            if (b.interactable) Console.WriteLine("  [" + b.name + "]");
        foreach (Selectable c in UnityEngine.Object.FindObjectsOfType<Selectable>())
            if (Scenes.onSet.ContainsKey(c.name))
                Console.WriteLine("  <" + c.name + " = " + (c is Slider s ? s.value : c is Dropdown d ? d.value : ((Toggle)c).isOn ? 1 : 0)
                    + (c is Dropdown o ? " of " + string.Join(", ", o.options.Select(x => x.text)) : "") + ">");
    }
}
