// The Unity player's part: boots scene Splash, steps frames and delivers the commands read from stdin.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using ParagonAI.BaseScript;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Each step advances the engine by 0.02 seconds, so "wait 1" runs 50 steps.
    /// </summary>
    const float FrameTime = 0.02f;

    public static int Main(string[] args)
    {
        // Stopping at i + 1 keeps args[i + 1] in range, so a trailing "--data" with no value is
        // ignored. When the flag is given twice, the last value wins.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data")
            {
                Application.persistentDataPath = args[i + 1];
            }
        }
        // The scenes folder has to be set before LoadScene is called below.
        EngineLoop.ScenesFolder = Path.Combine(AppContext.BaseDirectory, "Scenes");
        PromotionServer.Start();
        SceneManager.LoadScene("Splash");
        // One step after loading lets Splash start up before the first command is read.
        EngineLoop.Step(FrameTime);

        string line;
        // Reading stops as soon as a command has requested a quit, so any later input lines are
        // left unread.
        while (!EngineLoop.QuitRequested && (line = Console.In.ReadLine()) != null)
        {
            try
            {
                Run(line.Trim());
            }
            catch (Exception e)
            {
                // A failing command, such as one with a missing word, an unparsable number or an
                // object that is not found, prints "! " and its message, and the loop goes on with
                // the next line.
                Console.Out.WriteLine("! " + e.Message);
            }
        }
        // The end of input quits as the quit command does.
        if (!EngineLoop.QuitRequested)
        {
            Application.Quit();
        }
        // One more step runs after the quit request, then the server stops. The exit code is 0
        // even when commands failed.
        EngineLoop.Step(FrameTime);
        PromotionServer.Stop();
        return 0;
    }

    static void Run(string line)
    {
        // The limit of 3 keeps the rest of the line whole in words[2]. For example, "type
        // Form/Name hello world" gives "type", "Form/Name" and "hello world". Hit and Drag split
        // that third part again.
        string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines whose first word starts with '#' do nothing.
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        switch (words[0])
        {
            case "wait":
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "click":
                PointerInput.Tap(Active(words[1]));
                EngineLoop.Step(FrameTime);
                break;
            case "key":
                // Enum.Parse is case-sensitive and throws for a name KeyCode does not have. Main
                // reports that exception.
                EngineLoop.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                EngineLoop.Step(FrameTime);
                break;
            case "type":
                // "type Field" with no text sets the field to the empty string.
                Type(Active(words[1]).GetComponent<InputField>(), words.Length > 2 ? words[2] : string.Empty);
                break;
            case "slide":
                Active(words[1]).GetComponent<Slider>().value = float.Parse(words[2], CultureInfo.InvariantCulture);
                EngineLoop.Step(FrameTime);
                break;
            case "hit":
                Hit(words);
                break;
            case "hurt":
                Active("Player").GetComponent<vp_FPPlayerDamageHandler>().Damage(float.Parse(words[1], CultureInfo.InvariantCulture));
                EngineLoop.Step(FrameTime);
                break;
            case "touch":
                // This delivers OnTriggerEnter to the target as if the Player's collider had
                // entered it. No physics is involved.
                Active(words[1]).SendMessage("OnTriggerEnter", Active("Player").GetComponent<Collider>());
                EngineLoop.Step(FrameTime);
                break;
            case "drag":
                Drag(words);
                break;
            case "where":
                Where(Active(words[1]).transform);
                break;
            case "show":
                Show(words.Length > 1 ? Active(words[1]) : null);
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.Out.WriteLine("! unknown command " + words[0]);
                break;
        }
    }

    static void Wait(float seconds)
    {
        // Seconds are rounded to whole steps: 1 gives 50 steps and 0.004 gives none.
        int frames = (int)Math.Round(seconds / FrameTime);
        for (int i = 0; i < frames && !EngineLoop.QuitRequested; i++)
        {
            EngineLoop.Step(FrameTime);
        }
    }

    /// <summary>
    /// The active object of that name, or of that path from a scene root.
    /// </summary>
    static GameObject Active(string name)
    {
        // GameObject.Find sees only active objects. When nothing matches, the ArgumentException
        // reaches Main, so the command prints "! no active object ..." and no frame is stepped.
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            throw new ArgumentException("no active object " + name);
        }
        return go;
    }

    static void Type(InputField field, string text)
    {
        // The field is focused only for the single step in which its new text is set.
        field.isFocused = true;
        field.text = text;
        EngineLoop.Step(FrameTime);
        field.isFocused = false;
    }

    static void Hit(string[] words)
    {
        // "hit Enemy 25 head" makes rest ["25", "head"]. It counts as a head hit only when the
        // second word is exactly "head"; "hit Enemy 25" is a body hit.
        string[] rest = words[2].Split(' ');
        Health health = Active(words[1]).GetComponent<Health>();
        health.Damage(float.Parse(rest[0], CultureInfo.InvariantCulture), rest.Length > 1 && rest[1] == "head");
        EngineLoop.Step(FrameTime);
    }

    /// <summary>
    /// A finger holds the control at axis values X, Y until the next drag of it; 0 0 lets go.
    /// </summary>
    static void Drag(string[] words)
    {
        string[] axes = words[2].Split(' ');
        // A third part of "0.5 -1" gives axisValue (0.5, -1). A single number or a double space
        // makes the parse throw, and then the axis value stays unchanged.
        Active(words[1]).GetComponent<ETCBase>().axisValue = new Vector2(float.Parse(axes[0], CultureInfo.InvariantCulture), float.Parse(axes[1], CultureInfo.InvariantCulture));
        EngineLoop.Step(FrameTime);
    }

    static void Where(Transform target)
    {
        Vector3 position = target.position;
        // This prints, for example, "Player at (1.5, 0, -3.25), turned 90". The "0.##" format
        // drops trailing zeros, and only the yaw angle is shown.
        Console.Out.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} at ({1:0.##}, {2:0.##}, {3:0.##}), turned {4:0.#}", target.name, position.x, position.y, position.z, target.eulerAngles.y));
    }

    static void Show(GameObject below)
    {
        StringBuilder text = new StringBuilder();
        if (below != null)
        {
            Describe(below, 0, text);
        }
        else
        {
            foreach (GameObject root in EngineLoop.Roots())
            {
                Describe(root, 0, text);
            }
        }
        // Write, not WriteLine, is used because every described object already ends its own line
        // with '\n'.
        Console.Out.Write(text.ToString());
    }

    /// <summary>
    /// One line an active object: its name, then its text, toggle, slider, field and image values,
    /// and "locked" for a control that can't be used.
    /// </summary>
    static void Describe(GameObject go, int depth, StringBuilder text)
    {
        // An inactive object is skipped together with all of its children, even if a child is
        // itself set active.
        if (!go.activeInHierarchy)
        {
            return;
        }
        // Each level of depth indents by two spaces. A full line can read "  Volume =0.75 locked
        // <knob>" in the order the checks below append.
        text.Append(new string(' ', depth * 2)).Append(go.name);
        Text label = go.GetComponent<Text>();
        if (label != null && label.enabled)
        {
            text.Append(" \"").Append(label.text).Append('"');
        }
        InputField field = go.GetComponent<InputField>();
        if (field != null)
        {
            text.Append(" [").Append(field.text).Append(']');
        }
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null)
        {
            text.Append(toggle.isOn ? " (on)" : " (off)");
        }
        // Selectable covers buttons, toggles, sliders and input fields alike, so any of them that
        // is not interactable shows "locked".
        Selectable control = go.GetComponent<Selectable>();
        if (control != null && !control.interactable)
        {
            text.Append(" locked");
        }
        Slider slider = go.GetComponent<Slider>();
        if (slider != null)
        {
            text.Append(" =").Append(slider.value.ToString("0.##", CultureInfo.InvariantCulture));
        }
        Image image = go.GetComponent<Image>();
        if (image != null && image.enabled && image.sprite != null)
        {
            text.Append(" <").Append(image.sprite.name).Append('>');
        }
        RawImage raw = go.GetComponent<RawImage>();
        if (raw != null && raw.enabled && raw.texture != null)
        {
            text.Append(" <").Append(raw.texture.name).Append('>');
        }
        text.Append('\n');
        // Children are listed in transform order, each one depth deeper, through the same checks.
        foreach (Transform child in go.transform)
        {
            Describe(child.gameObject, depth + 1, text);
        }
    }
}
