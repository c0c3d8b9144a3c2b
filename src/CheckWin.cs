/*
 * Fades FinishImg in over half a second the first time the player overlaps this zone. OnEnable
 * kills any running fade and makes the image transparent, so it replays after reactivation.
 */
using DG.Tweening;
using UnityEngine;

public class CheckWin : MonoBehaviour
{
       public LayerMask LayerPlayer;
       public bool      IsPlayer;

       public SpriteRenderer FinishImg;
       private void OnEnable()
       {
              IsPlayer = false;
              FinishImg.DOKill();
              FinishImg.color = new Color(1, 1, 1, 0);
       }
       private void Update()
       {
              if (Physics2D.BoxCast(transform.position, new Vector2(1.596062f, 3.247587f), 1, Vector2.zero, 1, LayerPlayer)
                     .collider
                 != null
                 && !IsPlayer)
              {
                     IsPlayer = true;
                     FinishImg.DOColor(new Color(1, 1, 1, 1), 0.5f);
              }
       }
}
