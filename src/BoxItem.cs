/*
 * Breakable crate that takes damage from player bullets it overlaps and, once destroyed, may spawn
 * pickups through PoolManager. Update finds the bullet and passes its Dmg to CheckDurability,
 * which keeps MapManager's NumBox and NumBoxItem counters in step with each destroyed crate.
 * Configured crates always drop a fixed item. Other crates roll a chance weighted by those
 * counters, then pick one of six items by drop rate.
 */
using UnityEngine;

public class BoxItem : ParentObj
{
    public float Durability;
    public LayerMask LayerPlayBull;
    public Transform Pos;
    public int IdItem;
    public int NumItem;
    public bool IsConfig;

    /// <summary>
    /// Resets durability to 3 on every disable, so a pooled crate comes back at full strength.
    /// </summary>
    void OnDisable()
    {
        Durability = 3;
    }

    void Update()
    {
        // A zero-direction cast works as an overlap test at the crate. Every collider on
        // LayerPlayBull must carry a PlayerBullet, because its Dmg is read without a check.
        RaycastHit2D hit = Physics2D.BoxCast(transform.position, new Vector2(1.078688f, 0.8643312f), 1, Vector2.zero, 1, LayerPlayBull);
        if (hit.collider != null)
        {
            CheckDurability(hit.collider.GetComponent<PlayerBullet>().Dmg);
            PoolManager.Ins.CreatEffNew(5, hit.transform.position);
            hit.collider.gameObject.SetActive(false);
        }
    }
    public void CheckDurability(float dmg)
    {
        Durability -= dmg;
        if (Durability <= 0)
        {
            if (IsConfig)
            {
                for (int i = 0; i < NumItem; i++)
                {
                    PoolManager.Ins.CreatItemNew(IdItem, transform.position);
                }

                MapManager.Ins.NumBoxItem--;
            }
            else
            {
                int idmap = PlayerPrefs.GetInt("Idmap", 0);

                int rateDivisor = 0;
                // Rates are halved once the map's normal mode is passed: rateDivisor becomes 2, so a
                // rate of 10 becomes 5.
                if (DataController.Ins.LstLvPP[idmap].IsPassNormal)
                {
                    rateDivisor = 2;
                }
                else
                {
                    rateDivisor = 1;
                }
                // The int Random.Range excludes its max. With NumBox 10 and NumBoxItem 3, rolls
                // 0..9 pass on 0..3, a 4 in 10 chance.
                if (MapManager.Ins.NumBoxItem > 0 && Random.Range(0, MapManager.Ins.NumBox) <= MapManager.Ins.NumBoxItem)
                {
                    float num1 = DataController.Ins.LstItemInfo[0].DropRate / rateDivisor;
                    float num2 = DataController.Ins.LstItemInfo[1].DropRate / rateDivisor;
                    float num3 = DataController.Ins.LstItemInfo[2].DropRate / rateDivisor;
                    float num4 = DataController.Ins.LstItemInfo[3].DropRate / rateDivisor;
                    float num5 = DataController.Ins.LstItemInfo[4].DropRate / rateDivisor;
                    float num6 = DataController.Ins.LstItemInfo[5].DropRate / rateDivisor;

                    // The roll of 1..100 is checked against cumulative rates. With rates 10 and
                    // 20, a roll of 25 passes 10 but falls within 30, so item 1 drops. A roll
                    // above the total drops nothing but still counts as a drop.
                    int roll = Random.Range(1, 101);
                    if (roll <= num1)
                    {
                        PoolManager.Ins.CreatItemNew(0, transform.position);
                    }
                    else if (roll <= num1 + num2)
                    {
                        PoolManager.Ins.CreatItemNew(1, transform.position);
                    }
                    else if (roll <= num1 + num2 + num3)
                    {
                        PoolManager.Ins.CreatItemNew(2, transform.position);
                    }
                    else if (roll <= num1 + num2 + num3 + num4)
                    {
                        PoolManager.Ins.CreatItemNew(3, transform.position);
                    }
                    else if (roll <= num1 + num2 + num3 + num4 + num5)
                    {
                        PoolManager.Ins.CreatItemNew(4, transform.position);
                    }
                    else if (roll <= num1 + num2 + num3 + num4 + num5 + num6)
                    {
                        PoolManager.Ins.CreatItemNew(5, transform.position);
                    }

                    MapManager.Ins.NumBoxItem--;

                    if (Random.Range(0, 2) == 0)
                    {
                        SoundController.Ins.PlaySound(SoundController.Ins.box3, 1);
                    }
                    else
                    {
                        SoundController.Ins.PlaySound(SoundController.Ins.exbox, 1);
                    }
                }
            }
            // Every destroyed crate lowers NumBox, whether or not it dropped anything.
            MapManager.Ins.NumBox--;
            gameObject.SetActive(false);
        }
    }
}
