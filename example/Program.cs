// The start: a console host for the main menu on the engine stand-in. It builds what the menu
// scene holds, then runs each command-line step and prints the menu's state after it.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class menuscene
{
    /// <summary>A child object with a component, as the scene's hierarchy holds it.</summary>
    public static T add<T>(string name, GameObject parent = null) where T : Component
    {
        GameObject g = new GameObject(name);
        if (parent != null)
        {
            g.transform.SetParent(parent.transform);
        }
        return g.AddComponent<T>();
    }

    /// <summary>A button with its label, as a UI button is built.</summary>
    public static Button button(string name, GameObject parent = null)
    {
        Button b = add<Button>(name, parent);
        add<Text>("Text", b.gameObject).text = name;
        return b;
    }

    /// <summary>
    /// Fills each empty public field of an engine type (objects, UI controls, renderers, textures)
    /// with a new child object holding it, as the scene's inspector wiring does.
    /// </summary>
    public static T wire<T>(T script) where T : Component
    {
        foreach (FieldInfo f in script.GetType().GetFields())
        {
            Type t = f.FieldType;
            if (f.IsStatic || !(f.GetValue(script) is null) || t.Namespace == null || !t.Namespace.StartsWith("UnityEngine"))
            {
                continue;
            }
            if (t == typeof(GameObject))
            {
                GameObject g = new GameObject(f.Name);
                g.transform.SetParent(script.transform);
                f.SetValue(script, g);
            }
            else if (t == typeof(Button))
            {
                f.SetValue(script, button(f.Name, script.gameObject));
            }
            else if (t == typeof(Transform))
            {
                f.SetValue(script, add<Transform>(f.Name, script.gameObject).transform);
            }
            else if (typeof(Component).IsAssignableFrom(t))
            {
                GameObject g = new GameObject(f.Name);
                g.transform.SetParent(script.transform);
                f.SetValue(script, g.AddComponent(t));
            }
            else if (t == typeof(Texture2D))
            {
                f.SetValue(script, new Texture2D(1, 1) { name = f.Name });
            }
        }
        return script;
    }

    /// <summary>
    /// The kept object (mute and playfabmanager) and the menu: mainmenu with its buttons, panels,
    /// labels and transition image. Panels start hidden, the notice and the transition clear.
    /// </summary>
    public static mainmenu build()
    {
        GameObject kept = new GameObject("dontdestroy");
        kept.AddComponent<mute>().dontdestroy = kept;
        kept.AddComponent<playfabmanager>();
        mainmenu menu = wire(new GameObject("Canvas").AddComponent<mainmenu>());
        foreach (FieldInfo f in typeof(mainmenu).GetFields())
        {
            if (f.FieldType == typeof(GameObject))
            {
                ((GameObject)f.GetValue(menu)).SetActive(false);
            }
        }
        menu.notificationtxt.color = new Color(1, 1, 1, 0);
        menu.transition.color = new Color(0, 0, 0, 0);
        return menu;
    }

    /// <summary>One line: open panels, notice, active build index, quit asked.</summary>
    public static string state(mainmenu menu)
    {
        string panels = string.Join(",", typeof(mainmenu).GetFields()
            .Where(f => f.FieldType == typeof(GameObject) && f.GetValue(menu) is GameObject g && g && g.activeSelf)
            .Select(f => f.Name));
        string notice = menu && menu.notificationtxt.color.a > 0 ? menu.notificationtxt.text : "";
        return string.Format("panels=[{0}] notice=\"{1}\" scene={2} quit={3}", panels, notice,
            SceneManager.GetActiveScene().buildIndex, Application.quitRequested);
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        // mute's version check goes through this unused local port instead of leaving the machine.
        Environment.SetEnvironmentVariable("HTTPS_PROXY", "http://127.0.0.1:9");
        EngineHost.Reset(1);
        mainmenu menu = menuscene.build();
        menu.notificationtxt.text = "You need to beat the story mode first.";
        EngineHost.Frame();
        Console.WriteLine("start: " + menuscene.state(menu));
        foreach (string step in args)
        {
            FieldInfo field = typeof(mainmenu).GetField(step);
            if (field != null && field.FieldType == typeof(Button))
            {
                ((Button)field.GetValue(menu)).onClick.Invoke();
                EngineHost.Frame();
            }
            else if (Enum.TryParse(step, out KeyCode key) && !char.IsDigit(step[0]))
            {
                EngineHost.Tap(key);
            }
            else if (float.TryParse(step, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            {
                EngineHost.Run(seconds);
            }
            else
            {
                Console.Error.WriteLine("unknown step: " + step);
                return 2;
            }
            Console.WriteLine(step + ": " + menuscene.state(menu));
        }
        return 0;
    }
}
