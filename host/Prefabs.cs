// The start's stand-in for the game's prefabs under Resources/Prefabs and Resources/Enemy: each
// builder makes the prefab's objects with its script and the references the script uses.
using UnityEngine;

public static partial class Prefabs
{
    public static void Register()
    {
        Resources.RegisterPrefab("Prefabs/CanvasLoading", () => Wire.Make<Loading>("CanvasLoading").gameObject);
        HomeRewards();
        Upgrades();
        Shops();
        Quests();
        Level();
        Pause();
        Bosses();
    }

    // Each part of the game registers its own prefabs in a file of its own (Prefabs.NAME.cs).
    static partial void HomeRewards();
    static partial void Upgrades();
    static partial void Shops();
    static partial void Quests();
    static partial void Level();
    static partial void Pause();
    static partial void Bosses();
}
