/*
 * Clicking this object spawns the mini shop canvas prefab, unless the pointer is over UI.
 */
using UnityEngine;

public class MShopObj : MonoBehaviour
{
    private void OnMouseDown()
    {
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        Instantiate((GameObject)Resources.Load("Prefabs/CanvasMiniShop"));
    }
}
