/*
 * Creates and returns a new in-memory ScriptableObject instance of type T.
 */
using UnityEngine;

public class ScriptableObjectController
{
    public static T Create<T>(string scriptableObjName) where T : ScriptableObject
    {
        return ScriptableObject.CreateInstance<T>();
    }
}
