// The start's stand-in for what a Unity scene or prefab file holds: the references a script's
// serialized fields get in the editor. Art and sound are blank objects; a field that points at a
// part of the screen gets a child object named after the field, holding the component it asks for;
// a button's click calls the handler it is for (Click).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Wire
{
    /// <summary>How many blanks a list or array field gets when the scene sets no other count.</summary>
    public const int ListCount = 12;

    const BindingFlags Fields = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>Creates an object with the script and fills its empty references.</summary>
    public static T Make<T>(string name, Transform parent = null, params (string field, int count)[] counts) where T : Component
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        T c = go.AddComponent<T>();
        Fill(c, counts);
        return c;
    }

    /// <summary>Gives every empty serialized reference of a game script a blank: a child object
    /// named after the field for objects and components, a blank asset for art and sound.</summary>
    public static void Fill(Component c, params (string field, int count)[] counts) => Fill(c, 0, counts);

    static void Fill(Component c, int depth, (string field, int count)[] counts)
    {
        foreach (FieldInfo f in AllFields(c.GetType()))
        {
            if (f.GetValue(c) is object v && !(v is IList l && l.Count == 0)) continue;
            int n = ListCount;
            foreach (var (field, count) in counts) if (field == f.Name) n = count;
            object blank = Blank(f.FieldType, f.Name, c.transform, depth, n);
            if (blank != null) f.SetValue(c, blank);
        }
    }

    /// <summary>Gives an object a Button (its own, or a new one) whose click calls the handler, as the
    /// scene or prefab file holds it; the device's taps go through it.</summary>
    public static Button Click(UnityEngine.Object button, UnityAction handler)
    {
        GameObject go = button as GameObject ?? ((Component)button).gameObject;
        Button b = go.GetComponent<Button>() ?? go.AddComponent<Button>();
        UnityEventTools.AddPersistentListener(b.onClick, handler);
        return b;
    }

    static IEnumerable<FieldInfo> AllFields(Type t)
    {
        for (; t != null && t != typeof(MonoBehaviour) && t.Assembly == GameAssembly; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
                if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)))
                    yield return f;
    }

    static readonly Assembly GameAssembly = typeof(HomeCtrl).Assembly;

    static object Blank(Type type, string name, Transform parent, int depth, int count)
    {
        if (type.IsArray && IsRef(type.GetElementType()))
        {
            Array a = Array.CreateInstance(type.GetElementType(), count);
            for (int i = 0; i < count; i++) a.SetValue(Blank(type.GetElementType(), name + i, parent, depth, count), i);
            return a;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && IsRef(type.GetGenericArguments()[0]))
        {
            IList list = (IList)Activator.CreateInstance(type);
            for (int i = 0; i < count; i++) list.Add(Blank(type.GetGenericArguments()[0], name + i, parent, depth, count));
            return list;
        }
        if (!IsRef(type) || depth > 2) return null;
        if (type == typeof(GameObject)) return Child(name, parent);
        if (type == typeof(Transform)) return Child(name, parent).transform;
        if (type == typeof(RectTransform)) return Child(name, parent).AddComponent<RectTransform>();
        if (typeof(Component).IsAssignableFrom(type))
        {
            if (type.IsAbstract) return null;
            Component c = Child(name, parent).AddComponent(type);
            if (type.Assembly == GameAssembly) Fill(c, depth + 1, new (string, int)[0]);
            return c;
        }
        if (typeof(ScriptableObject).IsAssignableFrom(type)) { ScriptableObject s = ScriptableObject.CreateInstance(type); s.name = name; return s; }
        if (type.IsAbstract) return null;
        UnityEngine.Object o = (UnityEngine.Object)Activator.CreateInstance(type, true);
        o.name = name;
        return o;
    }

    static bool IsRef(Type t) => typeof(UnityEngine.Object).IsAssignableFrom(t);

    /// <summary>An empty object under a parent, at a local position.</summary>
    public static GameObject Child(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    /// <summary>Puts objects (or the objects of components) inside a parent, so that they show only
    /// while it is active.</summary>
    public static void In(GameObject parent, params UnityEngine.Object[] children)
    {
        foreach (UnityEngine.Object c in children) (c is GameObject go ? go.transform : ((Component)c).transform).SetParent(parent.transform, false);
    }
}
