// The host: builds scene 0 (the menu) and 1 (the game), plays frames and prints the screen.
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Builds the menu (scene 0) and game (scene 1) from plain GameObjects on the stub engine, and lets
// a console user or the tests drive them. Start must run first, because it installs the builders
// that Engine.Frame calls when a scene is asked for. Each line then either clicks a menu button or
// holds the input axes for some frames, and every step goes through Engine.Frame. The loop ends at
// end of input or once Application.Quit has set quitCalled.
Host.Start();
Console.WriteLine(Host.Screen());
while (!Application.quitCalled && Console.ReadLine() is string line)
    Console.WriteLine(Host.Do(line));

public static class Host
{
    static readonly Dictionary<string, string> buttons = new()
    {
        ["play"] = "OnPlayClick", ["credit"] = "OnCreditClick", ["how"] = "OnHowToPlayClick",
        ["back"] = "OnbackClick", ["quit"] = "OnQuitClick",
    };

    public static void Start()
    {
        SceneManager.builders = [Menu, Game];
        SceneManager.LoadSceneAsync(0);
        Engine.Frame();
    }

    // A button's name clicks it; FRAMES VERTICAL MOUSE_X INTERACT holds the axes for FRAMES frames.
    public static string Do(string line)
    {
        // A word that is not a number becomes NaN, so a line such as "60 1 0 x" falls through to
        // the button lookup and then to "unknown".
        var numbers = line.Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .Select(word => float.TryParse(word, out var number) ? number : float.NaN).ToArray();
        var menu = GameObject.Find("Canvas")?.GetComponent<MenuController>();
        if (numbers.Length == 4 && !numbers.Any(float.IsNaN))
        {
            Input.axes["Vertical"] = numbers[1];
            Input.axes["Mouse X"] = numbers[2];
            Input.axes["Interact"] = numbers[3];
            // The count is compared as a float, so "2.5" runs three frames, and zero or a negative
            // count runs none but still returns the screen.
            for (int frame = 0; frame < numbers[0]; frame++)
                Engine.Frame();
            Input.axes.Clear();
        }
        else if (menu != null && buttons.TryGetValue(line.Trim(), out var click))
        {
            // Without binding flags, GetMethod finds only public methods. The one Frame after the
            // click builds any scene asked for by LoadSceneAsync before Screen reads it.
            typeof(MenuController).GetMethod(click).Invoke(menu, null);
            Engine.Frame();
        }
        else
            return "unknown: " + line;
        return Screen();
    }

    // The active objects by name, a Text by its text, then where the player is.
    public static string Screen()
    {
        // Objects keep their creation order, and equal labels merge at their first place with a
        // count, so the two active Spawn Point objects show as "Spawn Point x2".
        var shown = Engine.objects.Where(g => g.activeSelf).Select(g => g.GetComponent<Text>()?.text ?? g.name)
            .GroupBy(name => name).Select(same => same.Count() > 1 ? same.Key + " x" + same.Count() : same.Key);
        var player = GameObject.Find("Player");
        return string.Join(" | ", shown) + (player == null ? "" : " at " + player.transform.position);
    }

    static void Menu()
    {
        var menu = new GameObject("Canvas").AddComponent<MenuController>();
        Set(menu, "menu", new GameObject("Menu"), "credit", Hidden("Credit"), "how", Hidden("How To Play"));
    }

    static void Game()
    {
        foreach (var y in new[] { -2, -4 })
            new GameObject("Spawn Point") { tag = "Hole" }.transform.position = new Vector3(0, y, 0);
        // The hole stays inactive so it serves only as a template: inactive objects get no Start,
        // Update or trigger checks. Copies made by Instantiate start active and keep its tag and
        // components.
        var hole = Hidden("Hole");
        hole.tag = "Damage";
        hole.AddComponent<Collider>();
        hole.AddComponent<SpawnCheck>();
        Set(new GameObject("Game Master").AddComponent<FallingApart>(),
            "hole", hole, "warning", Hidden("Meteor Warning"), "healthText", new GameObject("Health").AddComponent<Text>());
        var player = new GameObject("Player");
        player.AddComponent<Rigidbody>();
        player.AddComponent<Animator>();
        player.AddComponent<Collider>();
        Set(player.AddComponent<MovementController>(), "spark", Hidden("Spark"),
            "chargeText", new GameObject("Charge").AddComponent<Text>(), "speed", 1f, "rot", 2f, "startTime", 1f);
        var recharger = new GameObject("Recharger") { tag = "Recharger" };
        recharger.AddComponent<Collider>();
        recharger.transform.position = new Vector3(0, 2, 0);
    }

    static GameObject Hidden(string name)
    {
        var hidden = new GameObject(name);
        hidden.SetActive(false);
        return hidden;
    }

    // Sets [SerializeField] fields, given as name, value, name, value...
    static void Set(object behaviour, params object[] fields)
    {
        // These flags find only non-public instance fields declared on the component's own type. A
        // wrong name gives null and throws, and each value must already have the field's type, as
        // 1f does for a float.
        for (int i = 0; i < fields.Length; i += 2)
            behaviour.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(behaviour, fields[i + 1]);
    }
}
