/*
 * Shows a randomly chosen sprite from LstSprites each time the object is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffGun : MonoBehaviour
{
    public List<Sprite> LstSprites;
    public SpriteRenderer Img;
    private void OnEnable()
    {
        Img.sprite = LstSprites[Random.Range(0, LstSprites.Count)];
    }
}
