/*
 * Makes a platform sink while the player stands on it. After a short delay it moves down at 5
 * units per second and keeps sinking for up to 2 s after the player leaves. It then rises at 1
 * unit per second and snaps back to OldPos.
 */
using DG.Tweening;
using UnityEngine;

public class Boxfly3 : ParentObj
{
    public Vector3 OldPos;
    public LayerMask LayerPlayer;
    public float TimeDelay, TimeDownBonus;
    public bool IsDown;

    private void OnEnable()
    {
        Invoke("Init",0.2f);
    }

    void Init()
    {
        IsDown = false;
        TimeDelay = 0.5f;
        TimeDownBonus = 2;
    }

    private void Update()
    {
        // Player check box of 1.42 by 0.8, the same box the gizmo draws.
        if (Physics2D.BoxCast(transform.position, new Vector2(1.42f,0.8f), 1, Vector2.zero, 1, LayerPlayer).collider != null)
        {
            if(TimeDelay > 0)
            {
                TimeDelay -= Time.deltaTime;
            }
            else
            {
                IsDown = true;
                transform.Translate(Vector3.down * 5 * Time.deltaTime);
            }
        }
        else
        {
            if(IsDown)
            {
                if(TimeDownBonus > 0)
                {
                    TimeDownBonus -= Time.deltaTime;
                }
                else
                {
                    IsDown = false;
                    TimeDownBonus = 2;
                }
                transform.Translate(Vector3.down * 5 * Time.deltaTime);
            }
            else
            {
                if (transform.position.y >= OldPos.y)
                {
                    transform.position = OldPos;
                    // Once back at OldPos, the next sink waits only 0.2 s, compared with the 0.5 s
                    // set by Init.
                    TimeDelay = 0.2f;
                }
                else
                {
                    transform.Translate(Vector3.up * 1 * Time.deltaTime);
                }
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawCube(transform.position, new Vector3(1.42f,0.8f));
    }

    private void OnDisable()
    {
        transform.DOKill();
    }
}
