// Stand-in for UnityEditor.Events.UnityEventTools (Unity engine is not available here): how the
// editor writes a button's click into a scene or prefab file, as a persistent call.
using UnityEngine;
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) =>
            unityEvent.AddPersistentCall((Object)call.Target, call.Method.Name, null);

        public static void AddObjectPersistentListener<T>(UnityEventBase unityEvent, UnityAction<T> call, T argument) where T : Object =>
            unityEvent.AddPersistentCall((Object)call.Target, call.Method.Name, argument);
    }
}
