/*
 * Shows a material sprite from the item's own list with a count as text; the id must be a valid
 * index into LstMaterialImg.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemSkip : MonoBehaviour
{
    public int Id;
    public Image ImgItem;
    public int Count;
    public Text TxtCount;

    public List<Sprite> LstMaterialImg;
    public void LoadInfoItem(int id, int count)
    {
        Id = id;
        ImgItem.sprite = LstMaterialImg[Id];
        Count = count;
        TxtCount.text = Count.ToString();
    }
}
