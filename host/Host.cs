/*
 * Drives the game from text commands. Start switches to the invariant culture, registers
 * Scenes.Build as the scene builder, makes the persistent objects unless it starts at the splash,
 * loads the scene and steps the engine loop once. Run then splits each command on spaces and
 * dispatches on the first word. touch and drag share one path and store their point in touchPos,
 * which release reuses. click and show only search active objects.
 */
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>Plays Unity's part: loads the first scene and runs the text commands (wait, click, touch, drag, release, show, quit).</summary>
public static class Host
{
    static Vector3 touchPos;

    public static void Start(string scene)
    {
        // Appending floats to a StringBuilder, as Show does with HP, uses the current culture, so
        // fixing it keeps the output the same on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        SceneManager.SceneBuilder = Scenes.Build;
        if (scene != "Splash") Scenes.EnsurePersistent(); // the splash makes them itself
        SceneManager.LoadScene(scene);
        EngineLoop.Step();
    }

    public static string Run(string commandLine)
    {
        // Empty entries are dropped, so "wait   2" still parses and a blank line leaves p empty
        // and returns "".
        var p = commandLine.Trim().Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0) return "";
        switch (p[0])
        {
            case "wait":
                // Seconds are parsed with the invariant culture: "wait 0.5" runs half a second,
                // while "wait 0,5" fails and returns the usage text.
                if (p.Length < 2 || !float.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) return "usage: wait SECONDS";
                EngineLoop.Run(s);
                return "";
            case "click":
                // Substring(6) cuts "click " from the trimmed line instead of taking p[1], so a
                // name with spaces survives: "click Play  Now" gives "Play  Now".
                return p.Length < 2 ? "usage: click NAME" : Click(commandLine.Trim().Substring(6).Trim());
            case "touch":
            case "drag":
                // touch and drag do the same thing: they hold the touch down at X Y, so a drag is
                // a run of drag commands moving a held touch.
                if (p.Length < 3 || !float.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                    || !float.TryParse(p[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) return "usage: " + p[0] + " X Y";
                // Kept for release. A release before any touch lifts at the default (0, 0, 0).
                touchPos = new Vector3(x, y, 0f);
                Input.SetTouch(true, touchPos);
                return "";
            case "release":
                Input.SetTouch(false, touchPos);
                return "";
            case "show":
                return Show();
            case "quit":
                // The command only answers; stopping the input loop is left to the caller.
                return "bye";
            default:
                return "unknown command: " + p[0] + " (wait S | click NAME | touch X Y | drag X Y | release | show | quit)";
        }
    }

    static string Click(string name)
    {
        Button button = null;
        // The first active button with exactly this name wins, and inactive ones with the same
        // name are skipped.
        foreach (var b in Object.FindObjectsOfType<Button>())
            if (b.gameObject.activeInHierarchy && b.gameObject.name == name) { button = b; break; }
        if (button == null) return "no active button: " + name;
        if (EventSystem.current == null)
        {
            var es = Object.FindObjectOfType<EventSystem>();
            // An EventSystem is found or created so that selecting the button below has a current
            // system to use.
            EventSystem.current = es != null ? es : new GameObject("EventSystem").AddComponent<EventSystem>();
        }
        EventSystem.current.SetSelectedGameObject(button.gameObject);
        // A locked button is still selected but its onClick is not invoked.
        if (!button.interactable) return "not interactable: " + name;
        button.onClick.Invoke();
        return "clicked " + name;
    }

    static string Show()
    {
        var sb = new StringBuilder("scene " + SceneManager.GetActiveScene().name);
        foreach (var t in Object.FindObjectsOfType<Text>())
            if (t.gameObject.activeInHierarchy) sb.Append("\n  ").Append(t.gameObject.name).Append(" = ").Append(t.text);
        foreach (var b in Object.FindObjectsOfType<Button>())
            if (b.gameObject.activeInHierarchy) sb.Append("\n  ").Append(b.gameObject.name).Append(b.interactable ? " (interactable)" : " (locked)");
        // Hero and enemy lines are added only in the Game scene, and each one is guarded against a
        // missing instance or list.
        if (SceneManager.GetActiveScene().name == "Game")
        {
            var hero = PlayerMove.instance;
            if (hero != null)
                sb.Append("\n  hero at ").Append(hero.transform.position.ToString()).Append(" HP ").Append(hero.CurHP).Append('/').Append(hero.MaxHP);
            else sb.Append("\n  no hero");
            if (GameManager.instance != null && GameManager.instance.EnemyList != null)
            {
                sb.Append("\n  enemies in play ").Append(GameManager.instance.EnemyList.Count);
                // Where they are, so a player can aim the joystick (screen right = +x, screen up = +z).
                foreach (var e in GameManager.instance.EnemyList)
                    sb.Append("\n    ").Append(e.name.Replace("(Clone)", "")).Append(" at ").Append(e.transform.position.ToString());
            }
        }
        return sb.ToString();
    }
}
