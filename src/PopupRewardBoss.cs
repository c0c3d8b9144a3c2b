/*
 * Grants and displays a boss reward each time this popup is enabled. It finds the
 * LstRewardStageBoss rows for the saved Stage and Level, one with RewardType 1 and one of any
 * other type, then picks the first with a 70% roll and the second otherwise. Coin, gem and
 * material amounts go to PlayerPrefs or DataController, at full value while the current map's boss
 * level is not passed and halved by integer division once it is. Each granted kind gets an icon,
 * and after 3 s OffSkip removes the icons, shows the win screen and hides the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupRewardBoss : MonoBehaviour
{
    public ItemSkip ItemSkipPrefab;
    public Transform ContentSkip;
    /// <summary>
    /// Icons spawned by OnEnable, kept so OffSkip can destroy them.
    /// </summary>
    public List<GameObject> LstItemSkip;
    /// <summary>
    /// Material sprites indexed by a reward's IdMat.
    /// </summary>
    public List<Sprite> LstMaterialImg;
    public Sprite ImgCoin;
    public Sprite ImgGem;
    private void OnEnable()
    {
        int currentMap = PlayerPrefs.GetInt("Idmap", 0);
        int currentStage = PlayerPrefs.GetInt("Stage", 1);
        int currentLevel = PlayerPrefs.GetInt("Level", 1);
        // If no row matches, the default-constructed object stays in place, and its Coin, Gem and
        // CountMat decide what is granted.
        RewardStageBoss rewardStageBoss = new RewardStageBoss();
        RewardStageBoss rewardIdtBoss = new RewardStageBoss();

        // A later matching row overwrites an earlier one, so the last match of each type wins.
        for (int i = 0; i < DataController.Ins.LstRewardStageBoss.Count; i++)
        {
            if (DataController.Ins.LstRewardStageBoss[i].Stage == currentStage && DataController.Ins.LstRewardStageBoss[i].Level == currentLevel)
            {
                if (DataController.Ins.LstRewardStageBoss[i].RewardType == 1)// Stage
                {
                    rewardStageBoss = DataController.Ins.LstRewardStageBoss[i];
                }
                else //Idt
                {
                    rewardIdtBoss = DataController.Ins.LstRewardStageBoss[i];
                }
            }
        }

        // Not yet passed grants full amounts; the else branch grants halves.
        if (!DataController.Ins.LstLvBossPP[currentMap].IsPass)//tính thưởng để pass level
        {
            // Values 0..99, so values under 70 pick the RewardType 1 row 70% of the time and the
            // other row 30%.
            int rndRe = Random.Range(0, 100);
            if (rndRe < 70)//reward stage
            {
                //reward 1 - Stage
                if (rewardStageBoss.Coin > 0)
                {
                    ItemSkip itemSkip1 = Instantiate(ItemSkipPrefab);
                    LstItemSkip.Add(itemSkip1.gameObject);
                    itemSkip1.ImgItem.sprite = ImgCoin;
                    itemSkip1.TxtCount.text = rewardStageBoss.Coin.ToString();
                    // A missing "Coin" key reads as 0, so the first reward starts from zero.
                    PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + rewardStageBoss.Coin);
                    // The scale is set after parenting because SetParent keeps world scale and
                    // changes localScale.
                    itemSkip1.transform.SetParent(ContentSkip);
                    itemSkip1.transform.localScale = new Vector3(2, 2);
                }
                if (rewardStageBoss.Gem > 0)
                {
                    ItemSkip itemSkip2 = Instantiate(ItemSkipPrefab);
                    LstItemSkip.Add(itemSkip2.gameObject);
                    itemSkip2.ImgItem.sprite = ImgGem;
                    itemSkip2.TxtCount.text = rewardStageBoss.Gem.ToString();
                    PlayerPrefs.SetInt("Gem", PlayerPrefs.GetInt("Gem") + rewardStageBoss.Gem);
                    itemSkip2.transform.SetParent(ContentSkip);
                    itemSkip2.transform.localScale = new Vector3(2, 2);
                }

                if (rewardStageBoss.CountMat > 0)
                {
                    ItemSkip itemSkip3 = Instantiate(ItemSkipPrefab);
                    LstItemSkip.Add(itemSkip3.gameObject);
                    itemSkip3.ImgItem.sprite = LstMaterialImg[rewardStageBoss.IdMat];
                    itemSkip3.TxtCount.text = rewardStageBoss.CountMat.ToString();
                    // The count is added into the shared material list and saved at once.
                    DataController.Ins.LstNumMat[rewardStageBoss.IdMat] = DataController.Ins.LstNumMat[rewardStageBoss.IdMat] + rewardStageBoss.CountMat;
                    DataController.Ins.SaveNumMaterial();
                    itemSkip3.transform.SetParent(ContentSkip);
                    itemSkip3.transform.localScale = new Vector3(2, 2);
                }
            }
            else if (rndRe >= 70)
            {
                if (rewardIdtBoss.Coin > 0)
                {
                    ItemSkip itemSkip1 = Instantiate(ItemSkipPrefab);
                    LstItemSkip.Add(itemSkip1.gameObject);
                    itemSkip1.ImgItem.sprite = ImgCoin;
                    itemSkip1.TxtCount.text = rewardIdtBoss.Coin.ToString();
                    PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + rewardIdtBoss.Coin);
                    itemSkip1.transform.SetParent(ContentSkip);
                    itemSkip1.transform.localScale = new Vector3(2, 2);
                }
                if (rewardIdtBoss.Gem > 0)
                {
                    ItemSkip itemSkip2 = Instantiate(ItemSkipPrefab);
                    LstItemSkip.Add(itemSkip2.gameObject);
                    itemSkip2.ImgItem.sprite = ImgGem;
                    itemSkip2.TxtCount.text = rewardIdtBoss.Gem.ToString();
                    PlayerPrefs.SetInt("Gem", PlayerPrefs.GetInt("Gem") + rewardIdtBoss.Gem);
                    itemSkip2.transform.SetParent(ContentSkip);
                    itemSkip2.transform.localScale = new Vector3(2, 2);
                }

                if (rewardIdtBoss.CountMat > 0)
                {
                    ItemSkip itemSkip3 = Instantiate(ItemSkipPrefab);
                    LstItemSkip.Add(itemSkip3.gameObject);
                    itemSkip3.ImgItem.sprite = LstMaterialImg[rewardIdtBoss.IdMat];
                    itemSkip3.TxtCount.text = rewardIdtBoss.CountMat.ToString();
                    DataController.Ins.LstNumMat[rewardIdtBoss.IdMat] = DataController.Ins.LstNumMat[rewardIdtBoss.IdMat] + rewardIdtBoss.CountMat;
                    DataController.Ins.SaveNumMaterial();
                    itemSkip3.transform.SetParent(ContentSkip);
                    itemSkip3.transform.localScale = new Vector3(2, 2);
                }
            }
        }
        else //tinh thuong để lap lại level
        {
            int rndRep = Random.Range(0, 100);
            if (rndRep < 70)//reward stage
            {
                //reward 1 - Stage
                if (rewardStageBoss.Coin > 0)
                {
                    ItemSkip itemSkip1 = Instantiate(ItemSkipPrefab);
                    LstItemSkip.Add(itemSkip1.gameObject);
                    itemSkip1.ImgItem.sprite = ImgCoin;
                    // Integer halving: Coin 101 grants and shows 50, and Coin 1 grants 0 but still
                    // gets an icon, because the check uses the full amount.
                    itemSkip1.TxtCount.text = (rewardStageBoss.Coin / 2).ToString();
                    PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + rewardStageBoss.Coin / 2);
                    itemSkip1.transform.SetParent(ContentSkip);
                    itemSkip1.transform.localScale = new Vector3(2, 2);
                }
                if (rewardStageBoss.Gem > 0)
                {
                    ItemSkip itemSkip2 = Instantiate(ItemSkipPrefab);
                    LstItemSkip.Add(itemSkip2.gameObject);
                    itemSkip2.ImgItem.sprite = ImgGem;
                    itemSkip2.TxtCount.text = (rewardStageBoss.Gem / 2).ToString();
                    PlayerPrefs.SetInt("Gem", PlayerPrefs.GetInt("Gem") + rewardStageBoss.Gem / 2);
                    itemSkip2.transform.SetParent(ContentSkip);
                    itemSkip2.transform.localScale = new Vector3(2, 2);
                }

                if (rewardStageBoss.CountMat > 0)
                {
                    ItemSkip itemSkip3 = Instantiate(ItemSkipPrefab);
                    LstItemSkip.Add(itemSkip3.gameObject);
                    itemSkip3.ImgItem.sprite = LstMaterialImg[rewardStageBoss.IdMat];
                    itemSkip3.TxtCount.text = (rewardStageBoss.CountMat / 2).ToString();
                    // Example: CountMat 3 adds 1 material.
                    DataController.Ins.LstNumMat[rewardStageBoss.IdMat] = DataController.Ins.LstNumMat[rewardStageBoss.IdMat] + rewardStageBoss.CountMat / 2;
                    DataController.Ins.SaveNumMaterial();
                    itemSkip3.transform.SetParent(ContentSkip);
                    itemSkip3.transform.localScale = new Vector3(2, 2);
                }
            }
            else if (rndRep >= 70)
            {
                if (rewardIdtBoss.Coin > 0)
                {
                    ItemSkip itemSkip1 = Instantiate(ItemSkipPrefab);
                    LstItemSkip.Add(itemSkip1.gameObject);
                    itemSkip1.ImgItem.sprite = ImgCoin;
                    itemSkip1.TxtCount.text = (rewardIdtBoss.Coin / 2).ToString();
                    PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + rewardIdtBoss.Coin / 2);
                    itemSkip1.transform.SetParent(ContentSkip);
                    itemSkip1.transform.localScale = new Vector3(2, 2);
                }
                if (rewardIdtBoss.Gem > 0)
                {
                    ItemSkip itemSkip2 = Instantiate(ItemSkipPrefab);
                    LstItemSkip.Add(itemSkip2.gameObject);
                    itemSkip2.ImgItem.sprite = ImgGem;
                    itemSkip2.TxtCount.text = (rewardIdtBoss.Gem / 2).ToString();
                    PlayerPrefs.SetInt("Gem", PlayerPrefs.GetInt("Gem") + rewardIdtBoss.Gem / 2);
                    itemSkip2.transform.SetParent(ContentSkip);
                    itemSkip2.transform.localScale = new Vector3(2, 2);
                }

                if (rewardIdtBoss.CountMat > 0)
                {
                    ItemSkip itemSkip3 = Instantiate(ItemSkipPrefab);
                    LstItemSkip.Add(itemSkip3.gameObject);
                    itemSkip3.ImgItem.sprite = LstMaterialImg[rewardIdtBoss.IdMat];
                    itemSkip3.TxtCount.text = (rewardIdtBoss.CountMat / 2).ToString();
                    DataController.Ins.LstNumMat[rewardIdtBoss.IdMat] = DataController.Ins.LstNumMat[rewardIdtBoss.IdMat] + rewardIdtBoss.CountMat / 2;
                    DataController.Ins.SaveNumMaterial();
                    itemSkip3.transform.SetParent(ContentSkip);
                    itemSkip3.transform.localScale = new Vector3(2, 2);
                }
            }
        }
        // The icons stay visible for 3 seconds before OffSkip runs.
        Invoke("OffSkip", 3);
    }

    public void OffSkip()
    {
        // Destroys the icons and clears the list, so the next enable starts with no leftovers.
        if (LstItemSkip != null && LstItemSkip.Count > 0)
        {
            for (int i = 0; i < LstItemSkip.Count; i++)
            {
                Destroy(LstItemSkip[i]);
            }
            LstItemSkip.Clear();
        }
        CanvasController.Ins.ShowWin();
        // Deactivating lets OnEnable grant again the next time the popup is shown.
        gameObject.SetActive(false);
    }
}
