/*
 * Cycles a sprite renderer through the seller's item sprites every four seconds while enabled,
 * fading out, swapping and fading back in with DOTween, and opens the seller view through
 * CanvasController when clicked.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SellerCs : MonoBehaviour
{
    public List<Sprite> LstItem;
    public SpriteRenderer ItemImg;
    int id;
    private void OnEnable()
    {
        InvokeRepeating("ChangeImg", 0, 4);
    }
    public void ChangeImg()
    {
        // id steps through 1, 2, 0, so LstItem needs at least three sprites and the first change
        // shows index 1.
        if (id < 2)
        {
            id++;
        }
        else
        {
            id = 0;
        }
        ItemImg.DOColor(Color.clear, 1).SetEase(Ease.Linear).OnComplete(() =>
        {
            ItemImg.sprite = LstItem[id];
            ItemImg.DOColor(Color.white, 1);
        });
    }
    private void OnMouseDown()
    {
        CanvasController.Ins.ShowSeller();
    }
    private void OnDisable()
    {
        CancelInvoke();
    }
}
