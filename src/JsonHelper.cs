/*
 * Lets Unity's JsonUtility handle lists by wrapping them in an object with one Items field, since
 * JsonUtility only serialises objects at the top level. Saved JSON therefore has the shape
 * {"Items":[...]}, and FromJson expects that same shape.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class JsonHelper
{
    public static List<T> FromJson<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Items;
    }

    public static string ToJson<T>(List<T> array)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return JsonUtility.ToJson(wrapper);
    }

    public static string ToJson<T>(List<T> array, bool prettyPrint)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return JsonUtility.ToJson(wrapper, prettyPrint);
    }

    /// <summary>
    /// Must be Serializable for JsonUtility to read and write it.
    /// </summary>
    [Serializable]
    private class Wrapper<T>
    {
        public List<T> Items;
    }
}
