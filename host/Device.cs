// The device the game runs on: it reads the player's commands, one a line, and does between
// frames what a touch, a button or a key would do in Unity.
//   tap Type[#n].Method [arg]  raise a handler on the n-th active instance of a script, through the
//                              button wired to it if it has one: a button that is off does nothing
//   down KEY / up KEY          press / release a key (UnityEngine.KeyCode name)
//   wait SECONDS               run that much time, a frame each 1/60 s
//   show                       print the active texts on screen: object name and text
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Device
{
    readonly TextWriter output;

    public Device(TextWriter output) { this.output = output; }

    public void Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "tap": Tap(rest); break;
            case "down": Input.SetKey(Enum.Parse<KeyCode>(rest, true), true); break;
            case "up": Input.SetKey(Enum.Parse<KeyCode>(rest, true), false); break;
            case "wait": Wait(float.Parse(rest, CultureInfo.InvariantCulture)); break;
            case "show": Show(); break;
            default: output.WriteLine("unknown command: " + line); break;
        }
    }

    public static void Wait(float seconds)
    {
        for (int i = 0, n = (int)Math.Round(seconds * 60); i < n; i++) Engine.Step();
    }

    void Tap(string what)
    {
        string[] parts = what.Split(' ', 2);
        string target = parts[0], arg = parts.Length > 1 ? parts[1] : null;
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot), method = target.Substring(dot + 1);
        int n = 0, hash = typeName.IndexOf('#');
        if (hash >= 0) { n = int.Parse(typeName.Substring(hash + 1)); typeName = typeName.Substring(0, hash); }
        Type type = typeof(HomeCtrl).Assembly.GetType(typeName);
        if (type == null) { output.WriteLine("no script " + typeName); return; }
        var live = Engine.FindLive(type);
        if (n >= live.Count) { output.WriteLine("no active " + typeName + "#" + n); return; }
        MonoBehaviour mb = (MonoBehaviour)live[n];
        MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
            .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
        if (m == null) { output.WriteLine("no handler " + typeName + "." + method); return; }
        object[] args;
        try { args = arg == null ? new object[0] : new[] { Convert(arg, m.GetParameters()[0].ParameterType) }; }
        catch (Exception e) { output.WriteLine("cannot take " + arg + " for " + typeName + "." + method + ": " + e.Message); return; }
        // A handler that a button of the scene calls is reached only through that button, as a touch is.
        Button[] buttons = UnityEngine.Object.FindObjectsOfType<Button>(true).Where(b => Calls(b, mb, method)).ToArray();
        Button button = buttons.FirstOrDefault(b => b.isActiveAndEnabled && b.interactable);
        if (buttons.Length > 0 && button == null) { output.WriteLine("button " + buttons[0].name + " is off: " + typeName + "." + method); return; }
        try
        {
            if (button != null && arg == null) button.onClick.Invoke();
            else if (m.Invoke(mb, args) is IEnumerator routine) mb.StartCoroutine(routine);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogError(e.InnerException);
        }
    }

    static bool Calls(Button b, MonoBehaviour mb, string method)
    {
        for (int i = 0; i < b.onClick.GetPersistentEventCount(); i++)
            if (b.onClick.GetPersistentTarget(i) == mb && b.onClick.GetPersistentMethodName(i) == method) return true;
        return false;
    }

    static object Convert(string arg, Type type) =>
        type == typeof(GameObject) ? GameObject.Find(arg) ?? throw new ArgumentException("no active object of that name")
        : type.IsEnum ? Enum.Parse(type, arg) : System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);

    void Show()
    {
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
            if (t.enabled && !string.IsNullOrEmpty(t.text)) output.WriteLine(t.name + ": " + t.text);
    }
}
