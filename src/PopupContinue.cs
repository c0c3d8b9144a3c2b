/*
 * Revive popup that prices a revive by MapManager.Ins.Revive and lets the player pay with coins or
 * gems, watch a rewarded video, or decline. A successful path restores Time.timeScale to 1, calls
 * PlayerCrl.Ins.Revive and destroys the popup's parent object. Declining destroys it and shows
 * game over.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupContinue : MonoBehaviour
{
    public Text TxtMoney;
    public Image Money;
    public Sprite Coin;
    public Sprite Gem;

    /// <summary>
    /// Revive 0 costs 200 coins, and 1, 2 and 3 cost 1, 2 and 5 gems. Any other value leaves the
    /// label and icon as they were.
    /// </summary>
    private void OnEnable()
    {
        switch (MapManager.Ins.Revive)
        {
            case 0:
                TxtMoney.text = "200";
                Money.sprite = Coin;
                Money.SetNativeSize();
                break;
            case 1:
                TxtMoney.text = "1";
                Money.sprite = Gem;
                Money.SetNativeSize();
                break;
            case 2:
                TxtMoney.text = "2";
                Money.sprite = Gem;
                Money.SetNativeSize();
                break;
            case 3:
                TxtMoney.text = "5";
                Money.sprite = Gem;
                Money.SetNativeSize();
                break;
        }
    }

    public void BtnNoOnclick()
    {
        Destroy(transform.parent.gameObject);
        CanvasController.Ins.ShowGameOver();
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1);
    }

    public void BtnVideoOnclick()
    {
        // On Android the video is offered only when one is ready, and nothing happens otherwise.
        // On other platforms the reward is granted straight away.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Advertisements.Instance.IsRewardVideoAvailable())
            {
                Advertisements.Instance.ShowRewardedVideo(CallBackVideo);
            }
        }
        else
        {
            CallBackVideo(true);
        }
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1);
    }
    public void CallBackVideo(bool complete)
    {
        Time.timeScale = 1;
        // Clearing X2DmgVideo turns off the 1.5 damage factor that PlayerBullet.SetData reads on
        // each bullet activation.
        PlayerPrefs.SetInt("X2DmgVideo", 0);
        PlayerCrl.Ins.Revive();
        Destroy(transform.parent.gameObject);
    }
    
    public void BtnCoinOnclick()
    {
        // Cleared before the price check, so the damage bonus is dropped even when the player
        // cannot pay.
        PlayerPrefs.SetInt("X2DmgVideo",0);
        int priceCoin = 0;
        int priceGem = 0;
        bool isCoin = false;
        switch (MapManager.Ins.Revive)
        {
            case 0:
                isCoin = true;
                priceCoin = 200;
                break;
            case 1:
                isCoin = false;
                priceGem = 1;
                break;
            case 2:
                isCoin = false;
                priceGem = 2;
                break;
            case 3:
                isCoin = false;
                priceGem = 5;
                break;
        }
        int coin = PlayerPrefs.GetInt("Coin", 0);
        int gem = PlayerPrefs.GetInt("Gem", 0);
        
        // Example: Revive 2 with 3 gems leaves 1 gem and adds 2 to DailyGemUse. When funds are
        // short, nothing changes except the click sound.
        if (isCoin)
        {
            if (coin >= priceCoin)
            {
                coin = coin - priceCoin;
                PlayerPrefs.SetInt("Coin", coin);
                PlayerPrefs.SetInt("DailyCoinUse", PlayerPrefs.GetInt("DailyCoinUse",0) + priceCoin);
                Time.timeScale = 1;
                PlayerCrl.Ins.Revive();
                Destroy(transform.parent.gameObject);
            }
        }
        else
        {
            if (gem >= priceGem)
            {
                gem = gem - priceGem;
                PlayerPrefs.SetInt("Gem", gem);
                PlayerPrefs.SetInt("DailyGemUse", PlayerPrefs.GetInt("DailyGemUse") + priceGem);
                Time.timeScale = 1;
                PlayerCrl.Ins.Revive();
                Destroy(transform.parent.gameObject);
            }
        }
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1);
    }

}
