/*
 * Hero selection cell: LoadInfoPlayer shows the hero's sprite at native size, with a lock overlay
 * and lock tint when the saved player data marks the hero locked. A click plays a UI sound and
 * asks HeroController to show that hero's details.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemHeroCs : MonoBehaviour
{
    public int Id;
    public Image ImgPlayer;
    public GameObject Lock;
    public Image ImgItem;

    private void OnEnable()
    {
        // Removing before adding leaves a single listener when the object is enabled more than
        // once.
        GetComponent<Button>().onClick.RemoveListener(new UnityEngine.Events.UnityAction(OnClick));
        GetComponent<Button>().onClick.AddListener(new UnityEngine.Events.UnityAction(OnClick));
    }

    public void LoadInfoPlayer(int id)
    {
        Id = id;
        ImgPlayer.sprite = HeroController.Ins.LstSpritePlayer[Id];
        ImgPlayer.SetNativeSize();
        if (!DataController.Ins.LstPlayersPP[Id].Unlock)
        {
            Lock.SetActive(true);
            ImgPlayer.color = HeroController.Ins.ColorPlayerLock;
        }
        else
        {
            Lock.SetActive(false);
            ImgPlayer.color = Color.white;
        }
    }

    public void OnClick()
    {
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1f);
        HeroController.Ins.ShowInfoPlayer(Id);
    }
}
