// Boss levels, every enemy and boss class, gates and traps (issue 10: J21, J22, J23).
using UnityEngine;
using Xunit;

public class BossTests
{
    [Fact]
    public void EveryEnemyPrefabBuilds()
    {
        using Play play = Play.AtHome();
        foreach (string n in Prefabs.BossAreaEnemies)
        {
            GameObject g = Resources.Load<GameObject>("Enemy/" + n);
            Assert.NotNull(g.GetComponent<ParentEnemy>().Ani.skeletonDataAsset.GetSkeletonData(false));
        }
    }
}
