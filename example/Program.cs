/*
 * Drives the game from text: Main fixes the culture, registers the scene builders and builds the
 * title, then hands each input line to Run until the input ends or Application.quit is set. Run
 * maps a line's first word to one engine action, from key and axis input to running frames,
 * calling a method, setting a control or printing the state through Show. Bad arguments print an
 * error line, and the loop carries on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part: loads the title, then runs typed commands, one a line, until the input ends or
/// the game quits. What a player would see is printed by show.
/// </summary>
public static class Program {

    static void Main()
    {
        // The invariant culture keeps a dot as the decimal point on any machine, both in Show's F2
        // output and in any parsing that names no culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        SceneManager.Build("title");
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null) { Run(line); }
    }

    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are skipped.
        if (words.Length == 0 || words[0].StartsWith("#")) { return; }
        try
        {
            // Arguments are read by position, and a bad one throws. A missing argument throws
            // IndexOutOfRangeException, an unknown key name ArgumentException, a bad number
            // FormatException, and an object that set cannot find a NullReferenceException. The
            // filter below turns each of these into one error line.
            switch (words[0])
            {
                case "scene": SceneManager.Build(words[1]); break;
                case "press": Input.Press(Enum.Parse<KeyCode>(words[1])); break;
                case "release": Input.Release(Enum.Parse<KeyCode>(words[1])); break;
                case "axis": Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture)); break;
                case "frames":
                    // frames 60 runs 60 frames. That is one second of game time at timescale 1,
                    // since each frame adds timeScale/60. A quit part-way through stops the count.
                    for (int i = int.Parse(words[1]); i > 0 && !Application.quit; i--) { Application.Frame(); }
                    break;
                case "call": Call(words[1]); break;
                case "set": Set(GameObject.Find(words[1]), words[2]); break;
                case "select": EventSystem.current.SetSelectedGameObject(words[1] == "none" ? null : GameObject.Find(words[1])); break;
                case "show": Show(); break;
                default: Console.WriteLine("error unknown command " + words[0]); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is NullReferenceException)
        {
            Console.WriteLine("error " + line.Trim() + ": " + e.Message);
        }
    }

    /// <summary>
    /// As a button or a slider's change event wired in the scene would.
    /// </summary>
    static void Call(string methodName)
    {
        // Finds the first behaviour whose own class declares a public instance method of that
        // name. The message then goes to that behaviour's whole object, where every behaviour with
        // the method receives it.
        MonoBehaviour target = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(behaviour => behaviour.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) != null);
        if (target == null) { Console.WriteLine("error nothing has " + methodName); }
        else { target.gameObject.SendMessage(methodName); }
    }

    static void Set(GameObject control, string value)
    {
        // A slider wins over a toggle. An object with neither fails with a NullReferenceException,
        // which Run reports. bool.Parse accepts true or False but not 1.
        if (control.GetComponent<Slider>() != null) { control.GetComponent<Slider>().value = float.Parse(value, CultureInfo.InvariantCulture); }
        else { control.GetComponent<Toggle>().isOn = bool.Parse(value); }
    }

    static void Show()
    {
        GameObject selected = EventSystem.current == null ? null : EventSystem.current.currentSelectedGameObject;
        Console.WriteLine($"scene {SceneManager.current} time {Time.time:F2} timescale {Time.timeScale:F2} selected {(selected == null ? "none" : selected.name)}");
        foreach (GameObject shown in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            StringBuilder line = new StringBuilder($"{shown.name} [{shown.tag}] ({shown.transform.position.x:F2}, {shown.transform.position.y:F2})");
            Rigidbody2D body = shown.GetComponent<Rigidbody2D>();
            if (body != null)
            {
                line.Append($" v=({body.velocity.x:F2}, {body.velocity.y:F2})");
                // frozen is printed only when every bit of FreezePosition is set, so freezing one
                // axis alone does not show.
                if ((body.constraints & RigidbodyConstraints2D.FreezePosition) == RigidbodyConstraints2D.FreezePosition) { line.Append(" frozen"); }
            }
            Text text = shown.GetComponent<Text>();
            // Newlines are escaped so that each object stays on a single output line.
            if (text != null) { line.Append($" text=\"{text.text.Replace("\n", "\\n")}\""); }
            Slider slider = shown.GetComponent<Slider>();
            if (slider != null) { line.Append($" value={slider.value:F2}"); }
            Toggle toggle = shown.GetComponent<Toggle>();
            if (toggle != null) { line.Append($" on={toggle.isOn}"); }
            AudioSource source = shown.GetComponent<AudioSource>();
            if (source != null) { line.Append($" volume={source.volume:F2}" + (source.clip == null ? "" : " clip=" + source.clip.name)); }
            SpriteRenderer sprite = shown.GetComponent<SpriteRenderer>();
            if (sprite != null && !sprite.enabled) { line.Append(" hidden"); }
            if (sprite != null && sprite.flipX) { line.Append(" flipX"); }
            Camera camera = shown.GetComponent<Camera>();
            if (camera != null) { line.Append($" size={camera.orthographicSize:F2}"); }
            Animator animator = shown.GetComponent<Animator>();
            // Only bools that are true are listed, separated by commas. An animator with no true
            // bool adds nothing.
            if (animator != null && animator.bools != null && animator.bools.Any(pair => pair.Value)) { line.Append(" anim=" + string.Join(",", animator.bools.Where(pair => pair.Value).Select(pair => pair.Key))); }
            PlayerController player = shown.GetComponent<PlayerController>();
            if (player != null) { line.Append($" lives={player.GetLives()} kills={player.GetKills()} carry={player.GetCarry()}" + (player.enabled ? "" : " off")); }
            Console.WriteLine(line);
        }
    }
}
