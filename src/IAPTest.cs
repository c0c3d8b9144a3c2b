/*
 * Buys the shop's money packages. ItemShopCs passes one of the product ids below for its shop row;
 * the purchase goes to the store, and a paid answer counts the purchase in IAPData and credits the
 * row through ShopCtrl.CompletePurchaser. An unpaid answer credits nothing. One instance survives
 * scene loads and is reached through Ins.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPTest : MonoBehaviour
{
    public static IAPTest Ins;

    /// <summary>
    /// Product ids of the money packages, for shop rows 0 and 5 to 14 in this order.
    /// </summary>
    public static string p1 = "p1";
    public static string p2 = "p2";
    public static string p3 = "p3";
    public static string p4 = "p4";
    public static string p5 = "p5";
    public static string p6 = "p6";
    public static string p7 = "p7";
    public static string p9 = "p9";
    public static string p10 = "p10";
    public static string p11 = "p11";
    public static string p12 = "p12";

    private void Awake()
    {
        if (Ins == null)
        {
            Ins = this;
            DontDestroyOnLoad(this);
        }
        else if (Ins != this)
        {
            Destroy(gameObject);
        }
    }

    public void PurchaseButtonClick(string productId)
    {
        Store.Purchase(productId, OnPurchaseComplete, OnPurchaseFailed);
    }

    /// <summary>
    /// The shop row that ItemShopCs sells under this product id, or -1 for an unknown id.
    /// </summary>
    public int GetShopRow(string productId)
    {
        string[] ids = { p1, p2, p3, p4, p5, p6, p7, p9, p10, p11, p12 };
        int[] rows = { 0, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14 };
        int i = System.Array.IndexOf(ids, productId);
        return i < 0 ? -1 : rows[i];
    }

    private void OnPurchaseComplete(Product product)
    {
        int id = GetShopRow(product.id);
        if (id < 0)
        {
            return;
        }
        // The count is what ShopCtrl compares with the row's CountBuy cap when it lists the row.
        IAPData.Ins.LstCountBuyPkg[id]++;
        IAPData.Ins.SaveCountBuyPkg();
        ShopCtrl.Ins.CompletePurchaser(id);
    }

    private void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase of " + product.id + " failed: " + reason);
    }
}
