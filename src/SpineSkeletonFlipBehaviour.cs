/*
 * Holds the horizontal and vertical flip flags that a timeline playable carries.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;

[Serializable]
public class SpineSkeletonFlipBehaviour : PlayableBehaviour
{
    public bool flipX;
    public bool flipY;
}
