/*
 * Shows a received material's sprite, taken from SelectLvCtrl's list at the given index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemReceived : MonoBehaviour
{
    public int Id;
    public Image ImgItem;

    public void LoadInfoItem(int id)
    {
        Id = id;
        ImgItem.sprite = SelectLvCtrl.Ins.LstMaterialImg[Id];
    }
}
