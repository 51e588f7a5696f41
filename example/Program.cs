// The start: the host's part. It sets the player settings, registers the scenes in build order,
// loads the menu, then turns each typed line into what the engine would deliver, one frame a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CnControls;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the program as a console loop. Main sets the culture and player settings, registers three
/// scenes in build order, loads the menu and runs one frame. Each typed line is then split into
/// words, and Run dispatches on the first word: tapping buttons, dragging joysticks, moving
/// objects, sending trigger contacts, waiting, running context menu items, or printing objects.
/// Malformed arguments are caught per line, and a frame always runs after every line.
/// </summary>
static class Program
{
    static void Main()
    {
        // With the invariant culture, typed numbers and printed vectors and alphas both use a dot
        // as the decimal point.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Application.bundleIdentifier = "com.evrotro.forestmachines";
        // The screen is 1280 by 720.
        Screen.width = 1280;
        Screen.height = 720;
        // Registration order gives the build indices: menu 0, loading 1, game 2.
        Engine.AddScene("menu", MenuScenes.Menu);
        Engine.AddScene("loading", MenuScenes.Loading);
        Engine.AddScene("game", GameScene.Game);
        Engine.LoadScene(0);
        // One frame runs before the first command.
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                // Repeated spaces leave no empty words; a blank line gives no words, and Run
                // ignores it.
                Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
            {
                Console.WriteLine("bad arguments: " + line);
            }
            // This frame runs on every line, even a rejected or empty one.
            Engine.Frame();
        }
    }

    static void Run(string[] words)
    {
        if (words.Length == 0)
        {
            return;
        }
        // The second word names an object, except for wait, where it is a time in seconds.
        GameObject go = words.Length > 1 && words[0] != "wait" ? Engine.Find(words[1]) : null;
        if (words.Length > 1 && words[0] != "wait" && go == null)
        {
            Console.WriteLine("no object " + words[1]);
            return;
        }
        switch (words[0])
        {
            // The word layouts are "click X", "drag X dx dy", "move X x y z", "enter/exit X Y",
            // "wait s", "menu X item words" and "look [X]".
            case "click":
                Click(go);
                break;
            case "drag":
                SimpleJoystick joystick = go.GetComponent<SimpleJoystick>();
                // A joystick that is missing, disabled or in a hidden screen is refused before any
                // axis is set.
                if (joystick == null || !joystick.isActiveAndEnabled)
                {
                    Console.WriteLine(go.name + " is not a joystick on the screen");
                    break;
                }
                joystick.Drag(Number(words[2]), Number(words[3]));
                break;
            case "move":
                // This sets the world position, not the local one.
                go.transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
                break;
            case "enter":
            case "exit":
                GameObject other = Engine.Find(words[2]);
                if (other == null)
                {
                    Console.WriteLine("no object " + words[2]);
                    break;
                }
                // The first word picks the trigger message sent to both objects.
                Contact(go, other, words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit");
                break;
            case "wait":
                // Frames run at 30 per second of wait. For example, "wait 0.5" gives 15 frames,
                // and a zero or negative time gives none.
                for (int i = (int)Math.Round(Number(words[1]) * 30); i > 0; i--)
                {
                    Engine.Frame();
                }
                break;
            case "menu":
                // The item name may contain spaces, so every word after the object name is joined
                // back together.
                ContextMenu(go, string.Join(" ", words.Skip(2)));
                break;
            case "look":
                if (go == null)
                {
                    // Without an object name, look prints the whole screen.
                    Look();
                }
                else
                {
                    RectTransform rect = go.transform as RectTransform;
                    // This prints the state, parent, transform, and UI size if the object has a
                    // RectTransform. It then lists every component after the first through
                    // Describe.
                    Console.WriteLine(go.name + ": " + (go.activeInHierarchy ? "active" : "inactive") + ", parent " + (go.transform.parent != null ? go.transform.parent.name : "-") + ", position " + go.transform.position + ", rotation " + go.transform.eulerAngles + ", scale " + go.transform.localScale + (rect != null ? ", size " + rect.sizeDelta.x + " x " + rect.sizeDelta.y : "") + "; " + string.Join(", ", go.GetComponents<Component>().Skip(1).Select(Describe)));
                }
                break;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
    }

    static float Number(string word)
    {
        // A dot is read as the decimal point, whatever the system culture.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // A tap: a hidden or non-interactable button does nothing.
    static void Click(GameObject go)
    {
        // The checks run in order, and the first failure picks the message: no button, then
        // hidden, then disabled or non-interactable.
        Button button = go.GetComponent<Button>();
        if (button == null || !go.activeInHierarchy || !button.enabled || !button.interactable)
        {
            Console.WriteLine(go.name + (button == null ? " is not a button" : !go.activeInHierarchy ? " is hidden" : " can't be tapped"));
            return;
        }
        // This runs every onClick listener, in the order it was added.
        button.onClick.Invoke();
    }

    // A trigger contact, sent to the scripts on both objects as physics would.
    static void Contact(GameObject a, GameObject b, string message)
    {
        // Both objects need a collider that is active and enabled, or neither side gets the
        // message.
        Collider ca = a.GetComponent<Collider>();
        Collider cb = b.GetComponent<Collider>();
        if (ca == null || cb == null || !ca.isActiveAndEnabled || !cb.isActiveAndEnabled)
        {
            Console.WriteLine("no contact between " + a.name + " and " + b.name);
            return;
        }
        foreach (MonoBehaviour mb in a.GetComponents<MonoBehaviour>())
        {
            // Each script on one object receives the other object's collider.
            Engine.Send(mb, message, cb);
        }
        foreach (MonoBehaviour mb in b.GetComponents<MonoBehaviour>())
        {
            Engine.Send(mb, message, ca);
        }
    }

    // Runs a [ContextMenu] item, as the editor does.
    static void ContextMenu(GameObject go, string item)
    {
        // Components are searched in order, and only the first matching method on the first
        // matching component runs.
        foreach (Component c in go.GetComponents<Component>())
        {
            // Only public methods are searched, and the item text must match the attribute
            // exactly.
            MethodInfo method = c.GetType().GetMethods().FirstOrDefault(m => m.GetCustomAttributes<UnityEngine.ContextMenu>().Any(a => a.menuItem == item));
            if (method != null)
            {
                Engine.Guard(() => method.Invoke(c, null));
                return;
            }
        }
        Console.WriteLine(go.name + " has no menu item " + item);
    }

    // The screen: each active object that shows text, a button, an image or a slider.
    static void Look()
    {
        // A note is printed when time is stopped, since a paused game shows no change from frames.
        if (Time.timeScale == 0)
        {
            Console.WriteLine("(game paused)");
        }
        // Inactive objects and objects under inactive parents are skipped.
        foreach (GameObject go in Engine.Walk().Where(go => go.activeInHierarchy))
        {
            // Each component maps to a description or to null, and nulls are dropped. An alpha of
            // 0.5 prints "0.5", and 1 prints "1".
            var shown = go.GetComponents<Component>().Select(c =>
                c is Text t ? "text \"" + t.text + "\"" :
                c is Button b ? (b.enabled && b.interactable ? "button" : "button (can't tap)") :
                c is Image i ? "image alpha " + i.color.a.ToString("0.##") :
                c is Slider s ? "slider " + s.value.ToString("0.##") : null).Where(s => s != null).ToList();
            // Objects with nothing to show are left out.
            if (shown.Count > 0)
            {
                Console.WriteLine(go.name + ": " + string.Join(", ", shown));
            }
        }
    }

    /// <summary>
    /// Builds a one-line summary of a component: text for Text, the point list for LineRenderer,
    /// and otherwise the type name with flags.
    /// </summary>
    static string Describe(Component c)
    {
        if (c is Text text)
        {
            return "Text \"" + text.text + "\"";
        }
        if (c is LineRenderer line)
        {
            // The points are joined with " to ", in order.
            return "LineRenderer " + string.Join(" to ", line.positions);
        }
        Behaviour behaviour = c as Behaviour;
        Rigidbody body = c as Rigidbody;
        // Both camera rigs report the transform they follow.
        Transform target = c is RCCCarCamera follow ? follow.playerCar : c is RCCCameraOrbit orbit ? orbit.target : null;
        // This adds "off" for a disabled behaviour, "kinematic" or "free" plus "gravity" for a
        // body, and "on" with the target's name.
        return c.GetType().Name + (behaviour != null && !behaviour.enabled ? " off" : "") + (body != null ? (body.isKinematic ? " kinematic" : " free") + (body.useGravity ? " gravity" : "") : "") + (target != null ? " on " + target.name : "");
    }
}
