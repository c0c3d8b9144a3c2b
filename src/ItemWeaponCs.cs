/*
 * Weapon selection cell: shows the gun's sprite, switching to the upgraded sprite from level 6 on,
 * with a lock overlay and tint while locked. A click shows the weapon's info in CanvasWeapon and
 * swaps the home character's Spine "Gun" attachment to match.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class ItemWeaponCs : MonoBehaviour
{
    public int Id;
    public Image ImgWp;
    public GameObject Lock;
    public Image ImgItem;

    private void OnEnable()
    {
        // Removing first keeps re-enabling from adding a second listener.
        GetComponent<Button>().onClick.RemoveListener(new UnityEngine.Events.UnityAction(OnClick));
        GetComponent<Button>().onClick.AddListener(new UnityEngine.Events.UnityAction(OnClick));
    }

    public void LoadInfoWeapon(int id)
    {
        Id = id;
        if (DataController.Ins.LstGunsPP[Id].Level < 6)
            ImgWp.sprite = CanvasWeapon.Ins.LstSpriteWp[Id];
        else
            ImgWp.sprite = CanvasWeapon.Ins.LstSpriteWpUp[Id];
        ImgWp.SetNativeSize();
        if (!DataController.Ins.LstGunsPP[Id].Unlock)
        {
            Lock.SetActive(true);
            ImgWp.color = CanvasWeapon.Ins.ColorWpLock;
        }
        else
        {
            Lock.SetActive(false);
            ImgWp.color = Color.white;
        }
    }

    public void OnClick()
    {
        CanvasWeapon.Ins.ShowInfoWeapon(Id);

        if (DataController.Ins.LstGunsPP[Id].Level < 6)
            HomeCtrl.Ins.Ske.Skeleton.SetAttachment("Gun", "G" + (Id + 1));
        else
            HomeCtrl.Ins.Ske.Skeleton.SetAttachment("Gun", "G" + (Id + 1) + "-up");
    }
}
