/*
 * Declares only a static Ins reference, with no other members or behaviour.
 */
using UnityEngine;

public class PopupSeller : MonoBehaviour
{
    public static PopupSeller Ins;
}
