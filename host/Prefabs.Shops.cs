// The start's stand-in for the shop prefabs: the gem/money shop (CanvasShop, CanvasIAP) with its
// item rows, and the level's mini shop (CanvasMiniShop) and seller popup (CanvasSeller).
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
    /// <summary>Shop rows in JsonData/Shop (IAPData.CountPkg), mini-shop cards in JsonData/MiniShop.</summary>
    const int ShopRows = 15, MiniShopCards = 8;

    static partial void Shops()
    {
        Resources.RegisterPrefab("Prefabs/CanvasShop", () => Shop("CanvasShop"));
        Resources.RegisterPrefab("Prefabs/CanvasIAP", () => Shop("CanvasIAP"));
        Resources.RegisterPrefab("Prefabs/CanvasMiniShop", MiniShop);
        Resources.RegisterPrefab("Prefabs/CanvasSeller", () => Wire.Make<PopupSeller>("CanvasSeller").gameObject);
    }

    /// <summary>A shop canvas: the two tab groups with their content rects, the tab buttons, and
    /// the row prefab that ShopCtrl spawns for each buyable row.</summary>
    static GameObject Shop(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<Canvas>();
        ShopCtrl shop = go.AddComponent<ShopCtrl>();
        shop.ItemShopPrefab = Engine.MakeAsset(() =>
        {
            ItemShopCs item = Wire.Make<ItemShopCs>("ItemShop");
            item.TxtGemBuy.transform.SetParent(item.BtnGemBuy.transform, false);
            item.TxtMoneyBuy.transform.SetParent(item.BtnMoneyBuy.transform, false);
            Wire.Click(item.BtnGemBuy, item.BtnGemBuyClick);
            Wire.Click(item.BtnMoneyBuy, item.BtnMoneyBuyClick);
            return item.gameObject;
        }).GetComponent<ItemShopCs>();
        Wire.Fill(shop, ("LstImgShopPkg", ShopRows), ("LstImgShopPkgClaim", ShopRows), ("LstItemTabGem", 0),
            ("LstItemTabPkg", 0), ("LstTabGem", 0), ("LstTabPkg", 0));
        shop.ContentTabGem.SetParent(shop.GroupTabGem.transform, false);
        shop.ContentPkg.SetParent(shop.GroupTabPkg.transform, false);
        shop.BtnGem.gameObject.AddComponent<Image>();
        shop.BtnPack.gameObject.AddComponent<Image>();
        return go;
    }

    /// <summary>The mini shop: its eight cards, each with gem and video buttons (Images).</summary>
    static GameObject MiniShop()
    {
        MiniShopCtrl mini = Wire.Make<MiniShopCtrl>("CanvasMiniShop", null, ("LstImgMaterial", Counts.Material),
            ("LstImgItemMnShop", 4), ("LstItemMiniShop", MiniShopCards));
        mini.CountItem = MiniShopCards;
        foreach (ItemMiniShop card in mini.LstItemMiniShop)
        {
            card.BtnVideo.AddComponent<Image>();
            card.BtnGemBuy.AddComponent<Image>();
            Wire.Click(card.BtnVideo, card.BtnVideoClick);
            Wire.Click(card.BtnGemBuy, card.BtnGemBuyClick);
        }
        return mini.gameObject;
    }
}
