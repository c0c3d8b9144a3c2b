/*
 * Background of a level. Living enemies keep their transforms in Check (they add themselves when
 * enabled and remove themselves on death, and MapManager clears it for each new level). CheckBoss
 * is the boss-arena check that a revive turns off while the player is moved and on again after.
 * Arrow is the tutorial's pointer that Tutorial shows and hides. ChangeBg shows the background of
 * the current stage.
 */
using System.Collections.Generic;
using UnityEngine;

public class BGController : MonoBehaviour
{
    public static BGController Instance;
    public List<Transform> Check = new List<Transform>();
    public GameObject CheckBoss;
    public GameObject Arrow;
    /// <summary>
    /// One background per stage: index 0 for stage 1.
    /// </summary>
    public List<GameObject> LstBg;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows only the background of the stage in the Stage key (default 1).
    /// </summary>
    public void ChangeBg()
    {
        int stage = PlayerPrefs.GetInt("Stage", 1);
        for (int i = 0; i < LstBg.Count; i++)
        {
            LstBg[i].SetActive(i == stage - 1);
        }
    }
}
