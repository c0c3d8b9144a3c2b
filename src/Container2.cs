/*
 * Each frame, sets the sprite to 40% alpha while the player overlaps a 4.51 by 2.92 box here, and
 * back to opaque otherwise.
 */
using UnityEngine;

public class Container2 : MonoBehaviour
{
    public LayerMask LayerPlayer;
    public SpriteRenderer MySprite;
    private void Update()
    {
        if (Physics2D.BoxCast(transform.position, new Vector2(4.51f, 2.92f), 1, Vector2.zero, 1, LayerPlayer)
            .collider != null)
        {
            MySprite.color = new Color(1, 1, 1, 0.4f);
        }
        else
            MySprite.color = new Color(1, 1, 1, 1);
    }
}
