/*
 * Marker of the first tutorial, placed from the map's Colobject group with its Tutorial1 property
 * as Step. The player's box check runs the tutorial step of a marker it touches (3, 5 or 7) and
 * then turns the marker off.
 */
using UnityEngine;

public class TutorialPos : ParentObj
{
    public int Step;
    /// <summary>
    /// Set when the first tutorial is over, so Init leaves the marker off.
    /// </summary>
    public bool IsOff;

    public void Init()
    {
        gameObject.SetActive(!IsOff);
    }
}
