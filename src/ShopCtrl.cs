/*
 * Builds the shop's Gem and Package tabs from IAPData's shop list and credits a finished purchase.
 * On enable, LoadDataShop spawns one ItemShopCs per still-buyable entry, parents each under its
 * tab's content rect and sizes the rects to one row. The tab buttons swap which group is active
 * and which button draws on top. CompletePurchaser takes an index into the same list and adds that
 * entry's rewards to PlayerPrefs and DataController.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using System;

public class ShopCtrl : MonoBehaviour
{
    public static ShopCtrl Ins;
    public Canvas BtnGem;
    public Canvas BtnPack;
    public Color ColorFill;
    public List<Sprite> LstImgShopPkg;
    public List<Sprite> LstImgShopPkgClaim;
    public List<ItemShopCs> LstItemTabGem;
    public List<ItemShopCs> LstItemTabPkg;
    public ItemShopCs ItemShopPrefab;
    public RectTransform ContentTabGem;
    public RectTransform ContentPkg;
    public List<ItemShopCs> LstTabGem;
    public List<ItemShopCs> LstTabPkg;
    public GameObject GroupTabGem;
    public GameObject GroupTabPkg;

    void Awake()
    {
        Ins = this;
    }
    void OnEnable()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
        GroupTabGem.SetActive(true);
        GroupTabPkg.SetActive(false);
        LoadDataShop();
    }
    public void LoadDataShop()
    {
        LstTabGem = new List<ItemShopCs>();
        for (int i = 0; i < IAPData.Ins.LstShopData.Count; i++)
        {
            if (IAPData.Ins.LstShopData[i].TabName == "Gem")
            {
                // A CountBuy of -1 means no limit. Otherwise the entry is listed only while
                // LstCountBuyPkg at the same index is below the cap. For example, with a cap of 1
                // and one purchase made, the entry is hidden.
                if (IAPData.Ins.LstShopData[i].CountBuy == -1)
                {
                    ItemShopCs Item = Instantiate(ItemShopPrefab);
                    LstTabGem.Add(Item);
                    // The loop index is passed so the item knows its shop-data index.
                    Item.LoadInfo(i);
                }
                else if (IAPData.Ins.LstCountBuyPkg[i] < IAPData.Ins.LstShopData[i].CountBuy)
                {
                    ItemShopCs Item = Instantiate(ItemShopPrefab);
                    LstTabGem.Add(Item);
                    Item.LoadInfo(i);
                }
            }
        }

        // This is the same filter as the gem loop, applied to entries in the Package tab.
        LstTabPkg = new List<ItemShopCs>();
        for (int i = 0; i < IAPData.Ins.LstShopData.Count; i++)
        {
            if (IAPData.Ins.LstShopData[i].TabName == "Package")
            {
                if (IAPData.Ins.LstShopData[i].CountBuy == -1)
                {
                    ItemShopCs Item = Instantiate(ItemShopPrefab);
                    LstTabPkg.Add(Item);
                    Item.LoadInfo(i);
                }
                else if (IAPData.Ins.LstCountBuyPkg[i] < IAPData.Ins.LstShopData[i].CountBuy)
                {
                    ItemShopCs Item = Instantiate(ItemShopPrefab);
                    LstTabPkg.Add(Item);
                    Item.LoadInfo(i);
                }

            }
        }

        for (int i = 0; i < LstTabGem.Count; i++)
        {
            // Items are spawned with no parent, so they are attached here and their scale is reset
            // to one.
            LstTabGem[i].transform.SetParent(ContentTabGem);
            LstTabGem[i].transform.localScale = Vector3.one;
            LstTabGem[i].transform.position = Vector3.zero;
        }

        for (int i = 0; i < LstTabPkg.Count; i++)
        {
            LstTabPkg[i].transform.SetParent(ContentPkg);
            LstTabPkg[i].transform.localScale = Vector3.one;
            LstTabPkg[i].transform.position = Vector3.zero;
        }

        LoadSizeContent();
    }

    public void LoadSizeContent() {
        // Every item goes in a single row. The width is 249 per item plus 40.21 between items; the
        // height is one 437 row plus 13.6. For 3 items that gives 249*3 + 40.21*2 = 827.42 wide
        // and 437 + 13.6 = 450.6 high.
        int columnCount = LstTabGem.Count;
        int rowCount = 1;
        ContentTabGem.sizeDelta = new Vector2(249 * columnCount + 40.21f * (columnCount - 1), 437 * rowCount + 6.8f * (rowCount - 1) + 13.6f);

        columnCount = LstTabPkg.Count;
        rowCount = 1;
        ContentPkg.sizeDelta = new Vector2(249 * columnCount + 40.21f * (columnCount - 1), 437 * rowCount + 6.8f * (rowCount - 1) + 13.6f);
    }     

    public void BtnExitOnClick()
    {
        Destroy(gameObject);
    }
    public void BtnGemClick()
    {
        // The selected tab button gets sorting order 6 and white, the other gets 4 and ColorFill,
        // so the selected one draws on top.
        BtnGem.sortingOrder = 6;
        BtnGem.GetComponent<UnityEngine.UI.Image>().color = Color.white;
        BtnPack.sortingOrder = 4;
        BtnPack.GetComponent<UnityEngine.UI.Image>().color = ColorFill;
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1f);
        GroupTabGem.SetActive(true);
        GroupTabPkg.SetActive(false);
    }
    public void BtnPackClick()
    {
        BtnGem.sortingOrder = 4;
        BtnGem.GetComponent<UnityEngine.UI.Image>().color = ColorFill;
        BtnPack.sortingOrder = 6;
        BtnPack.GetComponent<UnityEngine.UI.Image>().color = Color.white;
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1f);
        GroupTabGem.SetActive(false);
        GroupTabPkg.SetActive(true);
    }

    public void BuyPackageIAP()
    {
    }

    public void CompletePurchaser(int id)
    {
        // A missing key reads as 0. Each currency is read, raised by the entry's amount and
        // written back.
        int Coin = PlayerPrefs.GetInt("Coin");
        Coin += IAPData.Ins.LstShopData[id].Coin;
        PlayerPrefs.SetInt("Coin", Coin);

        int Gem = PlayerPrefs.GetInt("Gem");
        Gem += IAPData.Ins.LstShopData[id].Gem;
        PlayerPrefs.SetInt("Gem", Gem);

        int Bomb = PlayerPrefs.GetInt("Grenade");
        Bomb += IAPData.Ins.LstShopData[id].Bomb;
        PlayerPrefs.SetInt("Grenade", Bomb);

        // Gun is a 1-based gun number, with 0 meaning none. A gun that is already unlocked is not
        // saved again.
        if (IAPData.Ins.LstShopData[id].Gun != 0)
        {
            int gunIdShop = IAPData.Ins.LstShopData[id].Gun - 1;
            if (!DataController.Ins.LstGunsPP[gunIdShop].Unlock)
            {
                DataController.Ins.LstGunsPP[gunIdShop].Unlock = true;
                DataController.Ins.SaveDataGuns();
            }
        }

        if (IAPData.Ins.LstShopData[id].DoubleExp != 0)
        {
            // Only the purchase moment is stored, as DateTime.ToBinary text.
            PlayerPrefs.SetString("DoubleExp", DateTime.Now.ToBinary().ToString());
        }

        if (IAPData.Ins.LstShopData[id].DoubleCoin != 0)
        {
            PlayerPrefs.SetString("DoubleCoin", DateTime.Now.ToBinary().ToString());
        }
        HomeCtrl.Ins.SetInfo();
    }
}
