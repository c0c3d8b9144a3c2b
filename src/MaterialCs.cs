/*
 * On enable, sets Id to the sprite's name parsed as an integer, minus one.
 */
using System;
using UnityEngine;

public class MaterialCs : MonoBehaviour
{
    public int Id;
    private void OnEnable()
    {
        Id = Int32.Parse(GetComponent<SpriteRenderer>().sprite.name)-1;
    }
}
