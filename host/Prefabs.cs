// The start's stand-in for the game's prefabs under Resources/Prefabs and Resources/Enemy: each
// builder makes the prefab's objects with its script and the references the script uses.
using UnityEngine;

public static class Prefabs
{
    public static void Register()
    {
        Resources.RegisterPrefab("Prefabs/CanvasLoading", () => Wire.Make<Loading>("CanvasLoading").gameObject);
    }
}
