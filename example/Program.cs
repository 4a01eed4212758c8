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
    /// The kept object (mute and playfabmanager) and the menu: mainmenu with its buttons, panels,
    /// labels and transition image. Panels start hidden.
    /// </summary>
    public static mainmenu build()
    {
        GameObject kept = new GameObject("dontdestroy");
        kept.AddComponent<mute>().dontdestroy = kept;
        kept.AddComponent<playfabmanager>();
        GameObject canvas = new GameObject("Canvas");
        mainmenu menu = canvas.AddComponent<mainmenu>();
        foreach (FieldInfo f in typeof(mainmenu).GetFields())
        {
            if (f.FieldType == typeof(Button))
            {
                f.SetValue(menu, button(f.Name, canvas));
            }
            else if (f.FieldType == typeof(GameObject))
            {
                GameObject panel = new GameObject(f.Name);
                panel.transform.SetParent(canvas.transform);
                panel.SetActive(false);
                f.SetValue(menu, panel);
            }
        }
        menu.buildint = add<Text>("buildint", canvas);
        menu.notificationtxt = add<Text>("notificationtxt", canvas);
        menu.notificationtxt.color = new Color(1, 1, 1, 0);
        menu.transition = add<RawImage>("transition", canvas);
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
