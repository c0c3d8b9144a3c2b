/*
 * Shop entry cell: LoadInfo fills sprites, name and price from IAPData's shop entry with the same
 * index, showing the real-money button when MoneyBuy is positive and the gem button otherwise. A
 * gem purchase spends gems stored in PlayerPrefs and adds the entry's coins, gems and grenades
 * there. A money purchase passes the matching product to IAPTest. Both refresh the home screen
 * afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemShopCs : MonoBehaviour
{
    public int Id;
    public Image ImgPkg;
    public Text TxtNamePkg;
    public GameObject BtnGemBuy;
    public GameObject BtnMoneyBuy;
    public Text TxtGemBuy;
    public Text TxtMoneyBuy;
    public Image ImgPkgClaim;

    public void LoadInfo(int id)
    {
        Id = id;
        ImgPkg.sprite = ShopCtrl.Ins.LstImgShopPkg[Id];
        ImgPkg.SetNativeSize();

        ImgPkgClaim.sprite = ShopCtrl.Ins.LstImgShopPkgClaim[Id];
        ImgPkgClaim.SetNativeSize();

        TxtNamePkg.text = IAPData.Ins.LstShopData[Id].PkgName;
        if (IAPData.Ins.LstShopData[Id].MoneyBuy > 0)
        {
            BtnMoneyBuy.SetActive(true);
            BtnGemBuy.SetActive(false);

            // Price is shown as the value followed by a dollar sign.
            TxtMoneyBuy.text = IAPData.Ins.LstShopData[Id].MoneyBuy + "$";
        }
        else
        {
            BtnMoneyBuy.SetActive(false);
            BtnGemBuy.SetActive(true);

            TxtGemBuy.text = IAPData.Ins.LstShopData[Id].GemBuy.ToString();
        }
    }

    public void BtnGemBuyClick()
    {
        int iGem = PlayerPrefs.GetInt("Gem", 0);
        // Buys only when the gems cover the price; otherwise nothing changes, though the home info
        // is still refreshed.
        if (IAPData.Ins.LstShopData[Id].GemBuy <= iGem)
        {
            iGem -= IAPData.Ins.LstShopData[Id].GemBuy;
            PlayerPrefs.SetInt("Gem", iGem);

            int iCoin = PlayerPrefs.GetInt("Coin", 0);
            iCoin += IAPData.Ins.LstShopData[Id].Coin;
            PlayerPrefs.SetInt("Coin", iCoin);

            // Re-read after the spend, so the gem reward adds to the reduced balance; e.g. 100
            // gems, price 30, reward 10 leaves 80.
            int iGem_ = PlayerPrefs.GetInt("Gem", 0);
            iGem_ += IAPData.Ins.LstShopData[Id].Gem;
            PlayerPrefs.SetInt("Gem", iGem_);

            int iBomb = PlayerPrefs.GetInt("Grenade", 0);
            iBomb += IAPData.Ins.LstShopData[Id].Bomb;
            PlayerPrefs.SetInt("Grenade", iBomb);
        }
        HomeCtrl.Ins.SetInfo();
    }

    public void BtnMoneyBuyClick()
    {
        // Maps shop index to an IAPTest product; indexes without a case start no purchase.
        switch (Id)
        {
            case 0:
                IAPTest.Ins.PurchaseButtonClick(IAPTest.p1);
                break;
            case 5:
                IAPTest.Ins.PurchaseButtonClick(IAPTest.p2);
                break;
            case 6:
                IAPTest.Ins.PurchaseButtonClick(IAPTest.p3);
                break;
            case 7:
                IAPTest.Ins.PurchaseButtonClick(IAPTest.p4);
                break;
            case 8:
                IAPTest.Ins.PurchaseButtonClick(IAPTest.p5);
                break;
            case 9:
                IAPTest.Ins.PurchaseButtonClick(IAPTest.p6);
                break;
            case 10:
                IAPTest.Ins.PurchaseButtonClick(IAPTest.p7);
                break;
            case 11:
                IAPTest.Ins.PurchaseButtonClick(IAPTest.p9);
                break;
            case 12:
                IAPTest.Ins.PurchaseButtonClick(IAPTest.p10);
                break;
            case 13:
                IAPTest.Ins.PurchaseButtonClick(IAPTest.p11);
                break;
            case 14:
                IAPTest.Ins.PurchaseButtonClick(IAPTest.p12);
                break;
        }
        
        HomeCtrl.Ins.SetInfo();
    }
}
